/*
 * Admin login handler. It looks up an unlocked g_admin row by the posted name and checks the
 * password with Main.Check_password. On success it rewrites a legacy MD5 hash in the PBKDF2
 * format. It then issues a session-only Forms ticket and admin and rol cookies, and redirects to
 * the management home.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;

public partial class cms_login_login : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string name = "" + Request.Form["name"];
        string password = "" + Request.Form["password"];
        // Single quotes in the name are doubled inside the SQL literal. Locked accounts (a_islock
        // other than 0) are excluded.
        System.Data.DataTable dt = guandongren.MakehtmlSQL.Query("select a_type,a_password from g_admin where a_name='" + name.Replace("'", "''") + "' and a_islock=0").Tables[0];
        // An unknown name and a wrong password both give null, so both get the same message.
        object a_type = dt.Rows.Count > 0 && Main.Check_password(password, dt.Rows[0]["a_password"].ToString()) ? dt.Rows[0]["a_type"] : null;
        if (a_type == null)
        {
            Response.Write(Main.alert_text(4, "用户名或密码错误！", ""));
            return;
        }
        //旧的 MD5 散列换成加盐散列
        if (!dt.Rows[0]["a_password"].ToString().StartsWith("pbkdf2:"))
            guandongren.MakehtmlSQL.ExecuteSql("update g_admin set a_password='" + Main.Password(password) + "' where a_name='" + name.Replace("'", "''") + "'");
        //登录：Forms 票据，admin 为管理员名，rol 为管理员类型
        FormsAuthentication.SetAuthCookie(name, false);
        Response.Cookies["admin"].Value = name;
        Response.Cookies["rol"].Value = a_type.ToString();
        // Response.Redirect ends the response here.
        Response.Redirect("~/model/manage/Main/index.aspx");
    }
}
