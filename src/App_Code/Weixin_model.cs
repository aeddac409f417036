/*
 * Matches an incoming text against the enabled keyword rules in g_weixin_reply, fills a
 * WeiXinAPI.MassMessage with the matching reply, sends it through ReplyMessage.send and returns
 * the send result; a second method reads the stored welcome text. The rule matching follows the
 * same steps as Weixin_operate.Match_reply and uses its ToIdList to build the material query, but
 * it keeps scanning after a hit and applies no tag replacement to text replies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data.OleDb;

/// <summary>
/// Weixin_model 的摘要说明
/// </summary>
public class Weixin_model
{
    public Weixin_model()
    {
    }

    /// <summary>
    /// 根据weixin发送群发信息
    /// </summary>
    /// <param name="message">所发送的信息</param>
    /// <returns>提交状态</returns>
    public static string weixin_model(string message)
    {
        // r_msg is assigned only by send, so any exception before or during sending makes the
        // method return an empty string.
        string r_msg = string.Empty;
        WeiXinAPI.ReplyMessage r = new WeiXinAPI.ReplyMessage();
        WeiXinAPI.MassMessage m = new WeiXinAPI.MassMessage();
        // The incoming message is the default content, so it is sent unchanged when no keyword
        // matches.
        m.Content = message;

        #region 匹配回复
        string sql = string.Empty;
        string keyword = string.Empty;
        string[] Keywords = { };
        string reply = string.Empty;
        string mediaid = string.Empty;
        string reply_type = string.Empty;
        OleDbDataReader dr = null;


        try
        {
            sql = "select r_keyword,r_reply,r_mediaid,r_reply_type,r_des from g_weixin_reply where r_enable='1' ";
            dr = guandongren.MakehtmlSQL.ExecuteReader(sql);
            while (dr.Read())
            {
                keyword = dr["r_keyword"].ToString().Trim();
                // Keywords are split on the ASCII comma only, and empty entries are dropped, so
                // "a,,b" yields two keywords.
                Keywords = keyword.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                reply_type = dr["r_reply_type"].ToString().Trim();
                // Scanning does not stop at a hit: every matching keyword on every enabled row
                // rewrites m, so the last match in reader order decides MsgType, while fields that
                // only earlier matches of other types set stay in place.
                foreach (var key in Keywords)
                {
                    if (message.Contains(key))
                    {
                        m.MsgType = reply_type;
                        switch (reply_type)
                        {
                            case "text":
                                reply = dr["r_reply"].ToString().Trim();
                                m.Content = reply;
                                break;
                            case "image":
                            case "voice":
                                m.MediaId = dr["r_mediaid"].ToString().Trim();
                                break;
                            case "video":
                                m.MediaId = dr["r_mediaid"].ToString().Trim();
                                // For video and music the title is the matched keyword itself.
                                m.Title = key;
                                m.Description = dr["r_des"].ToString().Trim();
                                break;
                            case "music":
                                /*绑定到实体类*/
                                m.Title = key;
                                m.Description = dr["r_des"].ToString().Trim();
                                break;
                            case "news":
                            case "newslocal":
                                m.MsgType = "news";
                                mediaid = dr["r_mediaid"].ToString().Trim();
                                // ArticleCount counts every comma-separated entry of r_mediaid,
                                // while the query below keeps only entries ToIdList accepts, so
                                // "3,x" gives a count of 2 but at most one item.
                                string[] arr = dr["r_mediaid"].ToString().Trim().Split(',');
                                m.ArticleCount = arr.Length.ToString();

                                string sql_mediaid = "select m_name,m_des,m_url,m_content_source_url   from g_weixin_material where m_id in( " + Weixin_operate.ToIdList(mediaid) + " )";
                                OleDbDataReader dr_mediaid = guandongren.MakehtmlSQL.ExecuteReader(sql_mediaid);
                                List<WeiXinAPI.MsgItem> list = new List<WeiXinAPI.MsgItem>();
                                while (dr_mediaid.Read())
                                {
                                    WeiXinAPI.MsgItem item = new WeiXinAPI.MsgItem();
                                    item.Description = dr_mediaid["m_des"].ToString();
                                    string pic = dr_mediaid["m_url"].ToString().Replace('\\', '/');
                                    item.PicUrl = "http://" + System.Web.HttpContext.Current.Request.Url.Host + pic;
                                    item.Title = dr_mediaid["m_name"].ToString();
                                    item.Url = dr_mediaid["m_content_source_url"].ToString();
                                    list.Add(item);
                                }
                                m.Items = list;
                                if (!dr_mediaid.IsClosed)
                                {
                                    dr_mediaid.Close();
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }

            }
            if (!dr.IsClosed)
            {
                dr.Close();
            }
            // Sending happens once, after all rows are read, with whatever state m was left in.
            r_msg = r.send(m);
        }
        catch (Exception)
        {

            return "";
        }
        finally
        {
            if (dr != null && !dr.IsClosed)
            {
                dr.Close();
            }
        }


        return r_msg;
        #endregion

    }

    /// <summary>
    /// 获取欢迎语
    /// </summary>
    /// <returns></returns>
    public static string get_welcome()
    {
        string sql = "select f_text from g_weixin_welcome";
        object temp = guandongren.MakehtmlSQL.Query_object(sql);
        // Both a null result and an empty string give string.Empty.
        if (temp != null && !string.IsNullOrEmpty(temp.ToString()))
        {
            return temp.ToString();
        }
        return string.Empty;
    }


}
