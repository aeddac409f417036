<%@ Page Language="C#" CodeFile="g_model_view.aspx.cs" Inherits="g_model_view" %>
