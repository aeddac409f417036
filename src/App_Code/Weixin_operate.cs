/*
 * Handles incoming WeChat messages and events: it stores them in receive tables, keeps a cached
 * access token in g_weixin_setting current, matches keyword replies and menu clicks to stored
 * replies, records user locations, and sends subscribe and menu replies through ReplyMessage.send.
 * Reply text passes through replace, which first swaps <@name> tags for configuration values
 * loaded by getReplaceDic and then hands off to replaceQuery to swap <#table@column@where> tags
 * for query results. ToIdList filters comma-separated material ids before they go into an IN list,
 * and Weixin_model uses it too. All database work goes through MakehtmlSQL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Data.OleDb;
using WeiXinAPI;
using System.Text.RegularExpressions;
using guandongren;
/// <summary>
/// Weixin 的摘要说明
/// </summary>
public class Weixin_operate
{
    public Weixin_operate()
    {
    }

    public static Message Get_receive(Message list)
    {
        // A null message is returned as null without touching the database; the text and event
        // branches run independently, so a message with both MsgId and Event is stored in both
        // tables.
        if (list != null)
        {
            if (!string.IsNullOrEmpty(list.MsgId))
            {
                OleDbParameter[] para_query = new OleDbParameter[] {
                    new OleDbParameter("@t_MsgId", list.MsgId)
                };
                // The lookup by MsgId keeps repeated deliveries of the same message from being
                // stored twice; only a null result leads to an insert.
                object obj = MakehtmlSQL.Query_object("select t_id from g_weixin_receive_text where t_MsgId=@t_MsgId", para_query);
                if (obj == null)
                {
                    string sql = "insert into g_weixin_receive_text(";
                    sql += "t_FromUserName,t_ToUserName,t_CreateTime,t_Content,t_MsgId,t_Scale,t_Label,t_MediaId,t_PicUrl,t_MsgType,t_Format,t_Location_X,t_Location_Y,t_Title,t_Description,t_Url,t_Recognition";
                    sql += ") values(";
                    sql += "@t_FromUserName,@t_ToUserName,@t_CreateTime,@t_Content,@t_MsgId,@t_Scale,@t_Label,@t_MediaId,@t_PicUrl,@t_MsgType,@t_Format,@t_Location_X,@t_Location_Y,@t_Title,@t_Description,@t_Url,@t_Recognition";
                    sql += ")";
                    // Null fields are set to empty strings on the passed Message itself, so the
                    // caller gets the changed object back and no parameter carries a null value.
                    if (list.FromUserName == null)
                    {
                        list.FromUserName = "";
                    }
                    if (list.ToUserName == null)
                    {
                        list.ToUserName = "";
                    }
                    if (list.Content == null)
                    {
                        list.Content = "";
                    }
                    if (list.MsgId == null)
                    {
                        list.MsgId = "";
                    }
                    if (list.Scale == null)
                    {
                        list.Scale = "";
                    }
                    if (list.Label == null)
                    {
                        list.Label = "";
                    }
                    if (list.MediaId == null)
                    {
                        list.MediaId = "";
                    }
                    if (list.PicUrl == null)
                    {
                        list.PicUrl = "";
                    }
                    if (list.MsgType == null)
                    {
                        list.MsgType = "";
                    }
                    if (list.Format == null)
                    {
                        list.Format = "";
                    }
                    if (list.Location_X == null)
                    {
                        list.Location_X = "";
                    }
                    if (list.Location_Y == null)
                    {
                        list.Location_Y = "";
                    }
                    if (list.Title == null)
                    {
                        list.Title = "";
                    }
                    if (list.Description == null)
                    {
                        list.Description = "";
                    }
                    if (list.Url == null)
                    {
                        list.Url = "";
                    }
                    if (list.Recognition == null)
                    {
                        list.Recognition = "";
                    }
                    // OleDb binds parameters by position rather than by name, so this array must
                    // list the values in exactly the column order of the insert above.
                    OleDbParameter[] para = new OleDbParameter[] {
                    new OleDbParameter("@t_FromUserName", list.FromUserName),
                    new OleDbParameter("@t_ToUserName", list.ToUserName),
                    new OleDbParameter("@t_CreateTime", list.CreateTime),
                    new OleDbParameter("@t_Content", list.Content),
                    new OleDbParameter("@t_MsgId", list.MsgId),
                    new OleDbParameter("@t_Scale", list.Scale),
                    new OleDbParameter("@t_Label", list.Label),
                    new OleDbParameter("@t_MediaId", list.MediaId),
                    new OleDbParameter("@t_PicUrl", list.PicUrl),
                    new OleDbParameter("@t_MsgType", list.MsgType),
                    new OleDbParameter("@t_Format", list.Format),
                    new OleDbParameter("@t_Location_X", list.Location_X),
                    new OleDbParameter("@t_Location_Y", list.Location_Y),
                    new OleDbParameter("@t_Title", list.Title),
                    new OleDbParameter("@t_Description", list.Description),
                    new OleDbParameter("@t_Url", list.Url),
                    new OleDbParameter("@t_Recognition",list.Recognition)
                };
                    MakehtmlSQL.Add(sql, para);
                }
            }
            //有事件时的操作
            if (!string.IsNullOrEmpty(list.Event))
            {
                // Events are inserted on every call, with no duplicate check like the one for text
                // messages.
                string sql = "insert into g_weixin_receive_event(";
                sql += "e_FromUserName,e_ToUserName,e_MsgType,e_CreateTime,e_Event,e_EventKey,e_Ticket,e_Latitude,e_Longitude,e_Precision";
                sql += ") values(";
                sql += "@e_FromUserName,@e_ToUserName,@e_MsgType,@e_CreateTime,@e_Event,@e_EventKey,@e_Ticket,@e_Latitude,@e_Longitude,@e_Precision";
                sql += ")";
                if (list.FromUserName == null)
                {
                    list.FromUserName = "";
                }
                if (list.ToUserName == null)
                {
                    list.ToUserName = "";
                }
                if (list.MsgType == null)
                {
                    list.MsgType = "";
                }
                if (list.Event == null)
                {
                    list.Event = "";
                }
                if (list.EventKey == null)
                {
                    list.EventKey = "";
                }
                if (list.Ticket == null)
                {
                    list.Ticket = "";
                }
                if (list.Latitude == null)
                {
                    list.Latitude = "";
                }
                if (list.Longitude == null)
                {
                    list.Longitude = "";
                }
                if (list.Precision == null)
                {
                    list.Precision = "";
                }
                // As with the text insert, the order here must match the placeholder order of the
                // event insert.
                OleDbParameter[] para = new OleDbParameter[] {
                    new OleDbParameter("@e_FromUserName", list.FromUserName),
                    new OleDbParameter("@e_ToUserName", list.ToUserName),
                    new OleDbParameter("@e_MsgType",list.MsgType),
                    new OleDbParameter("@e_CreateTime", list.CreateTime),
                    new OleDbParameter("@e_Event", list.Event),
                    new OleDbParameter("@e_EventKey", list.EventKey),
                    new OleDbParameter("@e_Ticket", list.Ticket),
                    new OleDbParameter("@e_Latitude",list.Latitude),
                    new OleDbParameter("@e_Longitude",list.Longitude),
                    new OleDbParameter("@e_Precision",list.Precision)
                };
                MakehtmlSQL.Add(sql, para);
            }
        }
        // The same instance is returned, including any empty-string defaults set above.
        return list;
    }

    /// <summary>
    /// 获取accesstoken
    /// 可用返回 可用的toke
    /// 不可用 返回 空
    /// </summary>
    /// <returns></returns>
    public static string Get_AccessToken()
    {

        string appid = string.Empty;
        string appsecret = string.Empty;
        string updatetime = string.Empty;
        string access_token = string.Empty;

        //查询数据库存储的accesstoken信息
        string sql_query = "select w_appid,w_appsecret,w_updatetime,w_accesstoken from g_weixin_setting";
        string access_token_can_use = string.Empty;//是否可用
        try
        {
            // Only the first row of g_weixin_setting is read; when there is no row the result is
            // empty.
            DataSet ds = MakehtmlSQL.Query(sql_query);
            if (ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
            {
                appid = ds.Tables[0].Rows[0]["w_appid"].ToString();
                appsecret = ds.Tables[0].Rows[0]["w_appsecret"].ToString();
                updatetime = ds.Tables[0].Rows[0]["w_updatetime"].ToString();
                access_token = ds.Tables[0].Rows[0]["w_accesstoken"].ToString();

                //检查是否有值,计算AccessToken是否可用 
                if (access_token.Contains("错误") || (!Main.CheckNull(updatetime) || !Main.CheckNull(access_token)))
                {
                    // A new token is requested when the stored token contains the error marker
                    // text or when either Main.CheckNull check fails.
                    access_token = getToken(appid, appsecret);
                }
                else
                {
                    // Convert.ToDateTime parses the yyyy/MM/dd HH:mm:ss text that getToken stores;
                    // a token updated at 10:00:00 is reused until 11:55:00 (6900 seconds later)
                    // and refreshed on the first call after that.
                    DateTime UpdateTime = Convert.ToDateTime(updatetime);
                    int result = UpdateTime.AddSeconds(6900).CompareTo(DateTime.Now);
                    if (result < 0)
                    {
                        access_token = getToken(appid, appsecret);
                    }
                }

                // This can be empty when getToken could not obtain a token.
                return access_token;

            }
            else
            {
                return string.Empty;
            }
        }
        catch (Exception)
        {
            // Any failure, such as a w_updatetime that cannot be parsed, yields an empty token.
            return string.Empty;
        }

    }

    /// <summary>
    /// 向微信请求AccessToten
    /// </summary>
    /// <param name="appid"></param>
    /// <param name="appsecret"></param>
    /// <returns></returns>
    private static string getToken(string appid,string appsecret)
    {
        // An empty token from WeiXinCommon is returned as is and leaves the stored values
        // unchanged.
        string wx_AccessToken = WeiXinCommon.Get_AccessToken(appid, appsecret);
        if (!string.IsNullOrEmpty(wx_AccessToken))
        {
            // The update has no WHERE clause, so every row of g_weixin_setting receives the new
            // token and time.
            string sql_update = "update g_weixin_setting set w_updatetime=@w_updatetime,w_accesstoken=@w_accesstoken ";
            // The time format matches what Get_AccessToken parses back to test the token's age.
            OleDbParameter[] para_update = new OleDbParameter[]{
                new OleDbParameter("@w_updatetime",DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss")),
                new OleDbParameter("@w_accesstoken",wx_AccessToken)
            };
            int result = MakehtmlSQL.ExecuteSql(sql_update, para_update);
            if (result > 0)
            {
                // Logging reads the admin cookie of the current request, so this needs
                // HttpContext.Current with that cookie present.
                Main.Create_log("更新AccessToken成功", "", HttpContext.Current.Request.Cookies["admin"].Value);
            }
            else
            {
                Main.Create_log("更新AccessToken失败", "", HttpContext.Current.Request.Cookies["admin"].Value);
            }
        }
        return wx_AccessToken;
    }

    /// <summary>
    /// 匹配回复自动加载相应的信息到实体类中
    /// </summary>
    /// <param name="mm"></param>
    public static bool Match_reply(Message mm)
    {
        // Returns true once a keyword of an enabled row occurs in mm.Content, after loading that
        // row's reply into mm; with no match mm is left as it was and false is returned.
        bool matchreply = false;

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
            dr = MakehtmlSQL.ExecuteReader(sql);
            while (dr.Read())
            {
                keyword = dr["r_keyword"].ToString().Trim();
                // Full-width commas are turned into ASCII commas before splitting, so "a，b" and
                // "a,b" both give the keywords a and b.
                Keywords = keyword.Replace("，", ",").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                reply_type = dr["r_reply_type"].ToString().Trim();
                foreach (var key in Keywords)
                {
                    // A null mm.Content throws here, and the catch turns that into false.
                    if (mm.Content.Contains(key))
                    {
                        matchreply = true;

                        // MsgType takes the raw reply type; for a type not listed below only
                        // MsgType changes, yet the match still counts.
                        mm.MsgType = reply_type;
                        switch (reply_type)
                        {
                            case "text":
                                reply = dr["r_reply"].ToString().Trim();
                                // Only text replies go through replace, so tags in other reply
                                // types stay as written.
                                reply = replace(reply);
                                mm.Content = reply;
                                break;
                            case "image":
                            case "voice":
                                mm.MediaId = dr["r_mediaid"].ToString().Trim();
                                break;
                            case "video":
                                mm.MediaId = dr["r_mediaid"].ToString().Trim();
                                mm.Title = key;
                                mm.Description = dr["r_des"].ToString().Trim();
                                break;
                            case "music":
                                /*绑定到实体类*/
                                mm.Title = key;
                                mm.Description = dr["r_des"].ToString().Trim();
                                break;
                            case "news":
                            case "newslocal":
                                mm.MsgType = "news";
                                mediaid = dr["r_mediaid"].ToString().Trim();
                                string[] arr = dr["r_mediaid"].ToString().Trim().Split(',');
                                // ArticleCount counts every comma-separated entry, while ToIdList
                                // below keeps only integer ids, so the count can exceed the number
                                // of items loaded.
                                mm.ArticleCount = arr.Length.ToString();

                                string sql_mediaid = "select m_name,m_des,m_url,m_content_source_url   from g_weixin_material where m_id in( " + ToIdList(mediaid) + " )";
                                OleDbDataReader dr_mediaid = MakehtmlSQL.ExecuteReader(sql_mediaid);
                                List<MsgItem> list = new List<MsgItem>();
                                while (dr_mediaid.Read())
                                {
                                    MsgItem item = new MsgItem();
                                    item.Description = dr_mediaid["m_des"].ToString();
                                    string pic = dr_mediaid["m_url"].ToString().Replace('\\', '/');
                                    // Backslashes in the stored path become slashes, and the path
                                    // is appended to the host of the current request, which needs
                                    // HttpContext.Current.
                                    item.PicUrl = "http://" + HttpContext.Current.Request.Url.Host + pic;
                                    item.Title = dr_mediaid["m_name"].ToString();
                                    item.Url = dr_mediaid["m_content_source_url"].ToString();
                                    list.Add(item);
                                }
                                mm.Items = list;
                                if (!dr_mediaid.IsClosed)
                                {
                                    dr_mediaid.Close();
                                }
                                break;
                            default:
                                break;
                        }
                        // matchreply is always true here, so the first matching keyword ends the
                        // search; the finally block closes dr on this early return.
                        if (matchreply) { return matchreply; }
                    }
                }

            }
            if (!dr.IsClosed)
            {
                dr.Close();
            }
            return matchreply;
        }
        catch (Exception)
        {
            // The flag is true only when the exception came after a match was found, for example
            // in the news material query; otherwise it is false.
            return matchreply;
        }
        finally
        {
            if (dr != null && !dr.IsClosed)
            {
                dr.Close();
            }
        }

    }

    /// <summary>
    /// 只保留逗号分隔列表中的整数编号
    /// </summary>
    /// <param name="ids">逗号分隔的编号</param>
    /// <returns>整数编号列表</returns>
    internal static string ToIdList(string ids)
    {
        // Keeps only entries that parse as int after trimming, written back in plain form: " 3,
        // x,07 ,," becomes "3,7"; when no entry parses the result is an empty string.
        List<string> safe = new List<string>();
        foreach (string id in ids.Split(','))
        {
            int value;
            if (int.TryParse(id.Trim(), out value))
            {
                safe.Add(value.ToString());
            }
        }
        return string.Join(",", safe.ToArray());
    }

    /// <summary>
    /// 回复用户订阅提示语
    /// </summary>
    /// <param name="m"></param>
    /// <returns></returns>
    public static string ReplySubscribe(Message m)
    {
        string sql = "select top 1 f_text from g_weixin_welcome";
        // Convert.ToString turns a null scalar into an empty string, so a missing welcome row
        // sends an empty text.
        string sbt = Convert.ToString(MakehtmlSQL.Query_object(sql));
        m.Content = sbt;
        m.MsgType = "text";

        ReplyMessage r_msg = new ReplyMessage();
        // Returns whatever send returns for the text message m now holds.
        return r_msg.send(m);
    }

    /// <summary>
    /// 回复自定义菜单
    /// </summary>
    /// <param name="m"></param>
    /// <returns></returns>
    public static string ReplyMenuClick(Message m)
    {
        string key = m.EventKey;
        // Default text used when EventKey is null or empty, or when no reply row has that r_key.
        string reply = "此功能正在维护中.";
        if (m.EventKey != null && m.EventKey != string.Empty)
        {
            string sql = "select top 1 r_reply from g_weixin_reply where r_key=@r_key";
            OleDbParameter[] para = new OleDbParameter[]{
                new OleDbParameter("@r_key",key)
            };
            object temp = MakehtmlSQL.Query_object(sql, para);
            if (temp != null)
            {
                reply = temp.ToString();
            }
            // replace runs only when a key was given, on either the found reply or the default
            // text.
            reply = replace(reply);
        }
        m.Content = reply;
        m.MsgType = "text";

        ReplyMessage r_msg = new ReplyMessage();
        return r_msg.send(m);

    }

    /// <summary>
    /// 获取地理位置
    /// </summary>
    /// <param name="m"></param>
    public static void GetLocation(Message m)
    {
        string fromuser = string.Empty;
        string x = string.Empty;
        string y = string.Empty;

        string sql = "update g_weixin_user set u_Location_X=@Location_X,u_Location_Y=@Location_Y,u_updatetime=@u_updatetime where u_openid=@fromuser";
        // Nothing is written unless the sender and both coordinates are present; the update only
        // changes an existing g_weixin_user row whose u_openid equals the sender and never adds
        // one.
        if ((m.FromUserName != null) && (m.Location_X != null) && (m.Location_Y != null))
        {
            fromuser = m.FromUserName;
            x = m.Location_X;
            y = m.Location_Y;
            // The fourth value fills the WHERE placeholder, in the positional order OleDb uses.
            OleDbParameter[] para = new OleDbParameter[]
            {
                new OleDbParameter("@Location_X",x),
                new OleDbParameter("@Location_Y",y),
                new OleDbParameter("@u_updatetime",DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss")),
                new OleDbParameter("@fromuser",fromuser)
            };
            MakehtmlSQL.ExecuteSql(sql, para);
        }
    }

    /// <summary>
    /// 替换代码中的指令
    /// </summary>
    /// <param name="message">要替换的语句</param>
    /// <returns>处理后的语句</returns>
    private static string replace(string message)
    {
        //<@x>标签
        Match match = Regex.Match(message, @"<@[\s\S]*?>", RegexOptions.IgnoreCase);
        // Tags are matched non-greedily, so each <@...> tag ends at the first '>'.
        Dictionary<string, string> dic = new Dictionary<string, string>();
        bool First = true;
        while (match.Success)
        {
            if (First == true)
            {
                // The configuration dictionary is loaded only when a first tag is found, so text
                // without tags causes no configuration queries.
                dic = getReplaceDic();
            }
            // TrimStart and TrimEnd remove every leading '<' or '@' and every trailing '>', so
            // <@sitename> gives the key sitename.
            string Tag = match.Value.TrimStart('<', '@').TrimEnd('>');
            if (dic.ContainsKey(Tag))
            {
                // string.Replace swaps every occurrence of the tag, and tags without a dictionary
                // entry stay as written; the matches still come from the text as it was before any
                // replacement.
                message = message.Replace(match.Value, dic[Tag]);
            }
            match = match.NextMatch();
            First = false;
        }
        // Query tags are handled after the <@...> tags, so a configuration value that itself
        // contains a <#...> tag gets expanded too.
        message = replaceQuery(message);
        return message;
    }
    private static string replaceQuery(string message)
    {
        Match match = Regex.Match(message, @"<#[\s\S]*?>", RegexOptions.IgnoreCase);
        Dictionary<string, string> dic = new Dictionary<string, string>();
        for (; match.Success; match = match.NextMatch())
        {
            string Tag = match.Value.TrimStart('<', '#').TrimEnd('>');
            if (Tag.Contains("@"))
            {
                // The tag must split on '@' into exactly three non-empty parts, taken as table,
                // column and condition; any other tag stays untouched.
                if (Tag.Split('@').Length == 3)
                {
                    string[] temp = Tag.Split('@');
                    string TableName = temp[0];
                    string ColumnName = temp[1];
                    string Where = temp[2];
                    if (TableName.Length > 0 && ColumnName.Length > 0 && Where.Length > 0)
                    {
                        try
                        {
                            // For example <#g_news@n_title@n_id=5> runs select n_title from g_news
                            // where n_id=5, and the tag is replaced by the value returned.
                            string sql = string.Format("select {0} from {1} where {2}", ColumnName, TableName, Where);
                            // A null result makes ToString throw, which lands in the catch just
                            // like a failed query.
                            string value = MakehtmlSQL.Query_object(sql).ToString();
                            message = message.Replace(match.Value, value);
                        }
                        catch (Exception ex)
                        {
                            // On the first error the tag text and the exception message are
                            // appended to the reply, and the remaining tags are left unprocessed.
                            message = message + "标签:" + Tag + "错误" + ex.Message;
                            return message;
                        }
                    }
                }
            }
        }
        return message;
    }
    /// <summary>
    /// 获取替换字典
    /// </summary>
    private static Dictionary<string, string> getReplaceDic()
    {
        // Builds a map from each name registered in g_model for g_config to that field's value in
        // g_config.
        Dictionary<string, string> returnvalue = new Dictionary<string, string>();
        List<string[]> ListItemName = new List<string[]>();
        string sqlString = "select m_name,m_itemName from g_model where m_table='g_config'";
        string selectFields = string.Empty;
        OleDbDataReader dataReader = MakehtmlSQL.ExecuteReader(sqlString);
        while (dataReader.Read())
        {
            ListItemName.Add(new string[] { dataReader[0].ToString(), dataReader[1].ToString(), "" });
            // Column names are collected in reader order, so entry i of ListItemName matches
            // column i of the second query.
            selectFields += dataReader[1].ToString() + ",";
        }
        dataReader.Close();
        string selectSql = "select " + selectFields.TrimEnd(',') + "  from g_config";
        OleDbDataReader dataReader2 = MakehtmlSQL.ExecuteReader(selectSql);
        while (dataReader2.Read())
        {
            for (int i = 0; i < ListItemName.Count; i++)
            {
                // Dictionary.Add throws on a repeated key, so a second g_config row, or two
                // g_model rows with the same m_name, raise an exception to the caller.
                returnvalue.Add(ListItemName[i][0], dataReader2[i].ToString());
            }
        }
        dataReader2.Close();
        return returnvalue;
    }
}
