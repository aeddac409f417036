<%@ Page Language="C#" CodeFile="login.aspx.cs" Inherits="cms_login_login" %>
