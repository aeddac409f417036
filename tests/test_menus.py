"""Admin menus."""
from conftest import SITE, db, submit

PAGE = SITE + "/data_htm/cms/manager/G_Config/"


def test_menu_list_pages(admin):
    for i in range(11):
        db("insert into g_menu(m_classid,m_name) values(-1,'page_test')")
    try:
        ids = [r[0] for r in db("select m_id from g_menu order by m_id")]
        p1, p2 = (admin.get(PAGE + "g_menu.aspx?page=%d" % n).text for n in (1, 2))
        link = 'g_menu_upd.aspx?id=%d"'
        assert link % ids[9] in p1 and link % ids[10] not in p1 and 'href="g_menu.aspx?page=2"' in p1
        assert link % ids[10] in p2 and link % ids[9] not in p2
    finally:
        db("delete from g_menu where m_name='page_test'")


def test_menu_add_update_delete(admin):
    r = submit(admin, PAGE + "g_menu_add.aspx", m_classid="1", m_name="add_test", m_url="/a.aspx", m_user="ed", m_sys="1", m_table="g_news", m_level="2")
    assert "操作成功" in r.text
    mid, = db("select m_id from g_menu where m_name='add_test'")[0]
    assert "操作成功" in submit(admin, PAGE + "g_menu_upd.aspx?id=%d" % mid, m_name="upd_test").text
    assert db("select m_classid,m_name,m_url,m_user,m_sys,m_table,m_level from g_menu where m_id=?", (mid,)) == \
        [(1, "upd_test", "/a.aspx", "ed", 1, "g_news", 2)]
    assert "没有选择任何项" in submit(admin, PAGE + "g_menu.aspx", **{"del": "x"}).text
    assert "操作成功" in submit(admin, PAGE + "g_menu.aspx", id=str(mid), **{"del": "x"}).text
    assert not db("select 1 from g_menu where m_id=?", (mid,))
