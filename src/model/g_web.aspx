<%@ Page Language="C#" CodeFile="g_web.aspx.cs" Inherits="g_web" %>
