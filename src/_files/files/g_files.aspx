<%@ Page Language="C#" CodeFile="g_files.cs" Inherits="cms_manager_Files_g_files" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>模板文件</title></head>
<body>
<table border="1">
<tr><th>文件名</th><th>修改时间</th><th>修改</th><th>删除</th><th>复制</th></tr>
<%= Mylist %>
</table>
</body>
</html>
