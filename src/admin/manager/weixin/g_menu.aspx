<%@ Page Language="C#" CodeFile="g_menu.aspx.cs" Inherits="cms_manager_weixin_g_menu" %>
