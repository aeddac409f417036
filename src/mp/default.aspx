<%@ Page Language="C#" CodeFile="~/c_/weixinframe.cs" Inherits="weixin_Default" %>
