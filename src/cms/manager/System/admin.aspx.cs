/*
 * Adds a new unlocked (a_islock 0) account of type user to g_admin. Submit_Click first looks the
 * name up, so a taken name is refused before the passwords are compared. Only after that check
 * does it insert the Main.Password result. Exception text from either database call is shown in
 * MessageLabel.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Manage_System_Admin : System.Web.UI.Page
{
    private Main make_htm = new Main();

    protected void Page_Load(object sender, EventArgs e)
    {

    }

    protected void Submit_Click(object sender, EventArgs e)
    {
        try
        {
            string name = Username.Text;
            string np = Main.Password(NewPassword.Text);
            // Single quotes are doubled so a name such as O'Neil stays inside the SQL string
            // literal.
            string sql = "select a_password from g_admin where a_name='"+name.Replace("'", "''")+"'";
            DataTable uDt =   guandongren.MakehtmlSQL.GetList(sql).Tables[0];
            if (uDt.Rows.Count > 0)
            {
                MessageLabel.Text = "用户名已存在，请更换其他用户名.";
                return;
            } 
            if (NewPassword.Text.Equals(ConfirmNewPassword.Text))
            {
                    string esql = "insert into g_admin(a_name,a_password,a_islock,a_type) values('" + name.Replace("'", "''") + "','" + np + "',0,'user')";
                    guandongren.MakehtmlSQL.ExecuteSql(esql);
                    MessageLabel.Text = "添加成功!";
    
            }
            else
            {
                MessageLabel.Text = "两次输入密码不一致";
                return;
            }
        }
        catch (Exception ex)
        {
            MessageLabel.Text = ex.Message;
        }

        
    }
}
