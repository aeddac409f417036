<%@ Page Language="C#" CodeFile="g_follow_add.aspx.cs" Inherits="cms_manager_weixin_follow_add" %>
