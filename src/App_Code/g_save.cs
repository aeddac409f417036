/*
 * Generic save handler for admin forms. After a permission check on the posted table, it reads
 * that table once to learn its columns and takes the first column as the key. It then deletes,
 * inserts or updates using the posted form fields that match column names. An insert adds one row
 * per value when a field is posted more than once. It ends by writing an alert that goes to the
 * back address.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

/// <summary>
/// 通用保存页（cms/manager/System/save.aspx）：table 表名，back 返回的列表地址；
/// 没有 id 时添加（同名字段多个值时添加多行），有 id 时按主键（第一列）修改，带 del 时删除勾选的 id
/// </summary>
public class g_save : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The permission check uses this table value before it is validated below.
        string table = Request.Form["table"];
        string id = Request.Form["id"];
        //权限认证：添加 2 级，修改、删除 3 级
        Main.limit_manager(Request.Form["del"] != null || Main.isNumber(id) ? "3" : "2", User.Identity.Name, table);
        //表名只能是字母、数字、下划线
        if (!System.Text.RegularExpressions.Regex.IsMatch("" + table, @"^\w+$"))
        {
            Response.Write(Main.alert_text(4, "表名错误！", string.Empty));
            return;
        }
        // Reads at most one row only to get the column names. An empty table still yields its
        // columns.
        DataTable dt = guandongren.MakehtmlSQL.Query("select top 1 * from " + table).Tables[0];
        string key = dt.Columns[0].ColumnName;
        if (Request.Form["del"] != null)
        {
            if (string.IsNullOrEmpty(id))
            {
                Response.Write(Main.alert_text(4, "没有选择任何项！", string.Empty));
                return;
            }
            // Entries that are not integers are skipped. For example, "3,x,5" deletes rows 3 and
            // 5.
            foreach (string i in id.Split(','))
            {
                int n;
                if (int.TryParse(i, out n))
                    guandongren.MakehtmlSQL.ExecuteSql("delete from " + table + " where " + key + "=" + n);
            }
        }
        else
        {
            List<string> names = new List<string>();
            int rows = 1;
            foreach (string name in Request.Form.AllKeys)
            {
                // The key column and form fields that are not columns, such as table, id and back,
                // are left out, so inserts and updates never set the key.
                if (name != null && name != key && dt.Columns.Contains(name))
                {
                    names.Add(name);
                    // rows becomes the largest value count among the matching fields.
                    rows = Math.Max(rows, Request.Form.GetValues(name).Length);
                }
            }
            //同名字段提交多个值时（添加多条），每个值添加一行
            for (int r = 0; r < (Main.isNumber(id) ? 1 : rows); r++)
            {
                List<OleDbParameter> para = new List<OleDbParameter>();
                foreach (string name in names)
                {
                    string[] v = Request.Form.GetValues(name);
                    // Single-valued fields repeat on every row, and multi-valued fields give ""
                    // past their end. For example, title ["a","b"] with sort ["1"] inserts (a,1)
                    // and (b,1).
                    para.Add(new OleDbParameter("@" + name, v.Length > 1 ? (r < v.Length ? v[r] : "") : v[0]));
                }
                if (!Main.isNumber(id))
                    guandongren.MakehtmlSQL.ExecuteSql("insert into " + table + "(" + string.Join(",", names.ToArray()) + ") values(@" + string.Join(",@", names.ToArray()) + ")", para.ToArray());
                else
                    guandongren.MakehtmlSQL.ExecuteSql("update " + table + " set " + string.Join(",", names.ConvertAll(n => n + "=@" + n).ToArray()) + " where " + key + "=" + id, para.ToArray());
            }
        }
        // Kind 2 alerts and then goes to the posted back address.
        Response.Write(Main.alert_text(2, "操作成功！", Request.Form["back"]));
    }
}
