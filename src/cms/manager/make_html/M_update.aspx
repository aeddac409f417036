<%@ Page Language="C#" CodeFile="M_update.aspx.cs" Inherits="cms_manager_make_html_M_update" %>
