/*
 * Ends the forms-authentication session by removing its ticket and sends the browser to the static
 * login page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class backtai_Logout : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        //清除登陆用户的登陆状态
        System.Web.Security.FormsAuthentication.SignOut();
        Response.Redirect("~/cms_login/Login.html");
    }
}
