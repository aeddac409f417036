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
CREATE TABLE g_model(m_id INTEGER PRIMARY KEY AUTOINCREMENT, m_table TEXT, m_name TEXT, m_itemName TEXT);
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

-- 初始数据：后台菜单、网站配置、前台内容
INSERT INTO g_menu(m_id,m_classid,m_name,m_url,m_order,m_sys,m_table,m_level) VALUES
(1,0,'系统管理','',1,0,'',0),
(2,0,'静态页面','',2,0,'',0),
(3,0,'模板文件','',3,0,'',0),
(4,0,'内容表','',4,0,'',0),
(5,0,'内容管理','',5,1,'',0),
(6,0,'微信管理','',6,0,'',0),
(10,1,'管理员列表','/cms/manager/System/admin_list.aspx',1,0,'',0),
(11,1,'添加管理员','/cms/manager/System/admin.aspx',2,0,'',0),
(12,1,'后台菜单','/data_htm/cms/manager/G_Config/g_menu.aspx',3,0,'',0),
(13,1,'退出登录','/model/backtai/Logout.aspx',4,0,'',0),
(20,2,'单页面','/cms/manager/make_html/m_default.aspx',1,0,'',0),
(21,2,'绑定表的页面','/cms/manager/make_html/m_bind.aspx',2,0,'',0),
(22,2,'添加单页面','/cms/manager/make_html/M_add.aspx',3,0,'',0),
(23,2,'添加绑定页面','/cms/manager/make_html/M_dadd.aspx',4,0,'',0),
(30,3,'前台模板','/_files/files/g_files.aspx?u=/template/',1,0,'',0),
(31,3,'后台模板','/_files/files/g_files.aspx?u=/cms_manager/template/',2,0,'',0),
(40,4,'内容表','/model/g_table.aspx',1,0,'',0),
(41,4,'新闻字段','/aspnet_client/system_web/g_model.aspx?t=g_news',2,0,'',0),
(50,5,'新闻','/model/g_web.aspx?t=g_news',1,1,'g_news',3),
(51,5,'产品','/model/g_web.aspx?t=g_product',2,1,'g_product',3),
(60,6,'公众号','/admin/manager/weixin/g_account.aspx',1,0,'',0),
(61,6,'欢迎语','/admin/manager/weixin/g_welcome.aspx',2,0,'',0),
(62,6,'自动回复','/admin/manager/weixin/g_product.aspx?t=reply',3,0,'',0),
(63,6,'素材','/admin/manager/weixin/g_material.aspx',4,0,'',0),
(64,6,'自定义菜单','/admin/manager/weixin/g_menu.aspx',5,0,'',0),
(65,6,'手机网站','/admin/manager/weixin/g_product.aspx?t=mobileweb',6,0,'',0),
(66,6,'关注用户','/admin/manager/weixin/g_user.aspx?t=weixin_user',7,0,'',0),
(67,6,'用户分组','/admin/manager/weixin/g_user.aspx?t=weixin_usergroup',8,0,'',0),
(68,6,'收到的消息','/admin/manager/weixin/g_receive.aspx',9,0,'',0),
(69,6,'收到的事件','/admin/manager/weixin/g_receive.aspx?pagename=weixin_receive_event',10,0,'',0),
(70,6,'日志','/admin/manager/weixin/g_log.aspx',11,0,'',0),
(71,6,'群发文本','/admin/manager/weixin/g_product.aspx?t=sendmessage_t',12,0,'',0),
(72,6,'群发图文','/admin/manager/weixin/g_product.aspx?t=sendmessage_m',13,0,'',0),
(73,6,'群发记录','/admin/manager/weixin/g_product.aspx?t=sendmessage_r',14,0,'',0),
(74,6,'统计','/admin/manager/weixin/g_product.aspx?t=analysis',15,0,'',0),
(75,6,'二维码','/admin/manager/weixin/g_ticket_add.aspx',16,0,'',0);
-- m_model 1：按 g_base 的行生成菜单（m_name 为字段名，m_url 中的字段名换成该行的值）
INSERT INTO g_menu(m_id,m_classid,m_model,m_name,m_url,m_sys,m_table,m_level) VALUES(90,5,1,'b_title','/model/g_web.aspx?t=g_base&n=b_id',1,'g_base',3);
INSERT INTO g_config(c_name,c_tel,c_open,c_task) VALUES('关东人网站','0411-88886666','是',0);
INSERT INTO g_news(n_classid,n_title,n_content,n_time) VALUES(1,'网站开通','本站今天开通。','2015/01/05'),(1,'新品上市','三款新品上市。','2015/02/10'),(2,'行业动态','行业新闻一则。','2015/03/15');
INSERT INTO g_product(p_classid,p_name,p_content,p_price) VALUES(1,'大米','东北大米。','50'),(1,'木耳','长白山木耳。','80'),(2,'人参','长白山人参。','300');
INSERT INTO g_base(b_id,b_title,b_content) VALUES(1,'关于我们','关东人网站介绍。'),(2,'联系我们','电话 0411-88886666。');

