/*
 * Serves an HTML template chosen by the pageid query value, with browser caching turned off.
 * Page_Load fills in defaults for missing values and raises itemcounts by one. It then passes
 * Main.Get_html the template path, a pipe-separated token list, and a value list built in the same
 * order.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using guandongren;


public partial class bases : System.Web.UI.Page
{
    private Main make_html = new Main();
    protected void Page_Load(object sender, EventArgs e)
    {
        #region 限定浏览器取页面缓存
        Response.Cache.SetCacheability(HttpCacheability.NoCache);
        #endregion
        string checkmap = Request.QueryString["checkmap"];
   string pageid = Request.QueryString["pageid"];
   string where = "1=1";
   string id = Request.QueryString["id"];
   string mark = Request.QueryString["mark"];
   string itemcounts = Request.QueryString["itemcounts"];
   if (!string.IsNullOrEmpty(itemcounts))
   {
       // The count comes back one higher, so itemcounts=4 becomes 5. An absent value gives 1, and
       // non-numeric text makes Convert.ToInt32 throw.
       itemcounts = (Convert.ToInt32(itemcounts) + 1).ToString();
   }
   else
       itemcounts = "1";

   mark = string.IsNullOrEmpty(mark) ? "1" : mark;

   pageid = string.IsNullOrEmpty(pageid) ? "index" : pageid;

   id = string.IsNullOrEmpty(id) ? string.Empty : id;

   // GetFileName keeps only the last path segment, so pageid=a/b loads b.html.
   Response.Write(make_html.Get_html(
                       Server.MapPath(Main.Read_setting(0)) + System.IO.Path.GetFileName(pageid) + ".html",
                       "[where]|[mark]|[itemcounts]|[checkmap]|[id]|[RandomNum]",
                       where +
                       "|" + HttpUtility.HtmlEncode(mark) +
                       "|" + itemcounts +
                       "|" + HttpUtility.HtmlEncode(checkmap) +
                       "|" + HttpUtility.HtmlEncode(id) +
                       "|" + Main.getRandomNum(6, 1, 20)
                       ));
    }
}
