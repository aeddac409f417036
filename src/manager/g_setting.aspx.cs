using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using guandongren;
using System.Data.SqlClient;

public partial class cms_manager_Model_g_setting : System.Web.UI.Page
{

    protected void Page_Load(object sender, System.EventArgs e)
    {
        //判断初次访问
        if (!IsPostBack)
        {
            //实例化Ini
            Ini ini=new Ini();
            //需要访问的配置文件所在的路径
            ini.FilePath = Request.PhysicalApplicationPath + "cms_manager/setting.ini";
            //获取文本内容                  
            string dataPath = ini.ReadValue("Web_setting", "Data_value");
            string dataTxt = ini.ReadValue("Web_setting", "Data_type");
            string WebSite_admin_template_file = ini.ReadValue("Web_setting", "Data_url");
            string webSite_download = ini.ReadValue("Web_setting", "Data_murl");
            //返回显示到界面上

            data_value.Text = dataPath;
            data_type.SelectedValue=dataTxt;
            manage_template.Text = WebSite_admin_template_file;
            this.template.Text = webSite_download;
        }
    }
    //点击事件
    protected void Submit_Click(object sender, System.EventArgs e)
    {
        Ini ini = new Ini();
        ini.FilePath = Request.PhysicalApplicationPath + "cms_manager/setting.ini";
        string dataPath = data_value.Text;
        string dataTxt = data_type.SelectedValue;
        string WebSite_admin_template_file = manage_template.Text;
        string webSite_download = template.Text;
        if (dataPath != ""){
            //写文本
	
			   ini.WriteValue("Web_setting", "Data_value", dataPath);
               ini.WriteValue("Web_setting", "Data_type", dataTxt);
               ini.WriteValue("Web_setting", "Data_url", WebSite_admin_template_file);
               ini.WriteValue("Web_setting", "Data_murl", webSite_download);
                //重载网站配置文件
               Main.Setting(dataPath, dataTxt, webSite_download, WebSite_admin_template_file);
               Response.Write(Main.alert_text(1, "设置成功", "g_setting.aspx"));

        }
        else{
                Response.Write(Main.alert_text(4, "请把内容填写完整", ""));
         }
    }
}
