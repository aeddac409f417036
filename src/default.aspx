<%@ Page Language="C#" CodeFile="default.aspx.cs" Inherits="_Default" %>
