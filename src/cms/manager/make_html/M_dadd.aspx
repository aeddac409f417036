<%@ Page Language="C#" CodeFile="M_dadd.aspx.cs" Inherits="cms_manager_make_html_M_dadd" %>
