<%@ Page Language="C#" CodeFile="g_log.aspx.cs" Inherits="cms_manager_g_log" %>
