/*
 * Changes the password of the g_admin account whose id arrives in the query string. Page_Load runs
 * on every request, including the button postback, so a_id and a_name are filled in before
 * Button_Change_Click reads them. The click handler checks that both password boxes match and that
 * the target row exists. Callers whose role is not administrator may only reach rows of type user.
 * It then stores the Main.Password result in a_password.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class cms_manager_System_ChangePwd : System.Web.UI.Page
{
    string a_id = string.Empty;
    string a_name = string.Empty;
    protected void Page_Load(object sender, EventArgs e)
    {
        a_id = Request.QueryString["id"] ?? string.Empty;
        a_name = Request.QueryString["name"] ?? string.Empty;
        lblName.Text = HttpUtility.HtmlEncode(a_name);
    }
    protected void Button_Change_Click(object sender, EventArgs e)
    {
        try
        {
            int id;
            // An empty or non-numeric id, like mismatched password entries, ends the click without
            // any message.
            if(a_id != string.Empty && int.TryParse(a_id, out id))
            {
                string cnp = Main.Password(ConfirmNewPassword.Text);
                if (NewPassword.Text.Equals(ConfirmNewPassword.Text))
                {
                    //user 只能修改 user 的密码
                    string sql = "select a_password from g_admin where a_id="+id + (Main.Read_rol(User.Identity.Name) == "administrator" ? "" : " and a_type='user'");
                    DataTable dt = guandongren.MakehtmlSQL.GetList(sql).Tables[0];
                    // No row means the id is unknown or, for a non-administrator, points at an
                    // account whose type is not user.
                    if(dt.Rows.Count > 0)
                    {
                        string usql = string.Format("UPDATE g_admin SET a_password = '{0}'  WHERE a_id = {1}",cnp,id);
                        guandongren.MakehtmlSQL.ExecuteSql(usql);
                        MessageLabel.Text = "修改成功!";
                    }
                    else
                    {
                        MessageLabel.Text = "用户不存在";
                    }
                }
            }
        }
        catch (Exception ex)
        {
            MessageLabel.Text = ex.Message;
        }
    }
}
