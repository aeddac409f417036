<%@ Page Language="C#" CodeFile="g_product.aspx.cs" Inherits="cms_manager_weixin_g_product" %>
