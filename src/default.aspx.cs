/*
 * Shows welcome.html when the c_open value read from g_config exists and is not 否. Otherwise,
 * including when the query returns null, it redirects to index.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using guandongren;

public partial class _Default : System.Web.UI.Page 
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Main make_html = new Main();

        object c_open = MakehtmlSQL.Query_object("select c_open from g_config");
        if (c_open != null && c_open.ToString() != "否")
        {
            Response.Write(make_html.Get_html(
          Server.MapPath(Main.Read_setting(0)) + "welcome.html"));
        }
        else
        {
            Response.Redirect("index.aspx");
        }
    }
}
