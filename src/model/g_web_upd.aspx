<%@ Page Language="C#" CodeFile="g_web_upd.aspx.cs" Inherits="g_web_upd" %>
