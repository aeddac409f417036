/*
 * Chooses a material template from the operation query value and fills it with the admin id, a
 * /mp/ link on the request host, and the HTML-encoded type and m_id query values.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class cms_manager_weixin_g_material_operate : System.Web.UI.Page
{
    Main make_htm = new Main();
    protected void Page_Load(object sender, EventArgs e)
    {
        string operation = Request.QueryString["operation"];
        string type = Request.QueryString["type"];
        string filename = string.Empty;
        string uid = Request.Cookies["admin"].Value;
        string url = "http://" + Request.Url.Host + "/mp/?u=" + uid;
        string mid = Request.QueryString["m_id"];

        // Only "add", "addmore" and "update" select a template; any other or missing operation
        // leaves filename empty, so Get_html receives just the mapped folder path.
        switch (operation)
        {
            case "add":
                filename = "weixin_material_add.html";
                break;
            case "addmore":
                filename = "weixin_material_addmore.html";
                break;
            case "update":
                filename = "weixin_material_upd.html";
                break;
        }

        // Placeholders and values are both joined with "|" in the same order: [uid], [url],
        // [type], [mid].
        Response.Write(make_htm.Get_html(Server.MapPath(Main.Read_setting(1)) + filename, "[uid]|[url]|[type]|[mid]", uid + "|" + url + "|" + HttpUtility.HtmlEncode(type) + "|" + HttpUtility.HtmlEncode(mid)));
    }
}
