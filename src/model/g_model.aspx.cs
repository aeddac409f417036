/*
 * Writes a paged listing built from the g_table.html template to the response, using the page
 * number from the query string and passing g_table.aspx?page= to Get_page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using guandongren;
using System.Data.SqlClient;

public partial class g_model : System.Web.UI.Page
{
    private Main make_htm = new Main();
    protected void Page_Load(object sender, System.EventArgs e)
    {
        string page = Request.QueryString["page"];

        // A non-numeric page falls back to "1". For example, page=abc gives i_page 1, while page=3
        // gives 3.
        if (!Main.isNumber(new string[] { page }))
            page = "1";

        int i_page = 1;

        if (page != "" && page != null)
            i_page = Convert.ToInt32(page);

        Response.Write(make_htm.Get_page(Server.MapPath(Main.Read_setting(1)) + "g_table.html", "",i_page, "g_table.aspx?page="));
    }
}
