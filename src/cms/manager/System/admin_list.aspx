<%@ Page Language="C#" CodeFile="admin_list.aspx.cs" Inherits="Manage_System_Admin_list" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>管理员列表</title></head>
<body>
<form id="form1" runat="server">
  <table>
    <tr><th></th><th>用户名</th><th>类型</th><th>状态</th><th></th></tr>
    <asp:Repeater ID="rptList" runat="server"><ItemTemplate>
    <tr>
      <td><input type="checkbox" name="ContentIDCollection" value="<%# Eval("a_id") %>" /></td>
      <td><%# Eval("a_name") %></td>
      <td><%# Check(Eval("a_type")) %></td>
      <td><%# Check_lock(Eval("a_islock")) %></td>
      <td><a href="ChangePwd.aspx?id=<%# Eval("a_id") %>&amp;name=<%# Server.UrlEncode(Eval("a_name").ToString()) %>">修改密码</a></td>
    </tr>
    </ItemTemplate></asp:Repeater>
  </table>
  <p><asp:Button ID="btnDel" runat="server" Text="删除选中" OnClick="btnDel_Click" /> <a href="admin.aspx">添加管理员</a></p>
  <asp:Label ID="lblMessage" runat="server" />
</form>
</body>
</html>
