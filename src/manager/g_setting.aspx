<%@ Page Language="C#" CodeFile="g_setting.aspx.cs" Inherits="cms_manager_Model_g_setting" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>模板配置</title></head>
<body>
<form id="MyForm" runat="server">
  <p>数据库路径：<asp:TextBox ID="data_value" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="data_value" ErrorMessage="*" /></p>
  <p>数据库类型：<asp:RadioButtonList ID="data_type" runat="server" RepeatLayout="Flow"><asp:ListItem Value="access">Access</asp:ListItem></asp:RadioButtonList></p>
  <p>后台模板目录：<asp:TextBox ID="manage_template" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="manage_template" ErrorMessage="*" /></p>
  <p>前台模板目录：<asp:TextBox ID="template" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="template" ErrorMessage="*" /></p>
  <p><asp:Button ID="Button1" runat="server" Text="保存" OnClick="Submit_Click" /></p>
</form>
</body>
</html>
