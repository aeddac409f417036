/*
 * Deletes the template file named by f from the folder for u while the page loads, then writes an
 * alert that goes back to the listing. Without f, nothing happens.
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

public partial class cms_manager_Files_g_files_del : System.Web.UI.Page
{
    public string u = Main.Read_setting(0);
    protected void Page_Load(object sender, EventArgs e)
    {
        string target = Request.Params["f"];
        u = Request.Params["u"];
        if (!string.IsNullOrEmpty(target))
        {
            string filepath = Main.Template_path(u);
            // Only the name part of f is kept, so the delete stays in the template folder.
            bool results = FileDelete(filepath + Path.GetFileName(target));
            if (results)
            {
                Response.Write(Main.alert_text(2, "删除成功！", "../files/g_files.aspx?u=" + u));
            }
            else
            {
                Response.Write(Main.alert_text(2, "删除失败！", "../files/g_files.aspx?u=" + u));
            }
        }
    }
    /// <summary>
    /// Returns false for a missing file instead of throwing; errors from Delete are not caught.
    /// </summary>
    public bool FileDelete(string path)
    {
        bool result = false;
        FileInfo delFile = new FileInfo(path);
        if (delFile.Exists)
        {
            delFile.Delete();
            result = true;
        }
        return result;
    }
}
