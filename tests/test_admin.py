"""Sign-in, sign-out, administrators."""
from conftest import SITE, db, login, postback


def test_sign_in_and_wrong_password():
    s = login()
    assert s.cookies.get("rol") == "administrator" and s.cookies.get("cms_auth")
    assert db("select a_password from g_admin where a_name='admin'")[0][0].startswith("pbkdf2:")
    r = login("admin", "wrong")
    assert r.cookies.get("cms_auth") is None


def test_sign_out_then_admin_page_goes_to_login(admin):
    assert "ContentIDCollection" in admin.get(SITE + "/cms/manager/System/admin_list.aspx").text
    admin.get(SITE + "/model/backtai/Logout.aspx")
    r = admin.get(SITE + "/cms/manager/System/admin_list.aspx")
    assert "/cms_login/Login.html" in r.url


def test_add_administrator_and_refusals(admin):
    page = "/cms/manager/System/admin.aspx"
    r = postback(admin, page, {"Username": "editor2", "NewPassword": "p1", "ConfirmNewPassword": "p1"}, "Button1")
    assert "添加成功" in r.text
    assert db("select a_type, a_islock from g_admin where a_name='editor2'") == [("user", 0)]
    assert db("select a_password from g_admin where a_name='editor2'")[0][0].startswith("pbkdf2:")
    assert login("editor2", "p1").cookies.get("cms_auth")
    r = postback(admin, page, {"Username": "editor2", "NewPassword": "p1", "ConfirmNewPassword": "p1"}, "Button1")
    assert "用户名已存在" in r.text
    r = postback(admin, page, {"Username": "editor3", "NewPassword": "p1", "ConfirmNewPassword": "p2"}, "Button1")
    assert "两次输入密码不一致" in r.text and not db("select 1 from g_admin where a_name='editor3'")


def test_list_and_delete_administrators(admin):
    page = "/cms/manager/System/admin_list.aspx"
    db("delete from g_admin where a_name<>'admin'")
    r = postback(admin, page, {"ContentIDCollection": "1"}, "btnDel")
    assert "请确保有一个以上的管理员" in r.text and db("select count(*) from g_admin") == [(1,)]
    db("insert into g_admin(a_name,a_password,a_islock,a_type) values('gone','x',1,'user')")
    gone = db("select a_id from g_admin where a_name='gone'")[0][0]
    r = admin.get(SITE + page)
    assert "gone" in r.text and "锁定" in r.text
    assert "没有选择任何项" in postback(admin, page, {}, "btnDel").text
    postback(admin, page, {"ContentIDCollection": "%d,1" % gone}, "btnDel")
    assert db("select a_name from g_admin") == [("admin",)]


def test_user_sees_and_changes_only_users(admin):
    db("insert into g_admin(a_name,a_password,a_type) values('lu1','21232F297A57A5A743894A0E4A801FC3','user'),('lu2','x','user')")
    u, page = login("lu1", "admin", rol="administrator"), "/cms/manager/System/admin_list.aspx"
    assert "lu2" in u.get(SITE + page).text and "维护管理员" not in u.get(SITE + page).text
    postback(u, page, {"ContentIDCollection": "1"}, "btnDel")
    pw = postback(u, "/cms/manager/System/ChangePwd.aspx?id=1&name=admin", {"NewPassword": "x", "ConfirmNewPassword": "x"}, "Button1")
    assert "用户不存在" in pw.text and login().cookies.get("cms_auth")
    db("delete from g_admin where a_name like 'lu_'")


def test_change_password_then_sign_in(admin):
    db("insert into g_admin(a_name,a_password,a_islock,a_type) values('pwuser','x',0,'user')")
    uid = db("select a_id from g_admin where a_name='pwuser'")[0][0]
    page = "/cms/manager/System/ChangePwd.aspx?id=%d&name=pw%%26user" % uid
    r = postback(admin, page, {"NewPassword": "newpw", "ConfirmNewPassword": "newpw"}, "Button1")
    assert "修改成功" in r.text and "pw&amp;user" in r.text
    assert login("pwuser", "newpw").cookies.get("rol") == "user"


def test_main_page_menus_by_role(admin):
    page = SITE + "/model/manage/Main/index.aspx"
    text = admin.get(page).text
    urls = db("select c.m_url from g_menu c join g_menu p on c.m_classid=p.m_id where c.m_model=0 and c.m_isShow=1"
              " and p.m_classid=0 and p.m_model=0 and p.m_isShow=1")
    assert "/manager/g_setting.aspx" in text and all('"%s"' % u in text for (u,) in urls)
    db("insert into g_admin(a_name,a_password,a_islock,a_type) values('menuuser','21232F297A57A5A743894A0E4A801FC3',0,'user')")
    db("insert into g_menu(m_classid,m_name,m_user,m_sys) values(0,'mu_top','menuuser',1)")
    top = db("select max(m_id) from g_menu")[0][0]
    for url, user, sys in (("/mu/open", "menuuser", 1), ("/mu/closed", "menuuser", 0), ("/mu/other", "xmenuuser2", 1)):
        db("insert into g_menu(m_classid,m_name,m_url,m_user,m_sys) values(?,'mu',?,?,?)", (top, url, user, sys))
    try:
        text = login("menuuser", "admin", rol="administrator").get(page).text
        assert "mu_top" in text and "/mu/open" in text
        assert "/mu/closed" not in text and "/mu/other" not in text and "admin_list.aspx" not in text
    finally:
        db("delete from g_menu where m_id>=?", (top,))
        db("delete from g_admin where a_name='menuuser'")
