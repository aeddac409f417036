<%@ Page Language="C#" Inherits="g_save" ValidateRequest="false" %>
