<%@ Page Language="C#" Inherits="g_save" %>
