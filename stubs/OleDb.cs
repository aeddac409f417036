// Stand-in for the Jet OLE DB provider (System.Data.OleDb): Mono does not implement OleDb, so these
// classes keep the names and the members that the site calls and run them on SQLite (Mono.Data.Sqlite).
// Jet's "select top N ..." becomes SQLite's "... limit N". The build copies this file into App_Code.
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbConnection : IDisposable
    {
        internal SqliteConnection inner;
        public OleDbConnection(string connectionString)
        {
            Match m = Regex.Match(connectionString, @"Data Source=([^;]+)", RegexOptions.IgnoreCase);
            inner = new SqliteConnection("Data Source=" + m.Groups[1].Value + ";Version=3");
        }
        public void Open() { inner.Open(); }
        public void Close() { inner.Close(); }
        public void Dispose() { inner.Dispose(); }
    }

    public class OleDbParameter
    {
        public string ParameterName;
        public object Value;
        public OleDbParameter(string name, object value) { ParameterName = name; Value = value; }
    }

    public class OleDbCommand : IDisposable
    {
        SqliteCommand inner;
        public List<OleDbParameter> Parameters = new List<OleDbParameter>();
        public OleDbCommand(string sql, OleDbConnection connection)
        {
            Match m = Regex.Match(sql, @"^\s*select\s+top\s+(\d+)\s+(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (m.Success)
                sql = "select " + m.Groups[2].Value.TrimEnd(' ', ';') + " limit " + m.Groups[1].Value;
            inner = new SqliteCommand(sql, connection.inner);
        }
        SqliteCommand Prepared()
        {
            inner.Parameters.Clear();
            foreach (OleDbParameter p in Parameters)
                inner.Parameters.Add(new SqliteParameter(p.ParameterName, p.Value ?? DBNull.Value));
            return inner;
        }
        public int ExecuteNonQuery() { return Prepared().ExecuteNonQuery(); }
        public object ExecuteScalar() { return Prepared().ExecuteScalar(); }
        // Rows are read at once and the connection closed (CloseConnection), so a reader that the caller
        // leaves open holds no SQLite lock; Jet does not lock the file for readers either.
        public OleDbDataReader ExecuteReader(CommandBehavior behavior)
        {
            DataTable t = new DataTable();
            using (SqliteDataReader r = Prepared().ExecuteReader())
            {
                for (int i = 0; i < r.FieldCount; i++)
                    t.Columns.Add(r.GetName(i), typeof(object));
                object[] values = new object[r.FieldCount];
                while (r.Read())
                {
                    r.GetValues(values);
                    t.Rows.Add(values);
                }
            }
            if (behavior == CommandBehavior.CloseConnection)
                inner.Connection.Close();
            return new OleDbDataReader(t.CreateDataReader());
        }
        public void Dispose() { inner.Dispose(); }
    }

    public class OleDbDataReader
    {
        DataTableReader inner;
        internal OleDbDataReader(DataTableReader reader) { inner = reader; }
        public bool Read() { return inner.Read(); }
        public object this[string name] { get { return inner[name]; } }
        public object this[int i] { get { return inner[i]; } }
        public bool IsClosed { get { return inner.IsClosed; } }
        public void Close() { inner.Close(); }
        public int FieldCount { get { return inner.FieldCount; } }
        public string GetName(int i) { return inner.GetName(i); }
    }
}
