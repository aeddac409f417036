<%@ Page Language="C#" %>
<script runat="server">
    // 测试页：像 App_Code 的调用方一样调用其公开的微信方法，输出结果（call=token|model|welcome）
    protected void Page_Load(object sender, EventArgs e)
    {
        switch (Request.QueryString["call"])
        {
            case "token": Response.Write(Weixin_operate.Get_AccessToken()); break;
            case "model": Response.Write(Weixin_model.weixin_model(Request.QueryString["text"])); break;
            case "welcome": Response.Write(Weixin_model.get_welcome()); break;
        }
    }
</script>
