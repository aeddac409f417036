/*
 * Static data access over OLE DB. Each call opens its own connection to the database file named by
 * Main.Read_setting(2), mapped to a physical path, and runs one command with optional parameters.
 * Scalar and non-query calls close their connection before returning. ExecuteReader hands its
 * connection to the reader, so callers must close the reader, as Query and MakeHtml.Parse do in
 * finally blocks.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace guandongren
{
    /// <summary>
    /// 数据库操作类（Access，连接由网站配置 Main.Read_setting(2) 指定）
    /// </summary>
    public class MakehtmlSQL
    {
        private static OleDbConnection Open()
        {
            // Server.MapPath needs a current HttpContext, so these methods work only during a
            // request.
            OleDbConnection conn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + System.Web.HttpContext.Current.Server.MapPath(Main.Read_setting(2)));
            conn.Open();
            return conn;
        }

        private static OleDbCommand Command(string sql, OleDbConnection conn, OleDbParameter[] para)
        {
            OleDbCommand cmd = new OleDbCommand(sql, conn);
            // A null parameter array means the command runs with no parameters.
            if (para != null)
                cmd.Parameters.AddRange(para);
            return cmd;
        }

        /// <summary>
        /// 返回 DataReader，关闭它时关闭连接
        /// </summary>
        public static OleDbDataReader ExecuteReader(string sql)
        {
            // Takes no parameters, so the SQL text runs exactly as given.
            return Command(sql, Open(), null).ExecuteReader(CommandBehavior.CloseConnection);
        }

        /// <summary>
        /// 返回第一行第一列，没有行时返回 null
        /// </summary>
        public static object Query_object(string sql)
        {
            return Query_object(sql, null);
        }

        public static object Query_object(string sql, OleDbParameter[] para)
        {
            using (OleDbConnection conn = Open())
            {
                // The using block closes the connection whether the command returns or throws.
                return Command(sql, conn, para).ExecuteScalar();
            }
        }

        public static int Add(string sql, OleDbParameter[] para)
        {
            // Returns the number of affected rows, not a new record id.
            return ExecuteSql(sql, para);
        }

        public static int ExecuteSql(string sql)
        {
            return ExecuteSql(sql, null);
        }

        /// <summary>
        /// 执行语句，返回影响的行数
        /// </summary>
        public static int ExecuteSql(string sql, OleDbParameter[] para)
        {
            using (OleDbConnection conn = Open())
            {
                return Command(sql, conn, para).ExecuteNonQuery();
            }
        }

        public static DataSet GetList(string sql)
        {
            return Query(sql);
        }

        /// <summary>
        /// 查询，返回 DataSet
        /// </summary>
        public static DataSet Query(string sql)
        {
            DataSet ds = new DataSet();
            // The result is always one table in a new DataSet, including when the query returns no
            // rows.
            DataTable dt = ds.Tables.Add();
            OleDbDataReader dr = ExecuteReader(sql);
            try
            {
                for (int i = 0; i < dr.FieldCount; i++)
                    dt.Columns.Add(dr.GetName(i));
                // One buffer is reused for every row, because Rows.Add copies the values into the
                // new row.
                object[] values = new object[dr.FieldCount];
                while (dr.Read())
                {
                    for (int i = 0; i < values.Length; i++)
                        values[i] = dr[i];
                    dt.Rows.Add(values);
                }
            }
            finally
            {
                dr.Close();
            }
            return ds;
        }
    }
}
