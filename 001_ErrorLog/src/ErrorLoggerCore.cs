/*
 * Records one error as a row in a local SQL Server Compact database without making the caller
 * wait. The constructor stores six text values, and DoIt starts a BackgroundWorker whose DoWork
 * handler inserts them into the ErrorLog table with a parameterized command. Any exception in the
 * handler goes to CustomException instead of being rethrown.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Reflection;
using Microsoft.SqlServerCe.Client;
using Utilities;


namespace ErrorLog
{
    public class ErrorLoggerCore
    {
        /// <summary>
        /// These fields are set only in the constructor and read on the worker thread, so the
        /// values logged are fixed before DoIt runs.
        /// </summary>
        private readonly string _databaseName;
        private readonly string _errorMessage;
        private readonly string _objectName;
        private readonly string _objectType;
        private readonly string _operationText;
        private readonly string _serverName;

        public ErrorLoggerCore(string serverName, string databaseName, string objectType, string objectName, string operationText, string errorMessage)
        {
            _serverName = serverName;
            _databaseName = databaseName;
            _objectType = objectType;
            _objectName = objectName;
            _operationText = operationText;
            _errorMessage = errorMessage;
        }

        /// <summary>
        /// Performs the Error logging operation in a background thread.
        /// </summary>
        public void DoIt()
        {
            // DoIt returns once RunWorkerAsync has queued the work, so the caller gets no result
            // or exception from the insert.
            using (var bw = new BackgroundWorker())
            {
                bw.DoWork += BackgroundWorkerOnDoWork;
                bw.RunWorkerAsync();
            }
        }

        private void BackgroundWorkerOnDoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The path comes from the folder of the executing assembly, so the database file
                // must sit beside it; an assembly in C:\App gives
                // datasource=C:\App\ErrorLogDatabase.sdf.
                var connectionString = string.Format(@"datasource={0}",
                    new FileInfo(Assembly.GetExecutingAssembly().Location).DirectoryName + @"\ErrorLogDatabase.sdf");

                using (var sqlConnection = new SqlCeConnection(connectionString))
                {
                    sqlConnection.Open();
                    const string insertSql =
                        @"INSERT INTO [ErrorLog] (ServerName,DatabaseName,ObjectType,ObjectName,OperationText,ErrorMessage)" +
                        @"VALUES (@ServerName,@DatabaseName,@ObjectType,@ObjectName,@OperationText,@ErrorMessage)";

                    // Parameters keep the six values out of the SQL text, so quotes in an error
                    // message cannot change the statement.
                    using (var cmd = new SqlCeCommand(insertSql, sqlConnection))
                    {
                        cmd.Parameters.AddWithValue("@ServerName", _serverName);
                        cmd.Parameters.AddWithValue("@DatabaseName", _databaseName);
                        cmd.Parameters.AddWithValue("@ObjectType", _objectType);
                        cmd.Parameters.AddWithValue("@ObjectName", _objectName);
                        cmd.Parameters.AddWithValue("@OperationText", _operationText);
                        cmd.Parameters.AddWithValue("@ErrorMessage", _errorMessage);

                        cmd.CommandType = CommandType.Text;
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                // The row could not be written, so the failure is shown on the console instead.
                new CustomException().WriteException2Screen("Error Log", _serverName, _databaseName, ex);
            }
        }
    }
}
