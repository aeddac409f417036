<%@ Page Language="C#" CodeFile="g_welcome.aspx.cs" Inherits="cms_manager_g_welcome" %>
