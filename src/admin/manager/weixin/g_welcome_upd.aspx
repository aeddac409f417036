<%@ Page Language="C#" CodeFile="g_welcome_upd.apx.cs" Inherits="cms_manager_g_welcome_upd" %>
