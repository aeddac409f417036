/*
 * Dispatches on the t query value to render one of several admin screens: paged lists through
 * Get_page, forms through Get_html, edit forms filled with an HTML-encoded id, a user location map
 * built from stored location events, and a per-user message history. The page number is parsed
 * once and shared by every paged case. Each paged case passes a link base that repeats its own t
 * value. A missing or unrecognised t matches no case, so nothing is written.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public partial class cms_manager_weixin_g_product : System.Web.UI.Page
{
    Main make_htm = new Main();
    protected void Page_Load(object sender, EventArgs e)
    {
        string page = Request.QueryString["page"];
        string t = Request.QueryString["t"];
        string id = Request.QueryString["id"];
        string filename = string.Empty;
        // Any page value Main.isNumber rejects becomes "1"; an accepted value such as "2" gives
        // pageid 2 for whichever paged case runs.
        if (!Main.isNumber(page))
        {
            page = "1";
        }

        int pageid = 1;
        if (page != "" && page != null)
        {
            pageid = Convert.ToInt32(page);
        }

        switch (t)
        {
            case "mobileweb":
                filename = "weixin_mobileweb.html";
                // Page links are built as g_product.aspx?t=mobileweb&page= plus the number, so
                // paging stays in this case.
                Response.Write(make_htm.Get_page(Server.MapPath(Main.Read_setting(1)) + filename, "", pageid, "g_product.aspx?t=mobileweb&page="));
                break;
            case "mobileweb_add":
                filename = "weixin_mobileweb_add.html";
                Response.Write(make_htm.Get_html(Server.MapPath(Main.Read_setting(1)) + filename, "", ""));
                break;
            case "mobileweb_upd":
                filename = "weixin_mobileweb_upd.html";
                // The query id is HTML-encoded before it replaces [pid] in the edit form.
                Response.Write(make_htm.Get_html(Server.MapPath(Main.Read_setting(1)) + filename, "[pid]", HttpUtility.HtmlEncode(id)));
                break;
            case "reply":
                filename = "weixin_reply.html";
                Response.Write(make_htm.Get_page(Server.MapPath(Main.Read_setting(1)) + filename, "", pageid, "g_product.aspx?t=reply&page="));
                break;
            case "reply_addtext":
                filename = "weixin_reply_addtext.html";
                Response.Write(make_htm.Get_html(Server.MapPath(Main.Read_setting(1)) + filename, "", ""));
                break;
            case "reply_addmedia":
                filename = "weixin_reply_addmedia.html";
                // Although an add screen, this one goes through Get_page, so it receives pageid
                // and its own paging link base.
                Response.Write(make_htm.Get_page(Server.MapPath(Main.Read_setting(1)) + filename, "", pageid, "g_product.aspx?t=reply_addmedia&page="));
                break;
            case "reply_addnewslocal":
                filename = "weixin_reply_addnewslocal.html";
                Response.Write(make_htm.Get_page(Server.MapPath(Main.Read_setting(1)) + filename, "", pageid, "g_product.aspx?t=reply_addnewslocal&page="));
                break;
            case "reply_upd":
                filename = "weixin_reply_upd.html";
                Response.Write(make_htm.Get_html(Server.MapPath(Main.Read_setting(1)) + filename, "[rid]", HttpUtility.HtmlEncode(id)));
                break;
            // The three send-message cases pass their template names directly and leave filename
            // unset.
            case "sendmessage_t":
                Response.Write(make_htm.Get_page(Server.MapPath(Main.Read_setting(1)) + "weixin_sendtext.html", "", pageid, "g_product.aspx?t=sendmessage_t&page="));
                break;
            case "sendmessage_m":
                Response.Write(make_htm.Get_page(Server.MapPath(Main.Read_setting(1)) + "weixin_sendmedia.html", "", pageid, "g_product.aspx?t=sendmessage_m&page="));
                break;
            case "sendmessage_r":
                Response.Write(make_htm.Get_page(Server.MapPath(Main.Read_setting(1)) + "weixin_sendmsg.html", "", pageid, "g_product.aspx?t=sendmessage_r&page="));
                break;
            case "analysis":
                filename = "weixin_analysis.html";
                Response.Write(make_htm.Get_html(Server.MapPath(Main.Read_setting(1)) + filename, "", ""));
                break;
            case "map":
                // Request.Params combines query string, form, cookies and server variables, so
                // u_openid may come from any of them.
                string openid = Request.Params["u_openid"];
                string infotime = Request.Params["infotime"];
                // With an empty or missing openid this case writes nothing at all.
                if (!string.IsNullOrEmpty(openid))
                {
                    // Single quotes in the openid are doubled so it stays inside the quoted SQL
                    // literal; the first returned row supplies the coordinates below.
                    System.Data.DataTable data = guandongren.MakehtmlSQL.Query("select * from g_receive_eventlocation where e_FromUserName='" + openid.Replace("'", "''") + "'").Tables[0];
                    if (data.Rows.Count > 0)
                    {
                        //获取用户头像
                        object headimage = guandongren.MakehtmlSQL.Query_object("select u_headimgurl from g_weixin_user where u_openid='" + openid.Replace("'", "''") + "'");
                        //获取百度ak
                        object ak = guandongren.MakehtmlSQL.Query_object("select w_baiduserver_ak from g_weixin_setting");
                        // The map is rendered only when the avatar lookup returns a value;
                        // otherwise an alert is written.
                        if (headimage != null)
                        {                            
                            // Stored latitude, longitude and the ak setting go to Get_baiduApi;
                            // the returned x and y fill [latitude] and [longitude] in that order.
                            WeiXinAPI.UserMessageObject mObject = WeiXinAPI.WeiXinCommon.Get_baiduApi(data.Rows[0]["e_Latitude"].ToString(), data.Rows[0]["e_longitude"].ToString(), ak.ToString());
                            Response.Write(make_htm.Get_html(Server.MapPath(Main.Read_setting(1)) + "weixin_map.html", "[headimage]|[latitude]|[longitude]", headimage + "|" + mObject.x + "|" + mObject.y));
                        }
                        else
                        {
                            Response.Write(Main.alert_text(4, "对不起，该用户不存在", ""));
                        }
                    }
                    else
                    {
                        // Reached when no location event is stored for this openid.
                        Response.Write(Main.alert_text(4, "对不起，没有找到该用户的定位信息", ""));
                    }
                }
                break;
            case "usermsg":
                // Here id is the user's openid, and type selects which received-message table is
                // listed.
                string usermsg_id = Request.QueryString["id"];
                string usermsg_t = Request.QueryString["type"];
                string usermsg_table = string.Empty;
                string usermsg_des = string.Empty;
                string usermsg_where = string.Empty;
                switch (usermsg_t)
                {
                    // An empty type and "text" share the text table; a missing type is null,
                    // matches no case, and leaves table, order and filter empty.
                    case "":
                    case "text":
                        usermsg_table = "g_weixin_receive_text";
                        usermsg_des = "t_id desc";
                        // Example: id abc'd gives t_FromUserName='abc''d', with the quote doubled
                        // for the SQL literal.
                        usermsg_where = "t_FromUserName='" + (usermsg_id ?? "").Replace("'", "''") + "'";
                        break;
                    case "event":
                        usermsg_table = "g_weixin_receive_event";
                        usermsg_des = "e_id desc";
                        usermsg_where = "e_FromUserName='" + (usermsg_id ?? "").Replace("'", "''") + "'";
                        break;
                }

                // openid and type are HTML-encoded for display while table, order and filter go in
                // as built; the paging link URL-encodes both, e.g. id o1 and type event give
                // g_product.aspx?t=usermsg&id=o1&type=event&page=.
                Response.Write(make_htm.Get_page(Server.MapPath(Main.Read_setting(1)) + "weixin_usermsg.html", "[openid]|[type]|[table]|[des]|[where]",
                    HttpUtility.HtmlEncode(usermsg_id) + "|" + HttpUtility.HtmlEncode(usermsg_t) + "|" + usermsg_table + "|" + usermsg_des + "|" + usermsg_where, "",
                    pageid, "g_product.aspx?t=usermsg&id=" + HttpUtility.UrlEncode(usermsg_id) + "&type=" + HttpUtility.UrlEncode(usermsg_t) + "&page="));
                break;
            case "weixin_menu":
                filename = "weixin_menu.html";
                Response.Write(make_htm.Get_html(Server.MapPath(Main.Read_setting(1)) + filename, "", ""));
                break;
            case "weixin_menu_add":
                filename = "weixin_menu_add.html";
                Response.Write(make_htm.Get_html(Server.MapPath(Main.Read_setting(1)) + filename, "", ""));
                break;
            case "weixin_menu_upd":
                filename = "weixin_menu_upd.html";
                // The HTML-encoded id fills [mid] in the menu edit form.
                Response.Write(make_htm.Get_html(Server.MapPath(Main.Read_setting(1)) + filename, "[mid]", HttpUtility.HtmlEncode(id)));
                break;
        }
    }
}
