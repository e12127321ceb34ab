using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using Xunit;

// The databases sit beside the test assembly and are shared, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Reads and writes the SQLite files beside the test assembly; values are bound as @p0, @p1, ...
    /// </summary>
    internal static class Database
    {
        public static string PathOf(string file)
        {
            return Path.Combine(AppContext.BaseDirectory, file);
        }

        public static void Execute(string file, string sql, params object[] values)
        {
            using (var connection = new SQLiteConnection("Data Source=" + PathOf(file)))
            using (var command = new SQLiteCommand(sql, connection))
            {
                for (var i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        public static DataTable Query(string file, string sql, params object[] values)
        {
            using (var connection = new SQLiteConnection("Data Source=" + PathOf(file) + ";FailIfMissing=True"))
            using (var adapter = new SQLiteDataAdapter(sql, connection))
            {
                for (var i = 0; i < values.Length; i++)
                    adapter.SelectCommand.Parameters.AddWithValue("@p" + i, values[i]);
                var table = new DataTable();
                adapter.Fill(table);
                return table;
            }
        }

        /// <summary>
        /// Polls until the query returns at least the given number of rows, or 20 s have passed.
        /// </summary>
        public static DataTable WaitForRows(int count, string file, string sql, params object[] values)
        {
            var deadline = DateTime.Now.AddSeconds(20);
            var table = Query(file, sql, values);
            while (table.Rows.Count < count && DateTime.Now < deadline)
            {
                System.Threading.Thread.Sleep(100);
                table = Query(file, sql, values);
            }
            return table;
        }
    }
}
