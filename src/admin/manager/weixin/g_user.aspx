<%@ Page Language="C#" CodeFile="g_user.aspx.cs" Inherits="cms_manager_weixin_g_user" %>
