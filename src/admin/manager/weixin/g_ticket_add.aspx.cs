/*
 * Renders the ticket add template, filling [uid] with the admin cookie value and [url] with a link
 * to /mp/ on the request host.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class cms_manager_weixin_g_createurl : System.Web.UI.Page
{
    Main make_htm = new Main();
    protected void Page_Load(object sender, EventArgs e)
    {
        string uid = Request.Cookies["admin"].Value;
        // The link carries the admin value as u, matching [uid].
        string url = "http://" + Request.Url.Host + "/mp/?u=" + uid;

        Response.Write(make_htm.Get_html(Server.MapPath(Main.Read_setting(1)) + "weixin_ticket_add.html", "[uid]|[url]", uid + "|" + url));
    }
}
