<%@ Page Language="C#" CodeFile="Logout.aspx.cs" Inherits="backtai_Logout" %>
