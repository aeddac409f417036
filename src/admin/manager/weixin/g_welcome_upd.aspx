<%@ Page Language="C#" CodeFile="g_welcome_upd.aspx.cs" Inherits="cms_manager_g_welcome_upd" %>
