<%@ Page Language="C#" CodeFile="g_ticket_add.aspx.cs" Inherits="cms_manager_weixin_g_createurl" %>
