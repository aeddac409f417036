<%@ Page Language="C#" %>
<script runat="server">
    // 测试页：像站内页面一样调用 App_Code 的微信方法，输出结果（call=token|model|welcome）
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
