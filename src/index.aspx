<%@ Page Language="C#" CodeFile="index.aspx.cs" Inherits="index" %>
