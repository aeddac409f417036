<%@ Page Language="C#" CodeFile="g_menu.aspx.cs" Inherits="cms_manager_G_Config_g_menu" %>
