<%@ Page Language="C#" CodeFile="ChangePwd.aspx.cs" Inherits="cms_manager_System_ChangePwd" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>修改密码</title></head>
<body>
<form id="form1" runat="server">
  <p>用户名：<asp:Label ID="lblName" runat="server" /></p>
  <p>新密码：<asp:TextBox ID="NewPassword" runat="server" TextMode="Password" /></p>
  <p>确认新密码：<asp:TextBox ID="ConfirmNewPassword" runat="server" TextMode="Password" /></p>
  <p><asp:Button ID="Button1" runat="server" Text="修改" OnClick="Button_Change_Click" /></p>
  <asp:Label ID="MessageLabel" runat="server" />
</form>
</body>
</html>
