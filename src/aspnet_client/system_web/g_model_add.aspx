<%@ Page Language="C#" CodeFile="g_model_add.aspx.cs" Inherits="g_model_add" %>
