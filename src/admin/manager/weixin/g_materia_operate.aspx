<%@ Page Language="C#" CodeFile="g_materia_operate.aspx.cs" Inherits="cms_manager_weixin_g_material_operate" %>
