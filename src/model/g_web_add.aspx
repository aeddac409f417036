<%@ Page Language="C#" CodeFile="g_web_add.aspx.cs" Inherits="g_web_add" %>
