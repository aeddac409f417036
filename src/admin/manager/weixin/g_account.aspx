<%@ Page Language="C#" CodeFile="g_follow.aspx.cs" Inherits="cms_manager_weixin_follow" %>