-- 静态页面
INSERT INTO g_makehtml(m_name,m_table,m_where,m_template,m_makeUrl) VALUES('新闻列表','','','cms_manager/make/news_list.html','html/news.html');
INSERT INTO g_makehtml(m_name,m_table,m_where,m_template,m_makeUrl) VALUES('新闻内容页','g_news','order by n_id','cms_manager/make/news_show.html','html/news_@.html');

-- 内容表与字段模型
INSERT INTO g_table(t_name,t_tablename,t_template) VALUES('新闻','g_news','g_news'),('产品','g_product','g_product'),('单页','g_base','g_base'),('网站配置','g_config','g_config');
INSERT INTO g_model(m_table,m_name,m_itemName) VALUES('g_news','分类','n_classid'),('g_news','标题','n_title'),('g_news','内容','n_content'),('g_news','时间','n_time'),
('g_product','分类','p_classid'),('g_product','名称','p_name'),('g_product','内容','p_content'),('g_product','价格','p_price'),
('g_base','标题','b_title'),('g_base','内容','b_content');

-- 微信公众号、欢迎语、素材、回复规则、关注用户
INSERT INTO g_weixin_setting(w_uid,w_name,w_token,w_check,w_appid,w_appsecret,w_baiduserver_ak) VALUES('admin','示例公众号','wxtoken2015',0,'wx_appid','wx_secret','baidu_ak');
INSERT INTO g_weixin_welcome(f_uid,f_text) VALUES('admin','欢迎关注！回复“电话”查看联系方式，回复“新闻”看最新消息。');
INSERT INTO g_weixin_material(m_name,m_des,m_url,m_content_source_url,m_uid) VALUES('公司简介','我们是谁','/upload/about.jpg','http://example.com/about.html','admin');
INSERT INTO g_weixin_material(m_name,m_des,m_url,m_content_source_url,m_uid) VALUES('最新活动','本月活动','/upload/news.jpg','http://example.com/news.html','admin');
INSERT INTO g_weixin_reply(r_keyword,r_reply_type,r_reply) VALUES('电话,联系','text','<@网站名称>电话：<@联系电话>，最新图文：<#g_weixin_material@m_name@m_id=2>');
INSERT INTO g_weixin_reply(r_keyword,r_reply_type,r_mediaid) VALUES('新闻','news','1,2');
INSERT INTO g_weixin_reply(r_keyword,r_reply_type,r_reply,r_key,r_enable) VALUES('关于','text','<@网站名称>，用心服务每一位客户。','V1001_ABOUT',0);
INSERT INTO g_weixin_user(u_openid,u_nickname) VALUES('oFollower0001','小张');
INSERT INTO g_model(m_table,m_name,m_itemName) VALUES('g_config','网站名称','c_name');
INSERT INTO g_model(m_table,m_name,m_itemName) VALUES('g_config','联系电话','c_tel');

-- 自定义菜单不另建表：一个菜单项就是 g_weixin_reply 中 r_key 不为空的一行（r_keyword 菜单名，r_key 点击的 key，r_reply 回复，r_enable=0 不参与关键词匹配）
-- 手机页面、用户分组（g_weixin_user.u_groupid 为 g_id，0 为未分组）
CREATE TABLE g_weixin_mobileweb(p_id INTEGER PRIMARY KEY AUTOINCREMENT, p_name TEXT, p_content TEXT);
CREATE TABLE g_weixin_usergroup(g_id INTEGER PRIMARY KEY AUTOINCREMENT, g_name TEXT);
