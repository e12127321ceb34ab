// Plain stand-in for a monitored SQL Server instance, which these machines lack. The instance
// named N (the connection string's Data Source) is the SQLite file N.db in the program's folder,
// made from SqlServerInstance.sql; its Session table holds the sessions that instance is running,
// as the session query would return them, so the query text itself is not run.
using System;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;

namespace System.Data.SqlClient
{
    public class SqlConnection
    {
        public SqlConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string ConnectionString { get; private set; }

        internal string DatabaseFile
        {
            get
            {
                var builder = new DbConnectionStringBuilder { ConnectionString = ConnectionString };
                return Path.Combine(AppContext.BaseDirectory, builder["Data Source"] + ".db");
            }
        }
    }

    public class SqlCommand
    {
        public SqlCommand(string commandText)
        {
        }

        public SqlConnection Connection { get; set; }
    }

    public class SqlDataAdapter
    {
        public SqlCommand SelectCommand { get; set; }

        /// <summary>
        /// An instance with no file fails as an unreachable server does.
        /// </summary>
        public int Fill(DataTable dataTable)
        {
            var file = SelectCommand.Connection.DatabaseFile;
            using (var connection = new SQLiteConnection(new SQLiteConnectionStringBuilder { DataSource = file, FailIfMissing = true }.ConnectionString))
            using (var adapter = new SQLiteDataAdapter("SELECT * FROM Session ORDER BY SessionId", connection))
            {
                return adapter.Fill(dataTable);
            }
        }
    }
}
