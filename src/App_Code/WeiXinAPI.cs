/*
 * Handles WeChat official account messages. GetRequestMessage maps the posted XML onto a Message
 * by copying each child element into the property of the same name. ReplyMessage.send builds the
 * passive reply XML with sender and receiver swapped. EchoPass answers the server-address check
 * using the per-request Token. WeiXinCommon also fetches an access_token and converts GPS
 * coordinates through the Baidu API over HTTP, and appSettings can override the base addresses.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Configuration;
using System.Web.Security;
using System.Xml;

namespace WeiXinAPI
{
    /// <summary>
    /// 微信消息（接收与被动回复）
    /// </summary>
    public class Message
    {
        /// <summary>
        /// Property names must equal the incoming XML element names exactly, because
        /// GetRequestMessage looks them up by name with a case-sensitive match.
        /// </summary>
        public string ToUserName { get; set; }
        public string FromUserName { get; set; }
        /// <summary>
        /// The only int property. Non-numeric CreateTime text makes the whole parse return null.
        /// </summary>
        public int CreateTime { get; set; }
        public string MsgType { get; set; }
        public string Content { get; set; }
        public string MsgId { get; set; }
        public string PicUrl { get; set; }
        public string MediaId { get; set; }
        public string Format { get; set; }
        public string Recognition { get; set; }
        public string Location_X { get; set; }
        public string Location_Y { get; set; }
        public string Scale { get; set; }
        public string Label { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Url { get; set; }
        public string Event { get; set; }
        public string EventKey { get; set; }
        public string Ticket { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string Precision { get; set; }
        /// <summary>
        /// Kept as text and written unchanged into a news reply. send does not derive it from
        /// Items.
        /// </summary>
        public string ArticleCount { get; set; }
        /// <summary>
        /// GetRequestMessage never fills this, since it sets only string and int properties. It is
        /// set by code that builds news replies.
        /// </summary>
        public List<MsgItem> Items { get; set; }
    }

    /// <summary>
    /// 群发消息
    /// </summary>
    public class MassMessage : Message
    {
    }

    /// <summary>
    /// 图文消息的一条
    /// </summary>
    public class MsgItem
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public string PicUrl { get; set; }
        public string Url { get; set; }
    }

    public class MessageType
    {
        public const string Location = "location";
        public const string Event = "event";
    }

    /// <summary>
    /// 百度坐标
    /// </summary>
    public class UserMessageObject
    {
        /// <summary>
        /// Filled as text from the conversion response. An empty string means the value was not
        /// found.
        /// </summary>
        public string x { get; set; }
        public string y { get; set; }
    }

    /// <summary>
    /// 被动回复
    /// </summary>
    public class ReplyMessage
    {
        /// <summary>
        /// 返回回复的 XML（收发双方互换），不支持的类型返回空
        /// </summary>
        public string send(Message m)
        {
            StringBuilder sb = new StringBuilder();
            // The reply goes back to the sender, so the incoming FromUserName becomes ToUserName
            // and the reverse.
            sb.Append("<xml><ToUserName><![CDATA[" + m.FromUserName + "]]></ToUserName><FromUserName><![CDATA[" + m.ToUserName + "]]></FromUserName>");
            // Seconds since 1970 in UTC, truncated to int.
            sb.Append("<CreateTime>" + (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds + "</CreateTime><MsgType><![CDATA[" + m.MsgType + "]]></MsgType>");
            // The reply type is taken from m.MsgType, so the caller sets it before sending.
            switch (m.MsgType)
            {
                case "text":
                    sb.Append("<Content><![CDATA[" + m.Content + "]]></Content>");
                    break;
                case "image":
                    sb.Append("<Image><MediaId><![CDATA[" + m.MediaId + "]]></MediaId></Image>");
                    break;
                case "voice":
                    sb.Append("<Voice><MediaId><![CDATA[" + m.MediaId + "]]></MediaId></Voice>");
                    break;
                case "video":
                    sb.Append("<Video><MediaId><![CDATA[" + m.MediaId + "]]></MediaId><Title><![CDATA[" + m.Title + "]]></Title><Description><![CDATA[" + m.Description + "]]></Description></Video>");
                    break;
                case "music":
                    // Only title and description are written for music.
                    sb.Append("<Music><Title><![CDATA[" + m.Title + "]]></Title><Description><![CDATA[" + m.Description + "]]></Description></Music>");
                    break;
                case "news":
                    sb.Append("<ArticleCount>" + m.ArticleCount + "</ArticleCount><Articles>");
                    // A null Items list gives an empty Articles element.
                    foreach (MsgItem i in m.Items ?? new List<MsgItem>())
                        sb.Append("<item><Title><![CDATA[" + i.Title + "]]></Title><Description><![CDATA[" + i.Description + "]]></Description><PicUrl><![CDATA[" + i.PicUrl + "]]></PicUrl><Url><![CDATA[" + i.Url + "]]></Url></item>");
                    sb.Append("</Articles>");
                    break;
                default:
                    // Unsupported types return an empty string, with no partial XML.
                    return string.Empty;
            }
            return sb.Append("</xml>").ToString();
        }
    }

    public class WeiXinCommon
    {
        /// <summary>
        /// 本次请求的公众号 token（EchoPass 用它验证签名）
        /// </summary>
        public static string Token
        {
            // HttpContext.Items lasts for one request, so each request sets Token before calling
            // EchoPass. An unset token reads as null.
            get { return HttpContext.Current.Items["WeiXinToken"] as string; }
            set { HttpContext.Current.Items["WeiXinToken"] = value; }
        }

        /// <summary>
        /// 把微信发来的 XML 解析成 Message，空的或错误的返回 null
        /// </summary>
        public static Message GetRequestMessage(string xml)
        {
            // Null or empty input returns null before any parsing.
            if (string.IsNullOrEmpty(xml))
                return null;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xml);
                Message m = new Message();
                foreach (XmlNode n in doc.DocumentElement.ChildNodes)
                {
                    // GetProperty is case-sensitive, and elements with no matching property are
                    // ignored. A repeated element overwrites the earlier one, so the last one
                    // wins.
                    PropertyInfo p = typeof(Message).GetProperty(n.Name);
                    if (p != null && p.PropertyType == typeof(string))
                        p.SetValue(m, n.InnerText, null);
                    else if (p != null && p.PropertyType == typeof(int))
                        p.SetValue(m, Convert.ToInt32(n.InnerText), null);
                }
                return m;
            }
            catch (Exception)
            {
                // Malformed XML, a missing root and an unparsable CreateTime all end here as null.
                return null;
            }
        }

        /// <summary>
        /// 微信验证服务器地址：signature 为 token、timestamp、nonce 排序后的 SHA-1，正确时返回 echostr 并结束
        /// </summary>
        public static void EchoPass()
        {
            HttpRequest r = HttpContext.Current.Request;
            string echostr = r.QueryString["echostr"];
            // Without echostr or a token, the method returns without writing, and the caller goes
            // on with normal message handling.
            if (string.IsNullOrEmpty(echostr) || Token == null)
                return;
            // A missing timestamp or nonce becomes "" but still takes part in the sort and hash.
            string[] arr = { Token, r.QueryString["timestamp"] ?? "", r.QueryString["nonce"] ?? "" };
            // Ordinal order puts digits before lowercase letters. For example, token "t",
            // timestamp "9" and nonce "a" sort to "9", "a", "t" and join as "9at".
            Array.Sort(arr, StringComparer.Ordinal);
            // The SHA-1 digest comes back as uppercase hex, so the comparison below ignores case.
            string sign = FormsAuthentication.HashPasswordForStoringInConfigFile(string.Join("", arr), "SHA1");
            if (sign.Equals(r.QueryString["signature"], StringComparison.OrdinalIgnoreCase))
            {
                HttpContext.Current.Response.Write(echostr);
                //结束本次请求（不用 Response.End，它抛出的 ThreadAbortException 会被调用方当错误记下）
                HttpContext.Current.Response.Flush();
                // Suppresses any later page output, so only the flushed echostr reaches the
                // client.
                HttpContext.Current.Response.SuppressContent = true;
                // CompleteRequest skips to the end of the pipeline but does not stop the calling
                // method. Code after EchoPass still runs, and its output is suppressed.
                HttpContext.Current.ApplicationInstance.CompleteRequest();
            }
        }

        private static string Get(string setting, string defaultUrl, string path)
        {
            WebClient client = new WebClient();
            // Decodes the response body as UTF-8.
            client.Encoding = Encoding.UTF8;
            // The appSettings value is joined directly to path, so it must end with '/' like the
            // default.
            return client.DownloadString((WebConfigurationManager.AppSettings[setting] ?? defaultUrl) + path);
        }

        /// <summary>
        /// 向微信请求 access_token，失败时返回含“错误”的说明
        /// </summary>
        public static string Get_AccessToken(string appid, string secret)
        {
            try
            {
                string json = Get("WeiXinApi", "https://api.weixin.qq.com/", "cgi-bin/token?grant_type=client_credential&appid=" + HttpUtility.UrlEncode(appid) + "&secret=" + HttpUtility.UrlEncode(secret));
                // Pulls the token with a regex. When it is absent, the raw response is returned
                // after the error prefix, so callers can tell failures by that prefix.
                Match m = Regex.Match(json, "\"access_token\"\\s*:\\s*\"([^\"]+)\"");
                return m.Success ? m.Groups[1].Value : "错误：" + json;
            }
            catch (Exception ex)
            {
                // Network and HTTP errors are caught here too and returned as text, not thrown.
                return "错误：" + ex.Message;
            }
        }

        /// <summary>
        /// 百度坐标转换：GPS 坐标转为百度坐标
        /// </summary>
        public static UserMessageObject Get_baiduApi(string latitude, string longitude, string ak)
        {
            // Longitude goes first in coords. Unlike Get_AccessToken, request errors are not
            // caught here.
            string json = Get("BaiduApi", "http://api.map.baidu.com/", "geoconv/v1/?coords=" + HttpUtility.UrlEncode(longitude + "," + latitude) + "&from=1&to=5&ak=" + HttpUtility.UrlEncode(ak));
            UserMessageObject o = new UserMessageObject();
            // When a value is missing, the failed match yields an empty group value, so x or y
            // becomes "".
            o.x = Regex.Match(json, "\"x\"\\s*:\\s*([-0-9.eE]+)").Groups[1].Value;
            o.y = Regex.Match(json, "\"y\"\\s*:\\s*([-0-9.eE]+)").Groups[1].Value;
            return o;
        }
    }
}
