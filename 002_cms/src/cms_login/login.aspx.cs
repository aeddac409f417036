using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;

public partial class cms_login_login : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string name = "" + Request.Form["name"];
        string password = Main.Md5("" + Request.Form["password"]);
        object a_type = guandongren.MakehtmlSQL.Query_object("select a_type from g_admin where a_name='" + name.Replace("'", "''") + "' and a_password='" + password + "' and a_islock=0");
        if (a_type == null)
        {
            Response.Write(Main.alert_text(4, "用户名或密码错误！", ""));
            return;
        }
        //登录：Forms 票据，admin 为管理员名，rol 为管理员类型
        FormsAuthentication.SetAuthCookie(name, false);
        Response.Cookies["admin"].Value = name;
        Response.Cookies["rol"].Value = a_type.ToString();
        Response.Redirect("~/model/manage/Main/index.aspx");
    }
}
