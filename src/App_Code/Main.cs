/*
 * Shared site helpers. The static constructor loads four settings from cms_manager/setting.ini
 * into static fields, Read_setting serves them to the database and template code, and Setting can
 * replace them at run time. Passwords are stored as salted PBKDF2 strings, and plain MD5 hashes
 * are still accepted when checking. limit_manager checks the admin type in g_admin and the
 * per-table level in g_menu, and it ends the response with a script alert when the level is too
 * low. Other helpers build alert scripts, test digit strings and write log rows.
 */
using System;
using System.Data.OleDb;
using System.IO;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;

/// <summary>
/// 网站公用方法
/// </summary>
public class Main : guandongren.MakeHtml
{
    // 网站配置：数据库路径、数据库类型、前台模板目录、后台模板目录
    private static string data_value, data_type, front_template, admin_template;

    /// <summary>
    /// Runs once per application domain, before the first use of Main. By argument order, Data_murl
    /// becomes the front template directory and Data_url the admin one.
    /// </summary>
    static Main()
    {
        Ini ini = new Ini();
        ini.FilePath = HttpRuntime.AppDomainAppPath + "cms_manager/setting.ini";
        Setting(ini.ReadValue("Web_setting", "Data_value"), ini.ReadValue("Web_setting", "Data_type"),
            ini.ReadValue("Web_setting", "Data_murl"), ini.ReadValue("Web_setting", "Data_url"));
    }

    /// <summary>
    /// 重载网站配置
    /// </summary>
    public static void Setting(string data, string type, string front, string admin)
    {
        data_value = data;
        data_type = type;
        front_template = front;
        admin_template = admin;
    }

    /// <summary>
    /// 读取配置：0 前台模板目录，1 后台模板目录，2 数据库路径，3 数据库类型
    /// </summary>
    public static string Read_setting(int i)
    {
        // Any index other than 0, 1 or 2 returns the database type, so both 3 and -1 give
        // data_type.
        switch (i)
        {
            case 0: return front_template;
            case 1: return admin_template;
            case 2: return data_value;
            default: return data_type;
        }
    }

    public static string Md5(string text)
    {
        // Returns an uppercase hex digest. Check_password compares stored MD5 hashes to it with
        // ==, so a stored hash must match its case.
        return FormsAuthentication.HashPasswordForStoringInConfigFile(text, "MD5");
    }

    /// <summary>
    /// 密码散列：PBKDF2（随机盐，10000 次），存为 pbkdf2:盐:散列
    /// </summary>
    public static string Password(string text)
    {
        // Draws a random 16-byte salt and derives 32 bytes over 10000 iterations. As Base64 these
        // are 24 and 44 characters, and Base64 never contains ':'.
        Rfc2898DeriveBytes k = new Rfc2898DeriveBytes(text, 16, 10000);
        return "pbkdf2:" + Convert.ToBase64String(k.Salt) + ":" + Convert.ToBase64String(k.GetBytes(32));
    }

    /// <summary>
    /// 核对密码：stored 为 Password 的散列，或旧的 MD5 散列
    /// </summary>
    public static bool Check_password(string text, string stored)
    {
        // A stored value that splits into exactly three parts is treated as PBKDF2, and the prefix
        // in p[0] is not checked. Anything else, such as a 32-character MD5 hex string, falls back
        // to the MD5 comparison.
        string[] p = stored.Split(':');
        if (p.Length != 3)
            return stored == Md5(text);
        // Recomputes the key with the stored salt and the same 10000 iterations, then compares the
        // Base64 text with p[2].
        return Convert.ToBase64String(new Rfc2898DeriveBytes(text, Convert.FromBase64String(p[1]), 10000).GetBytes(32)) == p[2];
    }

    /// <summary>
    /// 提示脚本：1、2 提示后转到 url，4 提示后返回，5 直接转到 url
    /// </summary>
    public static string alert_text(int kind, string text, string url)
    {
        // JavaScriptStringEncode escapes quotes and backslashes, so text and url can sit inside
        // the single-quoted literals.
        string alert = "alert('" + HttpUtility.JavaScriptStringEncode(text) + "');";
        string go = "location.href='" + HttpUtility.JavaScriptStringEncode(url) + "';";
        switch (kind)
        {
            // Kinds 1 and 2 produce the same script. Kind 3 and any unlisted kind fall to the
            // default, which only alerts.
            case 1:
            case 2: return "<script>" + alert + go + "</script>";
            case 4: return "<script>" + alert + "history.back();</script>";
            case 5: return "<script>" + go + "</script>";
            default: return "<script>" + alert + "</script>";
        }
    }

