<%@ Page Language="C#" CodeFile="g_follow_upd.aspx.cs" Inherits="cms_manager_weixin_follow_upd" %>
