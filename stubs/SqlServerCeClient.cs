// Replacement for SQL Server Compact's client, which these machines lack: only the members the
// project calls, handing on to SQLite, so each .sdf file is a SQLite database.
using System;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;

namespace Microsoft.SqlServerCe.Client
{
    /// <summary>
    /// Opens the database file named by datasource=PATH; a backslash in PATH is taken as the path
    /// separator, and a missing file is an error, as in SQL Server Compact.
    /// </summary>
    public class SqlCeConnection : IDisposable
    {
        internal readonly SQLiteConnection Inner;

        public SqlCeConnection(string connectionString)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            var path = ((string)builder["datasource"]).Replace('\\', Path.DirectorySeparatorChar);
            Inner = new SQLiteConnection(new SQLiteConnectionStringBuilder { DataSource = path, FailIfMissing = true }.ConnectionString);
        }

        public void Open()
        {
            Inner.Open();
        }

        public void Close()
        {
            Inner.Close();
        }

        public void Dispose()
        {
            Inner.Dispose();
        }
    }

    public class SqlCeCommand : IDisposable
    {
        internal readonly SQLiteCommand Inner;
        private SqlCeConnection _connection;

        public SqlCeCommand(string commandText)
        {
            Inner = new SQLiteCommand(commandText);
        }

        public SqlCeCommand(string commandText, SqlCeConnection connection) : this(commandText)
        {
            Connection = connection;
        }

        public SqlCeConnection Connection
        {
            get { return _connection; }
            set
            {
                _connection = value;
                Inner.Connection = value.Inner;
            }
        }

        public CommandType CommandType
        {
            get { return Inner.CommandType; }
            set { Inner.CommandType = value; }
        }

        public SQLiteParameterCollection Parameters
        {
            get { return Inner.Parameters; }
        }

        public int ExecuteNonQuery()
        {
            return Inner.ExecuteNonQuery();
        }

        public void Dispose()
        {
            Inner.Dispose();
        }
    }

    /// <summary>
    /// Fills a table with the declared column types (INT as Int32, DATETIME as DateTime), opening
    /// and closing the connection itself when it is not already open.
    /// </summary>
    public class SqlCeDataAdapter
    {
        public SqlCeCommand SelectCommand { get; set; }

        public int Fill(DataSet dataSet, string srcTable)
        {
            using (var adapter = new SQLiteDataAdapter(SelectCommand.Inner))
            {
                return adapter.Fill(dataSet, srcTable);
            }
        }
    }
}
