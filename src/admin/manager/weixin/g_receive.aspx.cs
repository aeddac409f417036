/*
 * Renders a paged received-message list whose template name comes from the pagename query value,
 * falling back to weixin_receive_text when none is given.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class cms_manager_weixin_g_receive : System.Web.UI.Page
{
    Main make_htm = new Main();
    protected void Page_Load(object sender, EventArgs e)
    {
        string page = Request.QueryString["page"];
        string pagename = "weixin_receive_text";
        if (!Main.isNumber(page))
        {
            page = "1";
        }

        int pageid = 1;
        if (page != "" && page != null)
        {
            pageid = Convert.ToInt32(page);
        }
        if (!string.IsNullOrEmpty(Request.QueryString["pagename"]))
        {
            // GetFileName keeps only the last path segment, so "x/weixin_receive_event" becomes
            // "weixin_receive_event", and ".html" is appended below.
            pagename = System.IO.Path.GetFileName(Request.QueryString["pagename"]);
        }

        // The link base repeats the URL-encoded pagename so paging stays on the same list.
        Response.Write(make_htm.Get_page(Server.MapPath(Main.Read_setting(1)) + pagename + ".html", "", pageid, "g_receive.aspx?pagename=" + HttpUtility.UrlEncode(pagename) + "&page="));

    }
}
