<%@ Page Language="C#" CodeFile="g_model_upd.aspx.cs" Inherits="g_model_upd" %>
