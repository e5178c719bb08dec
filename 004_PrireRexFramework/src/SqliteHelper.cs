/*
 * Runs one SQL string against an SQLite file in the program's base directory. Each call opens and
 * disposes its own connection, command and adapter, and returns whatever rows the adapter fills.
 */
using System;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;

namespace PrireRex.Framework
{
    /// <summary>
    /// 本地SQLite数据库(程序目录下的 {db}.db),保存报警、客户和区域
    /// </summary>
    public class SqliteHelper
    {
        /// <summary>
        /// 执行SQL语句,查询时返回结果,增删改时返回空表
        /// </summary>
        /// <param name="db">数据库名</param>
        /// <param name="sql">SQL语句</param>
        /// <param name="parameters">SQL参数</param>
        public static DataTable GetDBDataTable(string db, string sql, params SqliteParameter[] parameters)
        {
            string dbFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, db + ".db");
            DataTable dt = new DataTable();
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + dbFile))
            using (SqliteCommand cmd = new SqliteCommand(sql, conn))
            using (SqliteDataAdapter adapter = new SqliteDataAdapter(cmd))
            {
                // With no parameters given, the params array is empty and nothing is added.
                cmd.Parameters.AddRange(parameters);
                // Fill opens the closed connection itself and closes it again, so there is no
                // explicit Open; a statement with no result set leaves dt with no rows.
                adapter.Fill(dt);
            }
            return dt;
        }
    }
}
