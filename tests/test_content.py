"""Site settings, content tables, content."""
import os

import pytest

from conftest import SITE, WWW, db, login, postback, submit


def test_read_and_save_settings(admin):
    page = "/manager/g_setting.aspx"
    assert 'value="~/App_Data/cms.db"' in admin.get(SITE + page).text
    browser = admin.get(SITE + page, headers={"User-Agent": "Mozilla/5.0 Chrome/120.0"}).text
    for box in ("data_value", "manage_template", "template"):
        assert 'controltovalidate = "%s"' % box in browser
    fields = {"data_value": "~/App_Data/cms.db", "data_type": "access", "manage_template": "~/cms_manager/template/", "template": "~/template/"}
    r = postback(admin, page, dict(fields, data_value=""), "Button1")
    assert "请把内容填写完整" in r.text
    ini = os.path.join(WWW, "cms_manager", "setting.ini")
    try:
        r = postback(admin, page, dict(fields, template="~/template2/"), "Button1")
        assert "设置成功" in r.text
        assert "Data_murl=~/template2/" in open(ini, encoding="utf-8").read()
        assert 'value="~/template2/"' in admin.get(SITE + page).text
    finally:
        postback(admin, page, fields, "Button1")


def test_content_tables_list_add_update(admin):
    db("delete from g_table where t_tablename like 'pg_%'")
    db("insert into g_table(t_name,t_tablename,t_template) values " + ",".join("('t','pg_%dq','g_news')" % i for i in range(11)))
    page2 = admin.get(SITE + "/model/g_table.aspx?page=2").text
    assert "pg_0q" in page2 and "pg_10q" not in page2 and "g_model.aspx?t=pg_0q" in page2 and "g_web.aspx?t=pg_0q" in page2
    assert "操作成功" in submit(admin, "/model/g_table_add.aspx", t_name="表", t_tablename="pg_new", t_template="g_news").text
    tid = db("select t_id from g_table where t_tablename='pg_new'")[0][0]
    submit(admin, "/model/g_table_upd.aspx?id=%d" % tid, t_template="g_base")
    assert db("select t_name, t_template from g_table where t_id=?", (tid,)) == [("表", "g_base")]


@pytest.mark.parametrize("t,p,title", [("g_news", "n", "n_title"), ("g_product", "p", "p_name")])
def test_content_list_paged_and_searched(admin, t, p, title):
    db("delete from %s where %s like 'q%%q'" % (t, title))
    db("insert into %s(%s_classid,%s) values " % (t, p, title) + ",".join("(%d,'q%dq')" % (70 + i % 2, i) for i in range(11)))
    web = SITE + "/model/g_web.aspx?t=" + t
    r = admin.get(web + "&page=2").text
    assert "q0q" in r and "q10q" not in r
    r = admin.post(web, data={"s_class": "71", "s_title": ""}).text
    assert "q9q" in r and "q8q" not in r
    r = admin.post(web, data={"s_class": "", "s_title": "q10"}).text
    assert "q10q" in r and "q9q" not in r


def test_content_base_add_update_and_rights(admin):
    db("insert into g_base(b_title,b_content) values('单页x','x')")
    bid = db("select max(b_id) from g_base")[0][0]
    assert "单页x" in admin.get(SITE + "/model/g_web.aspx?t=g_base&n=%d" % bid).text
    assert "操作成功" in submit(admin, "/model/g_web_upd.aspx?t=g_base&id=%d&n=%d" % (bid, bid), b_title="单页y").text
    assert db("select b_title from g_base where b_id=?", (bid,)) == [("单页y",)]
    for p in ("g_web.aspx?t=g_news&n=", "g_web_add.aspx?t=g_news&n=", "g_web_upd.aspx?t=g_base&id=%d&n=" % bid, "g_model_upd.aspx?id=1&t="):
        assert 'x"y' not in admin.get(SITE + "/model/" + p + 'x"y').text
    assert "不是数字" in admin.get(SITE + "/model/g_model_view.aspx?id=1x").text
    db("delete from g_product where p_name='新品'")
    submit(admin, "/model/g_web_add.aspx?t=g_product&n=5", p_name="新品")
    assert db("select p_classid from g_product where p_name='新品'") == [(5,)]
    db("delete from g_admin where a_name in ('ed4','ed')")
    db("insert into g_admin(a_name,a_password,a_type) values('ed4','21232F297A57A5A743894A0E4A801FC3','user'),('ed','21232F297A57A5A743894A0E4A801FC3','user')")
    db("insert into g_menu(m_name,m_user,m_sys,m_table,m_level) values('新闻','x,ed4',1,'g_news',2)")
    u, deny = login("ed4", "admin", rol="administrator", admin="admin"), "对不起，您没有此操作的权限"
    assert deny not in u.get(SITE + "/model/g_web_add.aspx?t=g_news").text
    assert deny in login("ed", "admin").get(SITE + "/model/g_web_add.aspx?t=g_news").text
    for path in ["/model/g_web_upd.aspx?t=g_news&id=1", "/model/g_web.aspx?t=g_product"]:
        r = u.get(SITE + path).text
        assert deny in r and "<form" not in r
    assert "操作成功" in submit(u, "/model/g_web_add.aspx?t=g_news", n_title="ed4新闻").text
    nid = db("select max(n_id) from g_news where n_title='ed4新闻'")[0][0]
    r = u.post(SITE + "/cms/manager/System/save.aspx", data={"table": "g_news", "id": str(nid), "del": "删除选中"})
    assert deny in r.text and db("select count(*) from g_news where n_id=?", (nid,)) == [(1,)]
    r = admin.post(SITE + "/cms/manager/System/save.aspx", data={"table": "g_news n", "id": str(nid), "del": "删除选中"})
    assert "表名错误" in r.text and db("select count(*) from g_news where n_id=?", (nid,)) == [(1,)]
