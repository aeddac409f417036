<%@ Page Language="C#" CodeFile="M_add.aspx.cs" Inherits="cms_manager_make_html_M_add" %>
