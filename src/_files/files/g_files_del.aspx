<%@ Page Language="C#" CodeFile="g_files_del.cs" Inherits="cms_manager_Files_g_files_del" %>