    public static bool isNumber(string s)
    {
        // Null and the empty string give false, because the pattern needs at least one digit.
        return s != null && Regex.IsMatch(s, @"^\d+$");
    }

    public static bool isNumber(string[] s)
    {
        // An empty array gives true, since no element fails.
        foreach (string i in s)
            if (!isNumber(i)) return false;
        return true;
    }

    /// <summary>
    /// 有值返回 true
    /// </summary>
    public static bool CheckNull(string s)
    {
        // Whitespace-only strings count as having no value.
        return !string.IsNullOrEmpty(s) && s.Trim() != "";
    }

    /// <summary>
    /// count 个 min 到 max 之间的随机数，逗号分隔
    /// </summary>
    public static string getRandomNum(int count, int min, int max)
    {
        Random r = new Random();
        string[] num = new string[count];
        for (int i = 0; i < count; i++)
            num[i] = r.Next(min, max + 1).ToString();
        return string.Join(",", num);
    }

    /// <summary>
    /// 管理员类型（administrator、user），从 g_admin 读取
    /// </summary>
    public static string Read_rol(string admin)
    {
        // With no matching row, "" + null yields an empty string, which matches no admin type.
        return "" + guandongren.MakehtmlSQL.Query_object("select a_type from g_admin where a_name=@n", new OleDbParameter[] { new OleDbParameter("@n", admin) });
    }

    /// <summary>
    /// 模板目录 u 的物理路径（以目录分隔符结尾）；u 须在前台或后台模板目录之内
    /// </summary>
    public static string Template_path(string u)
    {
        HttpServerUtility s = HttpContext.Current.Server;
        // The path and both template roots are normalized with a trailing separator before
        // comparison. ".." segments are resolved first, and a sibling such as "tpl2" does not pass
        // as a prefix match for "tpl".
        string path = Path.GetFullPath(s.MapPath(u) + Path.DirectorySeparatorChar);
        if (!path.StartsWith(Path.GetFullPath(s.MapPath(front_template) + Path.DirectorySeparatorChar))
            && !path.StartsWith(Path.GetFullPath(s.MapPath(admin_template) + Path.DirectorySeparatorChar)))
            throw new HttpException(403, "只能操作模板目录中的文件");
        return path;
    }

    /// <summary>
    /// 权限认证：level 1 列表，2 添加，3 修改；admin 为登录的管理员名（Forms 票据），administrator 不受限；
    /// user 只能操作 g_menu 中给他开放（m_user 为逗号分隔的管理员名，m_sys=1）且 m_level 够的表
    /// </summary>
    public static void limit_manager(string level, string admin, string table)
    {
        HttpContext c = HttpContext.Current;
        // Administrators return at once, with no menu lookup.
        if (Read_rol(admin) == "administrator")
            return;
        // The four patterns match the admin as the whole m_user value or as the first, last or
        // middle entry of a comma list. max() over several matching rows takes the highest level.
        object m_level = guandongren.MakehtmlSQL.Query_object("select max(m_level) from g_menu where m_table=@t and (m_user=@u or m_user like @u1 or m_user like @u2 or m_user like @u3) and m_sys=1",
            new OleDbParameter[] { new OleDbParameter("@t", table ?? ""), new OleDbParameter("@u", admin),
                new OleDbParameter("@u1", admin + ",%"), new OleDbParameter("@u2", "%," + admin), new OleDbParameter("@u3", "%," + admin + ",%") });
        // When no menu row matches, the result's string form is empty, isNumber fails and access
        // is denied. For example, menu level 3 with requested level "2" passes. level must be
        // numeric, or Convert.ToInt32 throws.
        if (!isNumber("" + m_level) || Convert.ToInt32(m_level) < Convert.ToInt32(level))
        {
            c.Response.Write(alert_text(4, "对不起，您没有此操作的权限！", ""));
            // Response.End stops the rest of the calling page after the alert is written.
            c.Response.End();
        }
    }

    /// <summary>
    /// 写管理日志
    /// </summary>
    public static void Create_log(string text, string type, string admin)
    {
        // The time is stored as formatted text, not as a date parameter.
        guandongren.MakehtmlSQL.ExecuteSql("insert into g_log(l_text,l_type,l_admin,l_time) values(@l_text,@l_type,@l_admin,@l_time)",
            new OleDbParameter[] { new OleDbParameter("@l_text", text), new OleDbParameter("@l_type", type),
                new OleDbParameter("@l_admin", admin), new OleDbParameter("@l_time", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss")) });
    }
}
