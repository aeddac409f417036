<%@ Page Language="C#" CodeFile="M_dupdate.aspx.cs" Inherits="cms_manager_make_html_M_dupdate" %>
