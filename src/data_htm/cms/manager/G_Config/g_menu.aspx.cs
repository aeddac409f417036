/*
 * Writes to the response whatever make_htm.Get_page builds from g_menu.html, using a page number
 * taken from the page query value.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
public partial class cms_manager_G_Config_g_menu : System.Web.UI.Page
{
    Main make_htm = new Main();
     protected void Page_Load(object sender, EventArgs e)
      {
          string Page_index = Request.QueryString["page"];
          // Any value that isNumber rejects falls back to the first page.
          if (Main.isNumber(Page_index) == false) Page_index = "1";

          int page=1;
          if (Page_index != "" && Page_index != null) { page = Convert.ToInt32(Page_index); }

          // The link prefix ends in page=, the same query key read above, so it points back to
          // this handler.
          Response.Write(make_htm.Get_page(Server.MapPath(Main.Read_setting(1)) + "g_menu.html", "", page, "g_menu.aspx?page="));


      }
    
}
