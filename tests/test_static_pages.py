"""Static page definitions (g_makehtml) and generating the pages."""
import os
import re
import shutil

from conftest import SITE, WWW, db, submit

M = SITE + "/cms/manager/make_html/"


def new(table, where, url):
    db("insert into g_makehtml(m_name,m_table,m_where,m_template,m_makeUrl) values('t6',?,?,?,?)",
       (table, where, "cms_manager/make/news_%s.html" % ("show" if table else "list"), url))
    return db("select max(m_id) from g_makehtml")[0][0]


def test_add_update_and_lists(admin):
    db("delete from g_makehtml where m_name like 't6%'")
    for add, upd, lst, other in (("M_add", "M_update", "m_default", "m_bind"), ("M_dadd", "M_dupdate", "m_bind", "m_default")):
        names = re.findall(r'name="(m_\w+)"', admin.get(M + add + ".aspx").text)
        assert "操作成功" in submit(admin, M + add + ".aspx", **{n: "t6" + add for n in names}).text
        mid = db("select max(m_id) from g_makehtml")[0][0]
        assert 'value="t6%s"' % add in admin.get(M + "%s.aspx?id=%d" % (upd, mid)).text
        submit(admin, M + "%s.aspx?id=%d" % (upd, mid), m_name="t6" + upd)
        assert db("select m_name from g_makehtml where m_id=?", (mid,)) == [("t6" + upd,)]
        assert "t6" + upd in admin.get(M + lst + ".aspx").text and "t6" + upd not in admin.get(M + other + ".aspx").text
    for i in range(10):
        new("", "", "x")
    assert 'value="%d"' % new("", "", "x") in admin.get(M + "m_default.aspx?page=2").text


def test_manual_writes_ticked_pages(admin):
    db("insert into g_news(n_classid,n_title) values(96,'t6one'),(96,'t6two')")
    one, two = [r[0] for r in db("select n_id from g_news where n_classid=96 order by n_id")][-2:]
    ids = [new("", "", "t6/list.html"), new("g_news", "where n_classid=96", "t6/@.html"),
           new("g_news", "where n_id=%d" % two, "t6/x_@n_title.html")]
    try:
        r = admin.post(M + "M_manual.aspx", data={"id": [str(i) for i in ids]})
        assert r.text == "ok"
        read = lambda f: open(os.path.join(WWW, "t6", f), encoding="utf-8-sig").read()
        assert "t6one" in read("list.html") and "t6two" in read("list.html")
        assert "t6one" in read("%d.html" % one) and "t6two" in read("%d.html" % two)
        assert "t6two" in read("x_t6two.html")
    finally:
        shutil.rmtree(os.path.join(WWW, "t6"), ignore_errors=True)
    assert admin.post(M + "M_manual.aspx").text == "没有选择任何项！"
