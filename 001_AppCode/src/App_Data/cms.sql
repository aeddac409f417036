-- 网站数据库（建库：sqlite3 App_Data/cms.db < cms.sql）；日期时间存为文本

-- 管理员、管理日志
CREATE TABLE g_admin(a_id INTEGER PRIMARY KEY AUTOINCREMENT, a_name TEXT, a_password TEXT, a_islock INTEGER DEFAULT 0, a_type TEXT DEFAULT 'user');
CREATE TABLE g_log(l_id INTEGER PRIMARY KEY AUTOINCREMENT, l_text TEXT, l_type TEXT, l_admin TEXT, l_time TEXT);
-- 密码 admin
INSERT INTO g_admin(a_name,a_password,a_islock,a_type) VALUES('admin','21232F297A57A5A743894A0E4A801FC3',0,'administrator');

-- 后台菜单：m_model 0 固定菜单，1 按 m_table 的行生成；user 只看到 m_user 含其名且 m_sys=1 的菜单，m_level 为其对 m_table 的权限（1 列表，2 添加，3 修改）
CREATE TABLE g_menu(m_id INTEGER PRIMARY KEY AUTOINCREMENT, m_classid INTEGER DEFAULT 0, m_model INTEGER DEFAULT 0, m_name TEXT, m_url TEXT DEFAULT '', m_order INTEGER DEFAULT 0, m_isShow INTEGER DEFAULT 1, m_user TEXT DEFAULT '', m_sys INTEGER DEFAULT 0, m_table TEXT DEFAULT '', m_where TEXT DEFAULT '', m_level INTEGER DEFAULT 0);

-- 网站配置、静态页面
CREATE TABLE g_config(c_id INTEGER PRIMARY KEY AUTOINCREMENT, c_name TEXT, c_tel TEXT, c_open TEXT, c_task INTEGER DEFAULT 0);
CREATE TABLE g_makehtml(m_id INTEGER PRIMARY KEY AUTOINCREMENT, m_classid INTEGER DEFAULT 0, m_name TEXT, m_table TEXT DEFAULT '', m_where TEXT DEFAULT '', m_template TEXT, m_makeUrl TEXT, m_param TEXT DEFAULT '');

-- 内容表与字段模型
CREATE TABLE g_table(t_id INTEGER PRIMARY KEY AUTOINCREMENT, t_name TEXT, t_tablename TEXT, t_template TEXT);
CREATE TABLE g_model(m_id INTEGER PRIMARY KEY AUTOINCREMENT, m_table TEXT, m_name TEXT, m_itemName TEXT, m_type TEXT DEFAULT 'text', m_order INTEGER DEFAULT 0);
CREATE TABLE g_news(n_id INTEGER PRIMARY KEY AUTOINCREMENT, n_classid INTEGER DEFAULT 0, n_title TEXT, n_content TEXT, n_time TEXT);
CREATE TABLE g_product(p_id INTEGER PRIMARY KEY AUTOINCREMENT, p_classid INTEGER DEFAULT 0, p_name TEXT, p_content TEXT, p_price TEXT);
CREATE TABLE g_base(b_id INTEGER PRIMARY KEY AUTOINCREMENT, b_title TEXT, b_content TEXT);

-- 微信公众号
CREATE TABLE g_weixin_setting(w_id INTEGER PRIMARY KEY AUTOINCREMENT, w_uid TEXT, w_name TEXT, w_token TEXT, w_check INTEGER DEFAULT 0, w_appid TEXT, w_appsecret TEXT, w_updatetime TEXT DEFAULT '', w_accesstoken TEXT DEFAULT '', w_baiduserver_ak TEXT DEFAULT '');
CREATE TABLE g_weixin_receive_text(t_id INTEGER PRIMARY KEY AUTOINCREMENT, t_FromUserName TEXT, t_ToUserName TEXT, t_CreateTime INTEGER, t_Content TEXT, t_MsgId TEXT, t_Scale TEXT, t_Label TEXT, t_MediaId TEXT, t_PicUrl TEXT, t_MsgType TEXT, t_Format TEXT, t_Location_X TEXT, t_Location_Y TEXT, t_Title TEXT, t_Description TEXT, t_Url TEXT, t_Recognition TEXT);
CREATE TABLE g_weixin_receive_event(e_id INTEGER PRIMARY KEY AUTOINCREMENT, e_FromUserName TEXT, e_ToUserName TEXT, e_MsgType TEXT, e_CreateTime INTEGER, e_Event TEXT, e_EventKey TEXT, e_Ticket TEXT, e_Latitude TEXT, e_Longitude TEXT, e_Precision TEXT);
-- 上报地理位置事件（查询），最近的在前
CREATE VIEW g_receive_eventlocation AS SELECT * FROM g_weixin_receive_event WHERE e_Event='LOCATION' ORDER BY e_id DESC;
CREATE TABLE g_weixin_reply(r_id INTEGER PRIMARY KEY AUTOINCREMENT, r_keyword TEXT, r_reply_type TEXT DEFAULT 'text', r_reply TEXT DEFAULT '', r_mediaid TEXT DEFAULT '', r_des TEXT DEFAULT '', r_enable INTEGER DEFAULT 1, r_key TEXT DEFAULT '');
CREATE TABLE g_weixin_material(m_id INTEGER PRIMARY KEY AUTOINCREMENT, m_type TEXT DEFAULT 'news', m_name TEXT, m_des TEXT DEFAULT '', m_url TEXT DEFAULT '', m_content_source_url TEXT DEFAULT '', m_uid TEXT DEFAULT '');
CREATE TABLE g_weixin_welcome(f_id INTEGER PRIMARY KEY AUTOINCREMENT, f_uid TEXT, f_text TEXT);
CREATE TABLE g_weixin_user(u_id INTEGER PRIMARY KEY AUTOINCREMENT, u_openid TEXT, u_nickname TEXT, u_headimgurl TEXT DEFAULT '', u_groupid INTEGER DEFAULT 0, u_Location_X TEXT DEFAULT '', u_Location_Y TEXT DEFAULT '', u_updatetime TEXT DEFAULT '');
CREATE TABLE g_weixin_log(l_id INTEGER PRIMARY KEY AUTOINCREMENT, l_text TEXT, l_time TEXT);

-- ==== seed: issue 3 — menus, site config, static pages, front content ====

-- ---- issue 3: static pages (g_makehtml) ----

-- ==== seed: issue 4 — content tables and field models ====

-- ==== seed: issue 5 — WeChat account, replies, material, followers ====

-- ==== seed: issue 6 — WeChat admin: accounts, welcome texts, reply rules, material ====

-- ==== tables and seed: issue 7 — WeChat admin: menus, mobile pages, groups ====
