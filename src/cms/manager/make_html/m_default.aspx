<%@ Page Language="C#" CodeFile="M_default.aspx.cs" Inherits="cms_manager_make_html_M_default" %>
