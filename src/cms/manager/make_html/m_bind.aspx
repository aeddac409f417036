<%@ Page Language="C#" CodeFile="M_bind.aspx.cs" Inherits="cms_manager_make_html_M_bind" %>
