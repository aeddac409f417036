"""Front site."""
import requests

from conftest import SITE, db


def test_default_welcome_or_index():
    name = db("select c_name from g_config")[0][0]
    assert name in requests.get(SITE + "/default.aspx").text
    try:
        db("update g_config set c_open='否'")
        r = requests.get(SITE + "/default.aspx", allow_redirects=False)
        assert r.status_code == 302 and r.headers["Location"].endswith("/index.aspx")
    finally:
        db("update g_config set c_open='是'")


def test_home_page_and_row_pages():
    db("insert into g_news(n_classid,n_title,n_content) values(1,'news_t','news_c')")
    db("insert into g_product(p_classid,p_name,p_content) values(1,'prod_t','prod_c')")
    nid, pid = db("select max(n_id) from g_news")[0][0], db("select max(p_id) from g_product")[0][0]
    try:
        home = requests.get(SITE + "/index.aspx").text
        assert "bases.aspx?pageid=news&amp;id=%d\">news_t" % nid in home
        assert "bases.aspx?pageid=product&amp;id=%d\">prod_t" % pid in home
        assert "news_c" in requests.get(SITE + "/bases.aspx?pageid=news&id=%d" % nid).text
        page = requests.get(SITE + "/bases.aspx?pageid=product&id=%d" % pid).text
        assert "prod_c" in page and "news_c" not in page
        assert "网站管理" not in requests.get(SITE + "/bases.aspx?pageid=../cms_manager/template/system_main").text
        assert "<list" not in requests.get(SITE + '/bases.aspx?pageid=news&id=%d"' % nid).text
    finally:
        db("delete from g_news where n_id=?", (nid,))
        db("delete from g_product where p_id=?", (pid,))
