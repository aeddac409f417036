<%@ Page Language="C#" CodeFile="g_material.aspx.cs" Inherits="cms_manager_weixin_g_material" %>
