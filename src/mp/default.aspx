<%@ Page Language="C#" CodeFile="default.aspx.cs" Inherits="weixin_Default" %>
