/*
 * Builds the manager's navigation menu as a JavaScript object literal assigned to _menus. It
 * writes that into the system_main.html template along with the caller's role. Top-level entries
 * are g_menu rows with m_classid 0, and each gets fixed child links (m_model 0) followed by links
 * generated from another table (m_model 1). One where fragment filters every g_menu query. If an
 * exception occurs, the string built so far is still written into the template.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Main_index : System.Web.UI.Page
{
    private Main make_htm = new Main();
    protected void Page_Load(object sender, EventArgs e)
    {
        string menulistn = " var _menus = { \"menus\": [";
        string rol = Main.Read_rol(User.Identity.Name);
        try
        {
            string where = "";
            // When a role is found, a fixed database configuration entry with menuid 0 comes
            // first, so the numbered entries start at 1.
            if (rol != null)
            {
                if (rol == "user")
                {
                    // The four patterns match the name as a whole comma-separated m_user list, at
                    // its start, at its end or in the middle. For bob they match bob, bob,ann,
                    // ann,bob and ann,bob,cy.
                    string a = User.Identity.Name.Replace("'", "''");
                    where = "and (m_user='" + a + "' or m_user like '" + a + ",%' or m_user like '%," + a + "' or m_user like '%," + a + ",%') and m_sys = 1";
                }
                menulistn += " { \"menuid\": \"0\", \"icon\": \"icon-sys\", \"menuname\": \"数据库配置\",\"menus\": [{ \"menuname\": \"模板配置\", \"icon\": \"icon-log\", \"url\": \"/manager/g_setting.aspx\" }]},";
            }
            where += " and m_isShow=1 ";
            //判断用户权限
            DataTable m_1 = guandongren.MakehtmlSQL.Query("select * from g_menu where m_classid=0 and m_model=0 "+where+" order by m_order asc").Tables[0];
            for (int i=0;i<m_1.Rows.Count;i++)
            {
                menulistn += " { \"menuid\": \"" + (i+1) + "\", \"icon\": \"icon-sys\", \"menuname\": \"" + m_1.Rows[i]["m_name"] + "\",\"menus\": [";
                DataTable m_2 = guandongren.MakehtmlSQL.Query("select * from g_menu where m_classid= " + m_1.Rows[i]["m_id"] + " and m_model=0 " + where + " order by m_order asc").Tables[0];
                for (int j = 0; j < m_2.Rows.Count; j++)
                {
                    menulistn += "{ \"menuname\": \"" + m_2.Rows[j]["m_name"] + "\", \"icon\": \"icon-log\", \"url\": \"" + m_2.Rows[j]["m_url"] + "\" },";
                }
                if (m_2.Rows.Count > 0)
                {
                    // Drops the comma after the last fixed child link so the array closes cleanly.
                    menulistn = menulistn.Substring(0, menulistn.Length - 1);
                }
                DataTable m_3 = guandongren.MakehtmlSQL.Query("select * from g_menu where m_classid= " + m_1.Rows[i]["m_id"] + " and m_model=1 " + where + " order by m_id asc").Tables[0];
                // A separating comma is needed only when both fixed and generated children exist.
                if (m_3.Rows.Count > 0 && m_2.Rows.Count > 0)
                {
                    menulistn += ",";
                }
                for (int k = 0; k < m_3.Rows.Count; k++)
                {
                    string where_str = m_3.Rows[k]["m_where"].ToString();
                    if (where_str != "")
                    {
                        where_str = " where " + where_str;
                    }
                    // m_table names the source table and m_where holds an optional condition, so
                    // each row of that table becomes one link.
                    DataTable dt = guandongren.MakehtmlSQL.Query("select * from " + m_3.Rows[k]["m_table"] + where_str).Tables[0];
                    foreach (DataRow r in dt.Rows)
                    {
                        // The column named by m_name supplies the link text, and replacedata fills
                        // the m_url pattern from the same row.
                        menulistn += "{ \"menuname\": \"" + r[m_3.Rows[k]["m_name"].ToString()] + "\", \"icon\": \"icon-nav\", \"url\": \"" + replacedata(r,m_3.Rows[k]["m_url"].ToString()) + "\" },";
                    }
                }
                if (m_3.Rows.Count > 0)
                {
                    menulistn = menulistn.Substring(0, menulistn.Length - 1);
                }
                menulistn += "]},";
            }
            // 去除最后一个","号
            if (m_1.Rows.Count > 0)
            {
                menulistn = menulistn.Substring(0, menulistn.Length - 1);
            }
            // 补充split的结尾
            menulistn += "]};";
        }
        catch
        {

        }
        // The mapped path from Main.Read_setting(1) is joined with system_main.html. The
        // placeholders [menulist] and [where] are paired, in order, with the menu script and the
        // role.
        Response.Write(make_htm.Get_html(Server.MapPath(Main.Read_setting(1)) + "system_main.html", "[menulist]|[where]", menulistn + "|"+rol));
    }

    /// <summary>
    /// 返回替换数据库中的值
    /// </summary>
    /// <param name="r">一行数据</param>
    /// <param name="value">字符串</param>
    /// <returns></returns>
    public static string replacedata(DataRow r, string value)
    {
        // Each column name, lowercased, is replaced by that row's value. For a row with c_id 7,
        // list.aspx?id=c_id becomes list.aspx?id=7. Patterns must therefore spell column names in
        // lowercase.
        string b = value;
        DataTable dt = r.Table;
        foreach (DataColumn dc in dt.Columns)
        {
            b = b.Replace(dc.ToString().ToLower(), r[dc].ToString());
        }
        return b;
    }

}
