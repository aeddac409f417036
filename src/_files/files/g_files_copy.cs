/*
 * Copies a template file to a new name in the same folder. The first load puts f into t_name; the
 * button handler reads t_name and t_newtable, calls FileCopy with both reduced to bare names, then
 * writes an alert that goes back to the listing with u.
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

public partial class cms_manager_Files_g_files_copy : System.Web.UI.Page
{
    public string u = Main.Read_setting(0);
    protected void Page_Load(object sender, EventArgs e)
    {
        string target = Request.Params["f"];
        // Read again on postback, so the click handler uses u from the URL.
        u = Request.Params["u"];
        if (!string.IsNullOrEmpty(target))
        {
            t_name.Value = target;
        }
    }
    /// <summary>
    /// True only when the source exists and the target does not, so an existing file is never
    /// overwritten; CopyTo errors are not caught.
    /// </summary>
    public bool FileCopy(string source, string destination)
    {
        bool result = false;
        FileInfo fileInfo = new FileInfo(source);
        FileInfo fileInfo2 = new FileInfo(destination);
        if (fileInfo.Exists && !fileInfo2.Exists)
        {
            fileInfo.CopyTo(destination);
            result = true;
        }
        return result;
    }
    protected void button1_Click(object sender, EventArgs e)
    {
        string s_file = t_name.Value;
        string d_file = t_newtable.Value;
        string filepath = Main.Template_path(u);
        // If either name is empty, nothing is copied or written.
        if (!string.IsNullOrEmpty(s_file) && !string.IsNullOrEmpty(d_file))
        {
            // GetFileName drops any directory part, so "x/a.html" becomes "a.html".
            bool results = FileCopy(filepath + Path.GetFileName(s_file), filepath + Path.GetFileName(d_file));
            if (results)
            {
                Response.Write(Main.alert_text(2, "复制成功！", "../files/g_files.aspx?u=" + u));
            }
            else
            {
                Response.Write(Main.alert_text(2, "复制失败！", "../files/g_files.aspx?u=" + u));
            }
        }
    }
}
