/*
 * Lists the files of the template folder picked by the u request value as HTML table rows, sorted
 * by path, and keeps them in Mylist for the page to output. Each row links to the edit, delete and
 * copy pages with f, h=1 and u in the query string. Any exception while reading the folder writes
 * an error message instead.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;
using System.Collections.Generic;

public partial class cms_manager_Files_g_files : System.Web.UI.Page
{
    /// <summary>
    /// Starts null, and null plus a string gives just that string, so the first row needs no seed;
    /// with no files it stays null.
    /// </summary>
    public string Mylist;
    /// <summary>
    /// The default from Read_setting(0) is replaced in Page_Load by the request value, which may be
    /// null.
    /// </summary>
    public string u = Main.Read_setting(0);

    public class MyNameSorter : System.Collections.IComparer
    {

        /// <summary>
        /// Nulls sort first and two nulls are equal; anything that is not a FileInfo throws on the
        /// cast. Files in one folder share a prefix, so the order follows their names.
        /// </summary>
        public int Compare(Object x, Object y)
        {
            if (x == null && y == null) return 0;
            if (x == null) return -1;
            if (y == null) return 1;
            FileInfo sx = (FileInfo)x;
            FileInfo sy = (FileInfo)y;
            return sx.FullName.CompareTo(sy.FullName);
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            u = Request.Params["u"];
            string filepath = Main.Template_path(u);
            DirectoryInfo dir = new DirectoryInfo(filepath);
            FileInfo[] fileNames = dir.GetFiles();
            // GetFiles promises no order, so rows are sorted before they are built.
            Array.Sort(fileNames, new MyNameSorter());
            foreach (FileInfo file in fileNames)
            {
                Mylist = Mylist + "<tr class=\"tdbg\" style=\"height: 30px; background-color:#D5E3E7;\"><td align=\"left\">" + file.Name + "</td><td align=\"center\">" + file.LastWriteTime + "</td><td align=\"center\"><a href=\"g_files_upd.aspx?f=" + file.Name + "&h=1"+"&u="+u+"\">代码修改</a></td><td align=\"center\"><a href=\"g_files_del.aspx?f=" + file.Name + "&h=1"+"&u="+u+"\">删除</a></td><td align=\"center\"><a href=\"g_files_copy.aspx?f=" + file.Name + "&h=1"+"&u="+u+"\">复制</a></td></tr>";
            }
        }
        catch
        {
            // The catch takes any exception, and rows built before it stay in Mylist.
            Response.Write("对不起，此空间未开通FSO权限，不能在线编辑模板");
        }
    }
}
