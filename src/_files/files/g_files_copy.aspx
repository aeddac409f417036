<%@ Page Language="C#" CodeFile="g_files_copy.cs" Inherits="cms_manager_Files_g_files_copy" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>复制文件</title></head>
<body>
<form id="form1" runat="server">
  <p>文件：<input id="t_name" type="text" runat="server" /></p>
  <p>复制为：<input id="t_newtable" type="text" runat="server" /></p>
  <p><asp:Button ID="button1" runat="server" Text="复制" OnClick="button1_Click" /></p>
</form>
</body>
</html>
