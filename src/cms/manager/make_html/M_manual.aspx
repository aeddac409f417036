<%@ Page Language="C#" CodeFile="M_manual.aspx.cs" Inherits="cms_manager_make_html_M_manual" %>
