<%@ Page Language="C#" CodeFile="g_menu_add.aspx.cs" Inherits="cms_manager_G_Config_g_menu_add" %>
