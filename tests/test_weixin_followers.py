"""WeChat menus, mobile pages, followers, groups, messages, map, log, send views."""
import html
import re

import requests

from conftest import SITE, db, submit

W = SITE + "/admin/manager/weixin/"


def two_pages(s, page, newest, oldest):
    one = s.get(W + page).text
    assert newest in one and oldest not in one
    link = re.search(r'href="([^"]*page=2)"', one).group(1)
    assert oldest in s.get(W + html.unescape(link)).text


def rows(sql, text):
    for i in range(11):
        db(sql, (text % i,))


def test_mobile_pages_list_add_update(admin):
    submit(admin, W + "g_product.aspx?t=mobileweb_add", p_name="Page7", p_content="内容")
    pid = db("select p_id from g_weixin_mobileweb where p_name='Page7'")[0][0]
    assert "Page7" in admin.get(W + "g_product.aspx?t=mobileweb").text
    submit(admin, W + "g_product.aspx?t=mobileweb_upd&id=%d" % pid, p_name="Page8")
    assert db("select p_name, p_content from g_weixin_mobileweb where p_id=?", (pid,)) == [("Page8", "内容")]


def test_followers_and_groups(admin):
    db("delete from g_weixin_user where u_openid='oG7'")
    db("insert into g_weixin_user(u_openid) values('oG7')")
    q = "select u_groupid from g_weixin_user where u_openid='oG7'"
    assert "oG7" in admin.get(W + "g_user.aspx?t=weixin_user").text
    submit(admin, W + "g_user.aspx?t=weixin_usergroup_add", g_name="分组甲")
    gid = db("select max(g_id) from g_weixin_usergroup")[0][0]
    submit(admin, W + "g_user.aspx?t=weixin_update&id=%d" % gid, g_name="分组乙")
    assert "分组乙" in admin.get(W + "g_user.aspx?t=weixin_usergroup").text
    into, out = "g_user.aspx?t=weixin_usertogroup&id=%d" % gid, "g_user.aspx?t=weixin_usertogroup_del&id=%d" % gid
    submit(admin, W + into, has="oG7")
    assert db(q) == [(gid,)]
    assert "oG7" in admin.get(W + out).text and "oG7" not in admin.get(W + into).text
    submit(admin, W + out, has="oG7")
    assert db(q) == [(0,)]


def test_follower_messages_and_events(admin):
    rows("insert into g_weixin_receive_text(t_FromUserName,t_Content) values('oMsg7',?)", "tx%02d")
    rows("insert into g_weixin_receive_event(e_FromUserName,e_Event,e_EventKey) values('oMsg7','CLICK',?)", "ky%02d")
    db("insert into g_weixin_receive_text(t_FromUserName,t_Content) values('oOther7','zz7')")
    two_pages(admin, "g_product.aspx?t=usermsg&id=oMsg7&type=text", "tx10", "tx00")
    assert "zz7" not in admin.get(W + "g_product.aspx?t=usermsg&id=oMsg7&type=text").text
    two_pages(admin, "g_product.aspx?t=usermsg&id=oMsg7&type=event", "ky10", "ky00")
    assert 'oMsg7&quot;' in admin.get(W + 'g_product.aspx?t=usermsg&type=text&id=oMsg7"').text


def test_ids_and_page_names_stay_inside_their_views(admin):
    assert "<title>首页" not in admin.get(W + "g_receive.aspx?pagename=../../template/index").text
    for t in ("g_user.aspx?t=weixin_update", "g_product.aspx?t=mobileweb_upd", "g_product.aspx?t=reply_upd", "g_product.aspx?t=weixin_menu_upd"):
        assert "<list" not in admin.get(W + t + '&id=1"').text


def test_map_and_its_alerts(admin):
    db("insert into g_weixin_user(u_openid,u_headimgurl) values('oMap7','http://img/7.jpg'),('oNoWhere7','')")
    db("insert into g_weixin_receive_event(e_FromUserName,e_Event,e_Latitude,e_Longitude) values('oMap7','LOCATION',"
       "'20','100'),('oMap7','LOCATION','23.1291','113.2644'),('oGhost7','LOCATION','23','113')")
    r = admin.get(W + "g_product.aspx?t=map&u_openid=oMap7").text
    x, y = map(float, re.search(r"：([-\d.]+),([-\d.]+)", r).groups())
    assert "http://img/7.jpg" in r and 0 < x - 113.2644 < 0.02 and 0 < y - 23.1291 < 0.02
    assert "没有找到该用户的定位" in admin.get(W + "g_product.aspx?t=map&u_openid=oNoWhere7").text
    assert "该用户不存在" in admin.get(W + "g_product.aspx?t=map&u_openid=oGhost7").text


def test_received_messages_events_and_log(admin):
    rows("insert into g_weixin_receive_text(t_FromUserName,t_Content) values('oRecv7',?)", "rx%02d")
    rows("insert into g_weixin_receive_event(e_FromUserName,e_Event) values('oRecv7',?)", "ev%02d")
    rows("insert into g_weixin_log(l_text,l_time) values(?,'2015/1/1')", "<xml>lg%02d</xml>")
    two_pages(admin, "g_receive.aspx", "rx10", "rx00")
    two_pages(admin, "g_receive.aspx?pagename=weixin_receive_event", "ev10", "ev00")
    two_pages(admin, "g_log.aspx", "&lt;xml&gt;lg10", "lg00")


def test_send_analysis_and_ticket_views(admin):
    rows("insert into g_weixin_user(u_openid) values(?)", "oSend7_%02d")
    rows("insert into g_weixin_material(m_name) values(?)", "ma%02d")
    rows("insert into g_weixin_receive_text(t_FromUserName,t_Content) values('oSend7',?)", "rp%02d")
    two_pages(admin, "g_product.aspx?t=sendmessage_t", "oSend7_10", "oSend7_00")
    two_pages(admin, "g_product.aspx?t=sendmessage_m", "ma10", "ma00")
    two_pages(admin, "g_product.aspx?t=sendmessage_r", "rp10", "rp00")
    n = db("select count(*) from g_weixin_user")[0][0]
    assert "<td>关注用户</td><td>%d</td>" % n in admin.get(W + "g_product.aspx?t=analysis").text
    t = admin.get(W + "g_ticket_add.aspx").text
    assert "/mp/?u=admin" in t


def test_menus_list_add_update_and_click(admin):
    assert "操作成功" in submit(admin, W + "g_product.aspx?t=weixin_menu_add", r_keyword="Menu7", r_key="K7", r_reply="一版").text
    rid = db("select r_id from g_weixin_reply where r_key='K7'")[0][0]
    assert "Menu7" in admin.get(W + "g_menu.aspx").text and "K7" in admin.get(W + "g_product.aspx?t=weixin_menu").text
    submit(admin, W + "g_product.aspx?t=weixin_menu_upd&id=%d" % rid, r_reply="二版")
    xml = "<xml><ToUserName>gh</ToUserName><FromUserName>o7</FromUserName><CreateTime>1</CreateTime>" \
          "<MsgType>event</MsgType><Event>CLICK</Event><EventKey>K7</EventKey></xml>"
    assert "二版" in requests.post(SITE + "/mp/?u=admin", data=xml.encode()).text
