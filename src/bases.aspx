<%@ Page Language="C#" CodeFile="bases.aspx.cs" Inherits="bases" %>
