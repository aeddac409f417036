/*
 * Lists g_admin accounts and deletes the ones ticked on the page. Page_Load builds the shared sql
 * field on each request: administrators get every row, other callers only rows of type user. That
 * same filter then bounds both the count checks and the delete. The repeater binds only on first
 * load; after a delete, the page writes the Main.alert_text result pointing back at
 * admin_list.aspx. Check and Check_lock turn a_type and a_islock values into display labels, and
 * give an empty label for anything else.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Manage_System_Admin_list : System.Web.UI.Page
{
    public string sql = "select * from g_admin";
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Main.Read_rol(User.Identity.Name) != "administrator")
        {
            sql += " where a_type='user'";
        }
        lblMessage.Text = "";
        if (!IsPostBack)
        {
            DataTable myDataTable = guandongren.MakehtmlSQL.GetList(sql).Tables[0];
            rptList.DataSource = myDataTable;
            rptList.DataBind();
        }
    }
    protected void btnDel_Click(object sender, EventArgs e)
    {
        //判断用户数量，确保用户数量>=1
        DataTable dtem = guandongren.MakehtmlSQL.GetList(sql).Tables[0];
        // The whole delete is refused unless the caller's visible list holds at least two rows.
        if (dtem.Rows.Count > 1)
        {
            try
            {
                string gid = System.Web.HttpContext.Current.Request.Form["ContentIDCollection"];
                if (string.IsNullOrEmpty(gid))
                {
                    Response.Write(Main.alert_text(4, "没有选择任何项！", string.Empty));
                    return;
                }
                else
                {
                    string[] gidlist = gid.Split(',');
                    for (int i = 0; i < gidlist.Length; i++)
                    {
                        int id;
                        //只删除本列表中的管理员，并且每次删除前确保还有一个以上
                        if (int.TryParse(gidlist[i], out id) && guandongren.MakehtmlSQL.GetList(sql).Tables[0].Rows.Count > 1)
                        {
                            // Replacing * turns the list query into a subquery of visible ids, so
                            // an id outside the caller's list matches nothing.
                            guandongren.MakehtmlSQL.ExecuteSql("delete from g_admin where a_id=" + id + " and a_id in (" + sql.Replace("*", "a_id") + ")");
                        }
                    }
                    Response.Write(Main.alert_text(5, string.Empty, "admin_list.aspx"));
                }
            }
            catch (Exception ex)
            {
                lblMessage.Text = ex.Message;
            }
        }
        else
        {
            lblMessage.Text = "请确保有一个以上的管理员！";
        }
    }
    public string Check(object t)
    {
        if (t != null)
        {
            if (t.ToString() == "administrator")
            {
                return "维护管理员";
            }
            if (t.ToString() == "user")
            {
                return "管理员";
            }
        }
        return "";
    }
    public string Check_lock(object t)
    {
        if (t != null)
        {
            if (t.ToString() == "0")
            {
                return "正常";
            }
            if (t.ToString() == "1")
            {
                return "锁定";
            }
        }
        return "";
    }
}
