/*
 * Writes the g_table_upd.html template with [id] set to the numeric id from the query string.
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

public partial class g_table_upd : System.Web.UI.Page
{
    private Main make_htm = new Main();
    protected void Page_Load(object sender, System.EventArgs e)
    {
        string id = Request.QueryString["id"];
        // An empty, missing or non-numeric id ends the request after the alert.
        if (id == "" || id == null || !Main.isNumber(new string[] { id}))
        {
            Response.Write(Main.alert_text(4, "错误，ID为空或不是数字！", ""));
            return;
        }
        // The id goes in unencoded because only numeric values get this far.
        Response.Write(make_htm.Get_html(Server.MapPath(Main.Read_setting(1)) + "g_table_upd.html", "[id]", id));
    }
}
