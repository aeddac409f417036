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
        a_id = Request.QueryString["id"] != null ? Request.QueryString["id"].ToString() : string.Empty;
        a_name = Request.QueryString["name"] != null ? Request.QueryString["name"].ToString() : string.Empty;
        lblName.Text = a_name;
    }
    protected void Button_Change_Click(object sender, EventArgs e)
    {
        try
        {
            int id;
            if(a_id != string.Empty && int.TryParse(a_id, out id))
            {
                string np = Main.Md5(NewPassword.Text);
                string cnp = Main.Md5(ConfirmNewPassword.Text);
                if (np.Equals(cnp))
                {
                    string sql = "select a_password from g_admin where a_id="+id;
                    DataTable dt = guandongren.MakehtmlSQL.GetList(sql).Tables[0];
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
