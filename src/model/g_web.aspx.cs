/*
 * Lists the records of table t one page at a time. It first checks level-1 rights for the current
 * user and t, then builds a SQL where clause from t, the category n and the posted search fields.
 * It looks up the table's template name in g_table and passes the table, the clause and n to
 * Get_page.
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

public partial class g_web : System.Web.UI.Page
{
    private Main make_htm = new Main();
    protected void Page_Load(object sender, System.EventArgs e)
    {
        // Request.Params combines query string, form, cookie and server values, so t, n and page
        // can arrive by either GET or POST.
        string page = Request.Params["page"];
        string t = Request.Params["t"];
        string n = Request.Params["n"];
        string s_where = "1=1";
        //权限认证 类型为一级
        Main.limit_manager("1", User.Identity.Name, t);
        if (!Main.isNumber(new string[] { page }))
            page = "1";

        int i_page = 1;

        if (page != "" && page != null)
            i_page = Convert.ToInt32(page);

        // This check runs after limit_manager, so the rights check sees t even when it is empty.
        if (String.IsNullOrEmpty(t))
        {
            Response.Write(Main.alert_text(4,"没有内容  ，或者传入的Url有误！",""));
            return;
        }
        string s_class = Request.Form["s_class"];
        string s_title = Request.Form["s_title"];
        // n and s_class are used only when numeric, which is why they are appended below without
        // quotes.
        bool n_number = !String.IsNullOrEmpty(n) && Main.isNumber(new string[] { n });
        bool class_number = !String.IsNullOrEmpty(s_class) && Main.isNumber(new string[] { s_class });
        switch (t)
        {
            case "g_base":
                // For g_base the clause is replaced rather than extended; n=5 gives "b_id=5", and
                // a missing or non-numeric n gives "b_id=0".
                s_where = "b_id=" + (n_number ? n : "0");
                break;
            case "g_news":
                // When both n=3 and s_class=7 are numeric, both apply: "1=1 and n_classid=3 and
                // n_classid=7".
                if (n_number)
                    s_where += " and n_classid=" + n;
                if (class_number)
                    s_where += " and n_classid=" + s_class;
                // Single quotes in the title are doubled so that the title stays inside the quoted
                // LIKE pattern.
                if (!String.IsNullOrEmpty(s_title))
                    s_where += " and n_title like '%" + s_title.Replace("'", "''") + "%'";
                break;
            case "g_product":
                if (n_number)
                    s_where += " and p_classid=" + n;
                if (class_number)
                    s_where += " and p_classid=" + s_class;
                if (!String.IsNullOrEmpty(s_title))
                    s_where += " and p_name like '%" + s_title.Replace("'", "''") + "%'";
                break;
            default:
                break;
        }

        //得到模板文件名称
        object template = MakehtmlSQL.Query_object("select t_template from g_table where t_tablename='" + t.Replace("'", "''") + "'");

        //如果模板文件名称不存在那么使用表名
        if (template == null)
            template = t;

        // If g_table has no row for t, the template file is named after t itself. Only t and n are
        // HTML-encoded; s_where is passed as built.
        Response.Write(make_htm.Get_page(Server.MapPath(Main.Read_setting(1)) + template + ".html",
            "[table]|[where]|[n]", HttpUtility.HtmlEncode(t) + "|" + s_where + "|" + HttpUtility.HtmlEncode(n), "", i_page, "g_web.aspx?t=" + HttpUtility.UrlEncode(t) + "&n=" + HttpUtility.UrlEncode(n) + "&page="));

    }
}
