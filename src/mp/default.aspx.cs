/*
 * Handles each message the messaging platform posts to this page and writes any reply into the
 * response. Page_Load picks a token from the settings row named by the "u" parameter and then
 * calls EchoPass. It reads and logs the raw body through Get_request, parses it into a Message and
 * applies reply rules. It then handles location messages and subscribe and click events.
 * Exceptions are appended to error.ini and not rethrown.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Security.Cryptography;
using System.Text;
using WeiXinAPI;

public partial class weixin_Default : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // A missing or empty "u" falls back to "admin".
            string uid = Request.Params["u"];
            if (string.IsNullOrEmpty(uid))
            {
                uid = "admin";
            }
            // Doubling quotes keeps uid inside the SQL literal, and only rows with w_check=0 are
            // read. With no row, WeiXinCommon.Token keeps its earlier value.
            object _token = guandongren.MakehtmlSQL.Query_object("select w_token from g_weixin_setting where w_check=0 and w_uid = '" + uid.Replace("'", "''") + "'");
            if (_token != null)
            {
                WeiXinCommon.Token = _token.ToString();
            }

            // EchoPass runs only after the token has been chosen.
            WeiXinCommon.EchoPass();

            //把XML解析成RequestMessage对象
            Message requestMessage = WeiXinCommon.GetRequestMessage(Get_request());
            if (requestMessage != null)
            {
                ReplyMessage replyMessage = new ReplyMessage();

                //服务端--首次获取到数据调用
                Message rec_message = Weixin_operate.Get_receive(requestMessage);

                //匹配回复规则
                bool matched = Weixin_operate.Match_reply(rec_message);
                if (matched==true)
                {
                    // Later branches can also write, so a matched subscribe event gets both this
                    // reply and the subscribe reply.
                    string result = replyMessage.send(requestMessage);
                    Response.Write(result);
                }

                if (!(requestMessage.MsgType.ToLower() == "text"))
                {
                    if (requestMessage.MsgType.ToLower() == MessageType.Location)
                    {
                        Weixin_operate.GetLocation(requestMessage);
                    }
                }

                if (requestMessage.MsgType == MessageType.Event)
                {
                    // Location and scan events get no reply here, and unsubscribe is matched but
                    // does nothing.
                    if (requestMessage.Event.ToLower() != "location" && requestMessage.Event.ToLower() != "scan")
                    {
                        if (requestMessage.Event.ToLower() == "subscribe")
                        {
                            string subscribe = Weixin_operate.ReplySubscribe(requestMessage);
                            Response.Write(subscribe);
                        }
                        else if (requestMessage.Event.ToLower() == "unsubscribe")
                        {

                        }

                        else if (requestMessage.Event.ToLower() == "click")
                        {
                            string message_result = Weixin_operate.ReplyMenuClick(requestMessage);
                            Response.Write(message_result);
                        }
                    }


                }

            }

        }
        catch (Exception ex)
        {
            Ini ini = new Ini();
            ini.FilePath = Request.PhysicalApplicationPath + @"error.ini";
            // Each failure is stored as a timestamp and message under key "[m]" of section
            // Web_setting.
            ini.WriteValue("Web_setting", "[m]", DateTime.Now + @"|" + ex.Message + "\t\n");
        }



    }


    #region 获取微信发送请求
    public string Get_request()
    {
        System.IO.Stream s = System.Web.HttpContext.Current.Request.InputStream;
        // The buffer is sized to the whole body, which is decoded as UTF-8.
        byte[] b = new byte[s.Length];
        s.Read(b, 0, (int)s.Length);
        string  _mess= System.Text.Encoding.UTF8.GetString(b);
        string _mess_sql = _mess.Replace("'", "''");

        // The body is logged only if the same text is not already stored, so repeated deliveries
        // are recorded once. The unescaped text is returned for parsing.
        object  _mess_exists= guandongren.MakehtmlSQL.Query_object("select l_id from g_weixin_log where l_text ='"+_mess_sql+"'");
        if (_mess_exists==null)
        {
            guandongren.MakehtmlSQL.ExecuteSql("insert into g_weixin_log (l_text,l_time)values('"+_mess_sql+"','"+DateTime.Now+"')");

        }
        return _mess;
    }
    #endregion

}
