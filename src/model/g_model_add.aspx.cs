/*
 * Writes the g_table_add.html template, read through Get_html from the folder given by
 * Main.Read_setting(1), to the response with no placeholders supplied.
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

public partial class g_model_add : System.Web.UI.Page
{
    private Main make_htm = new Main();
    protected void Page_Load(object sender, System.EventArgs e)
    {
        Response.Write(make_htm.Get_html(Server.MapPath(Main.Read_setting(1)) + "g_table_add.html"));
    }
}
