<%@ Page Language="C#" CodeFile="g_receive.aspx.cs" Inherits="cms_manager_weixin_g_receive" %>
