/*
 * Renders a paged listing from the g_model.html template, optionally filtered by the t parameter,
 * and writes the resulting HTML straight to the response.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Profile;
public partial class g_model : System.Web.UI.Page
{
    //生成静态HTML
    Main make_htm = new Main();
    protected void Page_Load(object sender, EventArgs e)
    {
        string page = Request.Params["page"];
        string table = Request.Params["t"];
        // A non-numeric page value falls back to the first page, so page=abc gives 1.
        if (!Main.isNumber(page))
        {
            page = "1";
        }
        int page_int = 1;
        if (page != "" && page != null)
        {
            page_int = Convert.ToInt32(page);
        }
        string str_sql = "";//条件
        if (!String.IsNullOrEmpty(table))
        {
            // Single quotes are doubled, so t=o'k becomes m_table = 'o''k' inside the condition.
            str_sql = "m_table = '" + table.Replace("'", "''") + "' ";
        }
        // The [where] and [table] markers get the SQL condition and the HTML-encoded table; the
        // last argument is the link base that page numbers are appended to.
        Response.Write(make_htm.Get_page(Server.MapPath(Main.Read_setting(1)) + "g_model.html", "[where]|[table]", str_sql + "|" + HttpUtility.HtmlEncode(table), "", page_int, "g_model.aspx?t=" + HttpUtility.UrlEncode(table) + "&page="));

    }
}
