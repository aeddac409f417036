/*
 * Renders the account edit template for a numeric id from the query string, or writes an alert
 * instead when the id fails validation.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class cms_manager_weixin_follow_upd : System.Web.UI.Page
{
    Main make_htm = new Main();
    protected void Page_Load(object sender, EventArgs e)
    {
        string id = Request.QueryString["id"];
        // An empty, missing or non-numeric id stops here after the alert, so the template is never
        // loaded for it.
        if (id == "" || id == null || !Main.isNumber(id))
        {
            Response.Write(Main.alert_text(4, "错误，ID为空或不是数字！", ""));
            return;
        }

        string uid = Request.Cookies["admin"].Value;
        string url = "http://" + Request.Url.Host + "/mp/?u=" + uid;

        // uid is used only to build url; the validated id fills [id].
        Response.Write(make_htm.Get_html(Server.MapPath(Main.Read_setting(1)) + "weixin_account_upd.html", "[id]|[url]", id + "|" + url));

    }
}
