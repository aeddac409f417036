<%@ Page Language="C#" CodeFile="index.aspx.cs" Inherits="Main_index" %>
