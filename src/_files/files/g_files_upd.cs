/*
 * Shows a template file in the ask_content editor and saves edits back to it. Page_Load reads the
 * file on every request, because it also sets file_name, which the click handler uses after it.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;

public partial class cms_manager_Files_g_files_upd : System.Web.UI.Page
{
    string file_name = "";
    /// <summary>
    /// True when h is non-empty; the listing links always pass h=1.
    /// </summary>
    public bool html ;
    public string u = Main.Read_setting(0);
    protected void Page_Load(object sender, EventArgs e)
    {
        file_name = Request.Params["f"];
        string h = Request.Params["h"];
        u = Request.Params["u"];
        string str = "";
        if (!string.IsNullOrEmpty(file_name))
        {
            if (!string.IsNullOrEmpty(h))
            {
                html = true;
            }
            string filepath = Main.Template_path(u);
            StreamReader sr = File.OpenText(filepath+Path.GetFileName(file_name));
            string s;
            while ((s = sr.ReadLine()) != null)
            {
                // Lines are joined with "\n", so CRLF endings become LF and a final newline is
                // always added.
                str = str + s + "\n";
            }
            // Filled only on the first load, so posted edits are not replaced by the file text.
            if (!this.IsPostBack)
            {
                ask_content.Value = str;
            }
            sr.Close();
        }
    }
    protected void button1_Click(object sender, EventArgs e)
    {
        // With empty content nothing is saved and no message is written.
        string content = ask_content.InnerHtml;
        string filepath = Main.Template_path(u);
        if (content != "")
        {
            StreamWriter sw = new StreamWriter(filepath+Path.GetFileName(file_name), false);
            // The false append flag overwrites the file with the HTML-decoded editor text.
            sw.Write(Server.HtmlDecode(content));
            sw.Close();
            Response.Write(Main.alert_text(2, "修改成功！", "../files/g_files.aspx?u=" + u));
        }
    }
}
