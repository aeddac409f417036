/*
 * Renders a paged view of the make_default.html template through Get_page, with the page number
 * taken from the query string.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using guandongren;

public partial class cms_manager_make_html_M_default : System.Web.UI.Page
{
    Main make_htm = new Main();
    protected void Page_Load(object sender, EventArgs e)
    {
        string page = Request.QueryString["page"];
        // A missing or non-numeric page falls back to 1, so Convert.ToInt32 below only sees digits
        // and p is at least resolved.
        if (!Main.isNumber(page))
        { page = "1"; }

        int p = 1;
        if (page != "" && page != null)
        {
            p = Convert.ToInt32(page);
        }
        Response.Write(make_htm.Get_page(Server.MapPath(Main.Read_setting(1)) + "make_default.html", "", p, "m_default.aspx?page="));
    }
}
