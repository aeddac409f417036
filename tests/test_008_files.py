"""Part 008: template file editor (list, edit, copy, delete) on a scratch folder."""
import os
import shutil

from conftest import SITE, WWW, postback

F = "/_files/files/g_files%s.aspx?f=%s&h=1&u=/t8/"


def test_list_edit_copy_delete(admin):
    d = os.path.join(WWW, "t8")
    os.makedirs(d, exist_ok=True)
    open(os.path.join(d, "a.html"), "w").write("old\n")
    try:
        assert "g_files_upd.aspx?f=a.html" in admin.get(SITE + F % ("", "")).text
        html = '<p class="x">&amp; 新</p>\n'
        assert "修改成功" in postback(admin, F % ("_upd", "a.html"), {"ask_content": html}, "button1").text
        assert open(os.path.join(d, "a.html"), encoding="utf-8").read() == html
        copy = {"t_name": "a.html", "t_newtable": "b.html"}
        assert "复制成功" in postback(admin, F % ("_copy", "a.html"), copy, "button1").text
        assert "复制失败" in postback(admin, F % ("_copy", "a.html"), copy, "button1").text
        assert "删除成功" in admin.get(SITE + F % ("_del", "b.html")).text
        assert sorted(os.listdir(d)) == ["a.html"]
    finally:
        shutil.rmtree(d)
