/*
 * Wraps MySQL access in calls that return bool. Each call opens its own connection from
 * config.Get_connstr(), runs one statement and disposes the connection, so calls share no state.
 * Sql_dataset is the base for the three string helpers, which reduce its first table to one cell,
 * the first row or the first column. Every exception becomes false, so callers get no error
 * detail.
 */
using System.Data;
using MySql.Data.MySqlClient;

namespace Usb_Server
{
    /// <summary>
    /// 数据库访问。每次调用都用 config.Get_connstr() 新开连接, 任何失败都返回 false。
    /// 新写的 SQL 用参数传值 (args)。
    /// </summary>
    public class Mysql
    {
        //查询结果填入 ds
        public bool Sql_dataset(out DataSet ds, string sql, params MySqlParameter[] args)
        {
            ds = new DataSet();
            try
            {
                using (MySqlConnection conn = new MySqlConnection(config.Get_connstr()))
                using (MySqlDataAdapter da = new MySqlDataAdapter(sql, conn))
                {
                    da.SelectCommand.Parameters.AddRange(args);
                    // Fill opens and closes the connection itself, so no explicit Open is needed
                    // here, unlike in Sql_execute.
                    da.Fill(ds);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        //第一行第一列, 没有行时为 ""
        public bool Sql_str(out string s, string sql)
        {
            string[] strs;
            bool ok = Sql_strs(out strs, sql);
            // When the query fails, Sql_strs leaves strs as an empty array, so s is "" and false
            // is returned.
            s = strs.Length > 0 ? strs[0] : "";
            return ok;
        }

        //第一行的每一列, 没有行时每一列都为 ""
        public bool Sql_strs(out string[] s, string sql)
        {
            DataSet ds;
            s = new string[0];
            // A failed query returns false with s empty. A query that has columns but no rows
            // returns true with one "" per column.
            if (!Sql_dataset(out ds, sql) || ds.Tables.Count == 0)
            {
                return false;
            }
            DataTable dt = ds.Tables[0];
            s = new string[dt.Columns.Count];
            for (int i = 0; i < s.Length; i++)
            {
                s[i] = dt.Rows.Count > 0 ? dt.Rows[0][i].ToString() : "";
            }
            return true;
        }

        //每一行的第一列
        public bool Sql_strs_column(out string[] s, string sql)
        {
            DataSet ds;
            s = new string[0];
            if (!Sql_dataset(out ds, sql) || ds.Tables.Count == 0)
            {
                return false;
            }
            DataTable dt = ds.Tables[0];
            s = new string[dt.Rows.Count];
            for (int i = 0; i < s.Length; i++)
            {
                // DBNull cells become "" through ToString.
                s[i] = dt.Rows[i][0].ToString();
            }
            return true;
        }

        //执行语句
        public bool Sql_execute(string sql, params MySqlParameter[] args)
        {
            try
            {
                using (MySqlConnection conn = new MySqlConnection(config.Get_connstr()))
                using (MySqlCommand cmd = new MySqlCommand(sql, conn))
                {
                    cmd.Parameters.AddRange(args);
                    // The command does not open the connection itself, so it is opened here before
                    // ExecuteNonQuery.
                    conn.Open();
                    cmd.ExecuteNonQuery();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
