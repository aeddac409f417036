<%@ Page Language="C#" CodeFile="g_files_upd.cs" Inherits="cms_manager_Files_g_files_upd" ValidateRequest="false" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>修改文件</title></head>
<body>
<form id="form1" runat="server">
  <p><textarea id="ask_content" runat="server" rows="30" cols="120"></textarea></p>
  <p><asp:Button ID="button1" runat="server" Text="修改" OnClick="button1_Click" /></p>
</form>
</body>
</html>
