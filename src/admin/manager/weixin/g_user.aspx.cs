/*
 * Dispatches on the t query value to render user and user-group screens, parsing the page number
 * once for the paged cases. Unlike the other pages, the /mp/ link here is built from the id query
 * value, not from the admin cookie. A missing or unrecognised t writes nothing.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.Sql;
using guandongren;

public partial class cms_manager_weixin_g_user : System.Web.UI.Page
{
    Main make_htm = new Main();
    protected void Page_Load(object sender, EventArgs e)
    {
        string t = Request.QueryString["t"];
        string filename = string.Empty;
        string page = Request.QueryString["page"];
        string id = Request.QueryString["id"];        
        // With no id the concatenation treats null as empty, so the link ends in "u=".
        string url = "http://" + Request.Url.Host + "/mp/?u=" + id;

        int pageid = 1;
        // Rejected page values fall back to "1"; an accepted one such as "4" gives pageid 4.
        if (!Main.isNumber(page))
        {
            page = "1";
        }
        if (page != "" && page != null)
        {
            pageid = Convert.ToInt32(page);
        }

        switch (t)
        {
            case "weixin_user":
                filename = "weixin_user.html";
                Response.Write(make_htm.Get_page(Server.MapPath(Main.Read_setting(1)) + filename, "", pageid, "g_user.aspx?t=weixin_user&page="));
                break;
            case "weixin_usergroup":
                filename = "weixin_usergroup.html";
                Response.Write(make_htm.Get_page(Server.MapPath(Main.Read_setting(1)) + filename, "", pageid, "g_user.aspx?t=weixin_usergroup&page="));
                break;
            case "weixin_usergroup_add":
                filename = "weixin_usergroup_add.html";
                // The add form goes through Get_page with page 1 and an empty link base, so it
                // ignores the page query value.
                Response.Write(make_htm.Get_page(Server.MapPath(Main.Read_setting(1)) + filename, "", 1, ""));
                break;
            // The weixin_update case renders the user-group edit template, with id and url
            // HTML-encoded for [uid] and [url].
            case "weixin_update":
                filename = "weixin_usergroup_upd.html";
                Response.Write(make_htm.Get_html(Server.MapPath(Main.Read_setting(1)) + filename, "[uid]|[url]", HttpUtility.HtmlEncode(id) + "|" + HttpUtility.HtmlEncode(url)));
                break;
            case "weixin_usertogroup"://用户标签
                filename = "weixin_usertogroup.html";
                // This Get_page overload takes a placeholder and value first, here [uid] with the
                // encoded id, then the empty string, page number and link base.
                Response.Write(make_htm.Get_page(Server.MapPath(Main.Read_setting(1)) + filename, "[uid]", HttpUtility.HtmlEncode(id), "", pageid, "g_user.aspx?t=weixin_usertogroup&page="));
                break;
            case "weixin_usertogroup_del"://标签用户
                filename = "weixin_usertogroup_del.html";
                Response.Write(make_htm.Get_page(Server.MapPath(Main.Read_setting(1)) + filename, "[uid]", HttpUtility.HtmlEncode(id), "", pageid, "g_user.aspx?t=weixin_usertogroup_del&page="));
                break;
        }        
    }
}
