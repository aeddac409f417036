"""WeChat accounts, welcome texts, reply rules, material."""
import re

import requests
from conftest import SITE, db, submit

W = "/admin/manager/weixin/"
R = W + "g_product.aspx?t="
U = "http://127.0.0.1/mp/?u=admin"
T = "<MsgType>text</MsgType><Content>%s</Content>"


def get(s, path):
    return s.get(SITE + path).text


def mp(body, n):
    xml = "<xml><ToUserName>gh</ToUserName><FromUserName>u1</FromUserName><CreateTime>1</CreateTime>%s<MsgId>%d</MsgId></xml>"
    return requests.post(SITE + "/mp/?u=admin", (xml % (body, n)).encode()).text


def test_accounts(admin):
    db("delete from g_weixin_setting where w_name like 'acc6%'")
    assert U in get(admin, W + "g_follow_add.aspx")
    assert "操作成功" in submit(admin, W + "g_follow_add.aspx", w_name="acc6", w_token="t6").text
    wid, uid = db("select w_id, w_uid from g_weixin_setting where w_name='acc6'")[0]
    assert uid == "admin" and "acc6" in get(admin, W + "g_account.aspx")
    upd = W + "g_follow_upd.aspx?id=%d" % wid
    assert U in get(admin, upd)
    submit(admin, upd, w_name="acc6b", w_token="t6b")
    assert db("select w_name, w_token from g_weixin_setting where w_id=?", (wid,)) == [("acc6b", "t6b")]


def test_welcome_texts_and_subscribe(admin):
    db("delete from g_weixin_welcome")
    assert "<Content><![CDATA[]]></Content>" in mp("<MsgType>event</MsgType><Event>subscribe</Event>", 0)
    submit(admin, "/admin/manager/g_welcome_add.aspx", f_text="hello6")
    fid, uid = db("select f_id, f_uid from g_weixin_welcome where f_text='hello6'")[0]
    assert uid == "admin" and "hello6" in get(admin, W + "g_welcome.aspx")
    submit(admin, W + "g_welcome_upd.aspx?id=%d" % fid, f_text="welcome6")
    assert "welcome6" in mp("<MsgType>event</MsgType><Event>subscribe</Event>", 0)


def test_reply_list_pages_and_delete_ticked(admin):
    db("delete from g_weixin_reply where r_keyword like 'p6_%'")
    for i in range(11):
        db("insert into g_weixin_reply(r_keyword,r_reply) values(?,'x')", ("p6_%d" % i,))
    ids = [r[0] for r in db("select r_id from g_weixin_reply where r_keyword like 'p6_%'")]
    assert ">p6_0<" not in get(admin, R + "reply")
    assert ">p6_0<" in get(admin, R + "reply&page=2")
    submit(admin, R + "reply", **{"id": ids[:2], "del": "删除选中"})
    assert len(db("select 1 from g_weixin_reply where r_keyword like 'p6_%'")) == 9


def test_text_rule_add_update_then_endpoint_answers(admin):
    db("delete from g_weixin_reply where r_keyword='kw6a'")
    submit(admin, R + "reply_addtext", r_keyword="kw6a", r_reply="ans6a")
    rid, kind, on = db("select r_id, r_reply_type, r_enable from g_weixin_reply where r_keyword='kw6a'")[0]
    assert (kind, on) == ("text", 1) and "ans6a" in mp(T % "kw6a", 601)
    assert "ans6a" in get(admin, R + "reply_upd&id=%d" % rid)
    link = '<a href="http://m.example.com/">ans6b</a>'
    submit(admin, R + "reply_upd&id=%d" % rid, r_reply=link)
    assert link in mp(T % "say kw6a", 602)


def test_media_and_local_news_rules_from_material_pages(admin):
    db("delete from g_weixin_reply where r_keyword like 'nw6_'")
    db("delete from g_weixin_material where m_name like 'mat6_%'")
    for i in range(11):
        db("insert into g_weixin_material(m_type,m_name) values('news',?)", ("mat6_%d" % i,))
    first = db("select min(m_id) from g_weixin_material where m_name like 'mat6_%'")[0][0]
    page = get(admin, R + "reply_addnewslocal")
    assert "t=reply_addnewslocal&page=2" in page and ">mat6_0<" not in page
    for t in ("reply_addnewslocal&page=2", "reply_addmedia&page=2"):
        assert 'name="r_mediaid" value="%d"' % first in get(admin, R + t)
    submit(admin, R + "reply_addnewslocal&page=2", r_keyword="nw6n", r_mediaid=first)
    submit(admin, R + "reply_addmedia&page=2", r_keyword="nw6m", r_mediaid=first, r_reply_type="image")
    rows = db("select r_reply_type, r_mediaid from g_weixin_reply where r_keyword like 'nw6_' order by r_keyword")
    assert rows == [("image", str(first)), ("newslocal", str(first))]
    assert "mat6_0" in mp(T % "nw6n", 603)


def test_material_add_addmore_update(admin):
    op = W + "g_materia_operate.aspx?operation="
    db("delete from g_weixin_material where m_name like 'x6%'")
    assert 'value="x&quot;y"' in get(admin, op + 'add&type=x"y')
    submit(admin, op + "add&type=image", m_name="x6one", m_des="d")
    submit(admin, op + "addmore&type=image", m_name=["x6two", "x6three"], m_des=["d2", "d3"])
    rows = db("select m_name, m_type, m_uid from g_weixin_material where m_name like 'x6%' order by m_id")
    assert rows == [(n, "image", "admin") for n in ("x6one", "x6two", "x6three")]
    mid = db("select m_id from g_weixin_material where m_name='x6one'")[0][0]
    assert "x6three" in get(admin, W + "g_material.aspx")
    submit(admin, op + "update&m_id=%d" % mid, m_name="x6uno")
    assert db("select m_name, m_des from g_weixin_material where m_id=?", (mid,)) == [("x6uno", "d")]
