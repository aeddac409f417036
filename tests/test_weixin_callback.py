"""The WeChat callback /mp/?u=admin: address check, messages and replies, events."""
import hashlib
import os

import requests

from conftest import SITE, WWW, db

MP = SITE + "/mp/?u=admin"


def wx(msgtype, frm="oT5", **fields):
    body = "".join("<%s><![CDATA[%s]]></%s>" % (k, v, k) for k, v in fields.items())
    xml = ("<xml><ToUserName><![CDATA[gh_t5]]></ToUserName><FromUserName><![CDATA[%s]]></FromUserName>"
           "<CreateTime>1427542998</CreateTime><MsgType><![CDATA[%s]]></MsgType>%s</xml>") % (frm, msgtype, body)
    return xml, requests.post(MP, data=xml.encode(), headers={"Content-Type": "text/xml"}).text


def test_address_check():
    db("update g_weixin_setting set w_token='tk5', w_check=0 where w_uid='admin'")
    q = {"timestamp": "1427542998", "nonce": "n5", "echostr": "echo5"}
    q["signature"] = hashlib.sha1("".join(sorted(["tk5", "1427542998", "n5"])).encode()).hexdigest()
    ini = os.path.join(WWW, "error.ini")
    before = open(ini, encoding="utf-8").read() if os.path.exists(ini) else None
    assert requests.get(MP, params=q).text == "echo5"
    assert (open(ini, encoding="utf-8").read() if os.path.exists(ini) else None) == before
    q["signature"] = "0" * 40
    assert requests.get(MP, params=q).text == ""


def test_text_message_stored_and_answered_by_rules():
    if db("select count(*) from g_config")[0][0] != 1:
        db("delete from g_config")
        db("insert into g_config(c_name) values('x')")
    db("update g_config set c_name='站5', c_tel='0411-5'")
    for tag, col in (("网站名称", "c_name"), ("联系电话", "c_tel")):
        if not db("select 1 from g_model where m_table='g_config' and m_name=?", (tag,)):
            db("insert into g_model(m_table,m_name,m_itemName) values('g_config',?,?)", (tag, col))
    db("insert into g_weixin_material(m_name,m_url) values('图文5a','/a.jpg'),('图文5b','/b.jpg')")
    a, b = [r[0] for r in db("select m_id from g_weixin_material where m_name like '图文5%' order by m_id")[-2:]]
    db("insert into g_weixin_reply(r_keyword,r_reply_type,r_reply,r_mediaid) values"
       "('kw5t,kw5u,','text','<@网站名称>|<@联系电话>|<#g_weixin_material@m_name@m_id=%d>',''),"
       "('kw5n','news','','%d,%d')" % (b, a, b))
    xml, r = wx("text", Content="问 kw5u", MsgId="5005001")
    assert "<ToUserName><![CDATA[oT5]]></ToUserName><FromUserName><![CDATA[gh_t5]]>" in r
    assert "<Content><![CDATA[站5|0411-5|图文5b]]></Content>" in r
    wx("text", Content="问 kw5u", MsgId="5005001")
    assert db("select count(*) from g_weixin_receive_text where t_MsgId='5005001'") == [(1,)]
    assert db("select count(*) from g_weixin_log where l_text=?", (xml,)) == [(1,)]
    r = wx("text", Content="kw5n", MsgId="5005002")[1]
    assert "<ArticleCount>2</ArticleCount>" in r and "图文5a" in r and "图文5b" in r and "/b.jpg" in r
    assert wx("text", Content="没有规则 zq5", MsgId="5005003")[1] == ""


def test_events_and_location():
    if not db("select 1 from g_weixin_welcome"):
        db("insert into g_weixin_welcome(f_uid) values('admin')")
    db("update g_weixin_welcome set f_text='欢迎5'")
    db("insert into g_weixin_reply(r_keyword,r_reply,r_key,r_enable) values('kw5c','菜单5','K5',0)")
    db("delete from g_weixin_receive_event where e_FromUserName='oT5loc'")
    db("delete from g_weixin_user where u_openid='oT5u'")
    assert "<Content><![CDATA[欢迎5]]></Content>" in wx("event", Event="subscribe")[1]
    assert "<Content><![CDATA[菜单5]]></Content>" in wx("event", Event="CLICK", EventKey="K5")[1]
    assert "<Content><![CDATA[此功能正在维护中.]]></Content>" in wx("event", Event="CLICK", EventKey="K5x")[1]
    wx("event", frm="oT5loc", Event="LOCATION", Latitude="39.9087", Longitude="116.3975", Precision="65")
    assert db("select e_Latitude,e_Longitude from g_receive_eventlocation where e_FromUserName='oT5loc'") == [("39.9087", "116.3975")]
    db("insert into g_weixin_user(u_openid,u_nickname) values('oT5u','t5')")
    wx("location", frm="oT5u", Location_X="23.13", Location_Y="113.35", Scale="20", Label="x", MsgId="5005004")
    assert db("select u_Location_X,u_Location_Y from g_weixin_user where u_openid='oT5u'") == [("23.13", "113.35")]
