"""The WeChat calls App_Code offers a caller, run inside the site by tests/site/caller.aspx; App_Data not served."""
import re
import time

import requests

from conftest import SITE, db

TOKEN = re.compile("[0-9a-f]{40}")


def call(s, what, **q):
    return s.get(SITE + "/tests/caller.aspx", params=dict(call=what, **q)).text.strip()


def test_access_token_fetched_stored_reused_and_retried(admin):
    db("update g_weixin_setting set w_appid='wx_appid', w_appsecret='wx_secret', w_accesstoken='', w_updatetime=''")
    logs = db("select count(*) from g_log where l_admin='admin' and l_text like '%AccessToken%'")[0][0]
    tok = call(admin, "token")
    assert TOKEN.fullmatch(tok) and {r[0] for r in db("select w_accesstoken from g_weixin_setting")} == {tok}
    assert db("select count(*) from g_log where l_admin='admin' and l_text like '%AccessToken%'")[0][0] == logs + 1
    assert call(admin, "token") == tok
    old = time.strftime("%Y/%m/%d %H:%M:%S", time.localtime(time.time() - 7000))
    db("update g_weixin_setting set w_updatetime=?", (old,))
    tok2 = call(admin, "token")
    assert TOKEN.fullmatch(tok2) and tok2 != tok
    db("update g_weixin_setting set w_appid='wx_refused', w_accesstoken=''")
    assert "错误" in call(admin, "token") and "错误" in db("select w_accesstoken from g_weixin_setting")[0][0]
    db("update g_weixin_setting set w_appid='wx_appid'")
    assert TOKEN.fullmatch(call(admin, "token"))


def test_reply_xml_and_welcome(admin):
    db("insert into g_weixin_reply(r_keyword,r_reply_type,r_reply) values('kw4m,','text','答复4'),('答复','text','错4')")
    assert "<MsgType><![CDATA[text]]></MsgType><Content><![CDATA[答复4]]></Content>" in call(admin, "model", text="说kw4m")
    assert call(admin, "model", text="zq4 无规则") == ""
    if not db("select 1 from g_weixin_welcome"):
        db("insert into g_weixin_welcome(f_uid) values('admin')")
    db("update g_weixin_welcome set f_text='欢迎4'")
    assert call(admin, "welcome") == "欢迎4"


def test_database_not_served():
    for name in ("cms.db", "cms.sql"):
        assert requests.get(SITE + "/App_Data/" + name).status_code == 404
