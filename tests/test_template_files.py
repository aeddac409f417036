"""Template file editor (list, edit, copy, delete) on scratch files of the front template folder."""
import os

from conftest import SITE, WWW, postback

F = "/_files/files/g_files%s.aspx?f=%s&h=1&u=/template/"


def test_list_edit_copy_delete(admin):
    d = os.path.join(WWW, "template")
    open(os.path.join(d, "t8a.html"), "w").write("old\n")
    try:
        assert "g_files_upd.aspx?f=t8a.html" in admin.get(SITE + F % ("", "")).text
        html = '<p class="x">&amp; 新</p>\n'
        assert "修改成功" in postback(admin, F % ("_upd", "t8a.html"), {"ask_content": html}, "button1").text
        assert open(os.path.join(d, "t8a.html"), encoding="utf-8").read() == html
        copy = {"t_name": "t8a.html", "t_newtable": "t8b.html"}
        assert "复制成功" in postback(admin, F % ("_copy", "t8a.html"), copy, "button1").text
        assert "复制失败" in postback(admin, F % ("_copy", "t8a.html"), copy, "button1").text
        assert "删除成功" in admin.get(SITE + F % ("_del", "t8b.html")).text
        assert not os.path.exists(os.path.join(d, "t8b.html"))
    finally:
        os.remove(os.path.join(d, "t8a.html"))


def test_files_outside_the_template_folders_untouched(admin):
    out = os.path.join(WWW, "t8out.html")
    open(out, "w").write("out\n")
    try:
        assert "web.config" not in admin.get(SITE + "/_files/files/g_files.aspx?u=/template/../").text
        assert "WeiXinApi" not in admin.get(SITE + F % ("_upd", "../web.config")).text
        postback(admin, F % ("_upd", "../t8out.html"), {"ask_content": "new"}, "button1")
        postback(admin, F % ("_copy", "../t8out.html"), {"t_newtable": "../t8copy.html"}, "button1")
        admin.get(SITE + F % ("_del", "../t8out.html"))
        assert open(out).read() == "out\n" and not os.path.exists(os.path.join(WWW, "t8copy.html"))
    finally:
        os.remove(out)
