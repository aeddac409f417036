/*
 * Renders the paged menu list template for the page number taken from the query string.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class cms_manager_weixin_g_menu : System.Web.UI.Page
{
    Main make_htm = new Main();
    protected void Page_Load(object sender, EventArgs e)
    {
        string page = Request.QueryString["page"];
        // Any page value Main.isNumber rejects is replaced by "1"; an accepted value such as "2"
        // becomes pageid 2.
        if (!Main.isNumber(page))
        {
            page = "1";
        }

        int pageid = 1;
        if (page != "" && page != null)
        {
            pageid = Convert.ToInt32(page);
        }

        // Page links are built on g_menu.aspx?page= so paging stays here.
        Response.Write(make_htm.Get_page(Server.MapPath(Main.Read_setting(1)) + "weixin_menu.html", "", pageid, "g_menu.aspx?page="));
    }
}
