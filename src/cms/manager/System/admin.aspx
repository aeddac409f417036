<%@ Page Language="C#" CodeFile="admin.aspx.cs" Inherits="Manage_System_Admin" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>添加管理员</title></head>
<body>
<form id="form1" runat="server">
  <p>用户名：<asp:TextBox ID="Username" runat="server" /></p>
  <p>密码：<asp:TextBox ID="NewPassword" runat="server" TextMode="Password" /></p>
  <p>确认密码：<asp:TextBox ID="ConfirmNewPassword" runat="server" TextMode="Password" /></p>
  <p><asp:Button ID="Button1" runat="server" Text="添加" OnClick="Submit_Click" /></p>
  <asp:Label ID="MessageLabel" runat="server" />
</form>
</body>
</html>
