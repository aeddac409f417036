/*
 * Loads four site settings from the Web_setting section of cms_manager/setting.ini into the form
 * on the first request. On submit it writes the edited values back to the same file and passes
 * them to Main.Setting. Page_Load and Submit_Click share only the file path, and each builds it on
 * its own from the application's physical root.
 */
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

    /// <summary>
    /// The fields are filled only when IsPostBack is false, so a postback keeps the user's edits
    /// rather than replacing them with the stored values.
    /// </summary>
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
            string dataType = ini.ReadValue("Web_setting", "Data_type");
            string admin_template = ini.ReadValue("Web_setting", "Data_url");
            string front_template = ini.ReadValue("Web_setting", "Data_murl");
            //返回显示到界面上

            data_value.Text = dataPath;
            // The stored type must match one of the radio list's item values for that item to show
            // as selected.
            data_type.SelectedValue=dataType;
            manage_template.Text = admin_template;
            this.template.Text = front_template;
        }
    }
    //点击事件
    protected void Submit_Click(object sender, System.EventArgs e)
    {
        // This is the same path as in Page_Load, so both must change together or the form would
        // read one file and write another.
        Ini ini = new Ini();
        ini.FilePath = Request.PhysicalApplicationPath + "cms_manager/setting.ini";
        string dataPath = data_value.Text;
        string dataType = data_type.SelectedValue;
        string admin_template = manage_template.Text;
        string front_template = template.Text;
        // Only the data path is checked here; the type and both template values are written even
        // when they are empty.
        if (dataPath != ""){
            //写文本
	
			   ini.WriteValue("Web_setting", "Data_value", dataPath);
               // Main.Setting below receives the values in the order path, type, front template,
               // admin template, which differs from the order of the keys written here.
               ini.WriteValue("Web_setting", "Data_type", dataType);
               ini.WriteValue("Web_setting", "Data_url", admin_template);
               ini.WriteValue("Web_setting", "Data_murl", front_template);
                //重载网站配置文件
               Main.Setting(dataPath, dataType, front_template, admin_template);
               Response.Write(Main.alert_text(1, "设置成功", "g_setting.aspx"));

        }
        else{
                Response.Write(Main.alert_text(4, "请把内容填写完整", ""));
         }
    }
}
