/*
 * Wraps one static SQLite connection to a file in the working directory. Each call opens the
 * connection if it is needed, runs one statement inside its own transaction and commits. Any
 * exception is logged through Loger.Print and swallowed, so callers never see a failure.
 * DeleteDatabase closes and clears the connection, and the next call recreates it.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Data.SQLite;

namespace SELDELIA.Util
{
    internal class DbSqlite
    {
        /// <summary>
        /// Combining with "" yields just the current directory.
        /// </summary>
        private static string DbPath = Path.Combine(Environment.CurrentDirectory, "");
        private static SQLiteConnection connection = CreateDatabaseConnection();

        private static SQLiteConnection CreateDatabaseConnection(string dbName = null)
        {
            if (!string.IsNullOrEmpty(DbPath) && !Directory.Exists(DbPath)) Directory.CreateDirectory(DbPath);
            // The default file name is data.dll.
            dbName = dbName ?? "data.dll"; // 数据库名称        
            string strDb = Path.Combine(DbPath, dbName);
            return new SQLiteConnection("DataSource = " + strDb);
        }

        private static void Open()
        {
            // Rebuilds the connection after DeleteDatabase has set it to null.
            connection = connection ?? CreateDatabaseConnection();
            if (connection.State != ConnectionState.Open)
            {
                connection.Open();
            }
        }

        public static void ExecuteNonQuery(string sql, params SQLiteParameter[] parameters)
        {
            try
            {
                Open();
                // On an exception, Commit is skipped and disposing the transaction rolls the
                // statement back.
                using (SQLiteTransaction transaction = connection.BeginTransaction())
                {
                    using (SQLiteCommand dbcmd = connection.CreateCommand())
                    {
                        dbcmd.CommandText = sql;
                        dbcmd.Parameters.AddRange(parameters);
                        //创建一个命令对象
                        dbcmd.ExecuteNonQuery();
                    }
                    transaction.Commit();
                }
            }
            catch (Exception)
            {
                Loger.Print("ExecuteNonQuery error," + sql);
            }
        }

        public static ArrayList ExecuteQuery(string sql)
        {
            ArrayList arrayList = new ArrayList();
            try
            {
                Open();
                using (SQLiteTransaction transaction = connection.BeginTransaction())
                {
                    using (SQLiteCommand dbcmd = connection.CreateCommand())
                    {
                        dbcmd.CommandText = sql;
                        SQLiteDataAdapter sda = new SQLiteDataAdapter(dbcmd);
                        DataTable dt = new DataTable();
                        sda.Fill(dt);
                        foreach (DataRow dr in dt.Rows)
                        {
                            // Each row is added as its ItemArray object[], with DBNull for NULL
                            // columns.
                            arrayList.Add(dr.ItemArray);

                        }

                    }
                    transaction.Commit();
                }
            }
            catch (Exception)
            {
                Loger.Print("ExecuteNonQuery error," + sql);
            }
            // After a failure, the list holds whatever rows were added before it, usually none.
            return arrayList;
        }

        public static void DeleteDatabase(string dbName)
        {
            string strdb = Path.Combine(DbPath, dbName);
            connection.Close();
            connection = null;
            // Forces collection and finalizers so released connection objects let go of the file
            // before File.Delete.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            File.Delete(strdb);
        }
    }
}
