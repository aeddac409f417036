/*
 * Fills the [table] marker of the g_model_add.html template with the HTML-encoded t parameter and
 * writes the page to the response.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Profile;
public partial class g_model_add : System.Web.UI.Page
{
    Main make_htm = new Main();
    protected void Page_Load(object sender, EventArgs e)
    {

        string table = Request.Params["t"];
        // The template folder comes from setting 1, mapped to a physical path.
        Response.Write(make_htm.Get_html(Server.MapPath(Main.Read_setting(1)) + "g_model_add.html", "[table]", HttpUtility.HtmlEncode(table)));
        
        
    }
}
