"""Part 003: site settings."""
import os

from conftest import SITE, WWW, postback


def test_read_and_save_settings(admin):
    page = "/manager/g_setting.aspx"
    assert 'value="~/App_Data/cms.db"' in admin.get(SITE + page).text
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
