<%@ Page Language="C#" CodeFile="g_model.aspx.cs" Inherits="g_model" %>
