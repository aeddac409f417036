<%@ Page Language="C#" CodeFile="g_table_upd.aspx.cs" Inherits="g_table_upd" %>
