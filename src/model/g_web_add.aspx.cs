/*
 * After a level-2 rights check for t, writes the table's "_add" template with [table] and [n]
 * filled from t and n.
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

public partial class g_web_add : System.Web.UI.Page
{
    private Main make_htm = new Main();
    protected void Page_Load(object sender, System.EventArgs e)
    {
        string t = Request.Params["t"];
        string n = Request.Params["n"];
        //添加权限认证类型是2级
        Main.limit_manager("2", User.Identity.Name, t);

        // When t is empty, nothing is written after the rights check.
        if (!String.IsNullOrEmpty(t))
        {
            object template = MakehtmlSQL.Query_object("select t_template from g_table where t_tablename='" + t.Replace("'", "''") + "'");
            // The file name is the t_template value from g_table plus "_add.html"; placeholder
            // names and values are pipe-separated in matching order, and both values are
            // HTML-encoded.
            Response.Write(make_htm.Get_html(Server.MapPath(Main.Read_setting(1)) + template + "_add.html", "[table]|[n]", HttpUtility.HtmlEncode(t) + "|" + HttpUtility.HtmlEncode(n)));
        }
    }
}
