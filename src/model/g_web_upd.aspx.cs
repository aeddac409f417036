/*
 * After a level-3 rights check for t, writes the table's "_upd" template with the table name, its
 * id column name, the record id and n filled in.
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

public partial class g_web_upd : System.Web.UI.Page
{
    private Main make_htm = new Main();
    protected void Page_Load(object sender, System.EventArgs e)
    {
        string t = Request.Params["t"];
        string id = Request.Params["id"];
        string n = Request.Params["n"];
        //修改类型为三级认证
        Main.limit_manager("3", User.Identity.Name, t);
        // Both t and id are required; if either is empty, nothing is written.
        if (!String.IsNullOrEmpty(t) && !String.IsNullOrEmpty(id) )
        {
            // The id column name comes from the third character of t, so "g_news" gives "n_id". t
            // needs at least three characters, or Substring throws.
            string table_id = t.Substring(2, 1) + "_id";

            object template = MakehtmlSQL.Query_object("select t_template from g_table where t_tablename='" + t.Replace("'", "''") + "'");
            // The four values are HTML-encoded and joined with "|" in the same order as the four
            // placeholder names.
            Response.Write(make_htm.Get_html(Server.MapPath(Main.Read_setting(1)) + template + "_upd.html",
                                      "[table]|[table_id]|[id]|[n]", HttpUtility.HtmlEncode(t) + "|" + HttpUtility.HtmlEncode(table_id) + "|" + HttpUtility.HtmlEncode(id) + "|" + HttpUtility.HtmlEncode(n)));
        }
    }
}
