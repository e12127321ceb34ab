/*
 * Takes a snapshot of the active sessions on one SQL Server instance and appends it to the local
 * ExecSessionLogDatabase.sdf. DoIt hands the work to a BackgroundWorker. The worker reads the
 * server's session views into an in-memory table, writes each row to the log database under one
 * shared set id, and then stamps ExecSessionLogLastCheck for the instance in ConfigDatabase.sdf.
 * Failures go to ErrorLoggerCore instead of being thrown. The stamp is written only after every
 * row is stored, so a failed capture leaves the instance due again on the next polling pass.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using ErrorLog;
using System.IO;
using System.Reflection;
using Microsoft.SqlServerCe.Client;
using Utilities;
using System.Data;

namespace ExecSessionLog
{
    public class ExecSessionLoggerCore
    {
        /// <summary>
        /// Holds the RawSessionLog table. The worker fills it from the server and then walks it to
        /// build the inserts, and it lives as long as this object.
        /// </summary>
        private readonly DataSet _ds;
        /// <summary>
        /// Serves as the Data Source of the connection to the monitored server and as the
        /// ServerName stored with every row. It is also matched against Instance.InstanceName when
        /// the last check is stamped.
        /// </summary>
        public string InstanceName;

        public ExecSessionLoggerCore(string sqlServerInstanceName)
        {
            _ds = new DataSet();
            InstanceName = sqlServerInstanceName;
        }

        /// <summary>
        /// Runs the capture on a thread-pool thread and returns at once, so the caller gets no
        /// result and no exception. The outcome shows only in the log database, the error log and
        /// the last-check stamp.
        /// </summary>
        public void DoIt()
        {
            using (var backgroundWorker = new BackgroundWorker())
            {
                backgroundWorker.DoWork += BackgroundWorkerOnDoWork;
                backgroundWorker.RunWorkerAsync();
            }            
        }

        private void BackgroundWorkerOnDoWork(object sender, DoWorkEventArgs e)
        {
            // Connects to master with the Windows identity of the running process.
            string connStr = "Data Source=" + InstanceName + ";Initial Catalog=master; Integrated Security=True";

            try
            {
                // Clearing an existing table keeps rows from an earlier run on this object out of
                // this one. Adding a table whose name is already present would throw a
                // DuplicateNameException.
                if (_ds.Tables.Contains("RawSessionLog"))
                {
                    _ds.Tables["RawSessionLog"].Clear();
                }
                else
                {
                    _ds.Tables.Add("RawSessionLog");
                }

                // DB_NAME of a NULL database_id is NULL, and comparing NULL with 'master' is not
                // true, so the WHERE drops sessions with no current request despite the LEFT JOIN.
                // It also drops sessions that have used no CPU. The statement offsets are byte
                // positions in Unicode text: a start of 20 and an end of 60 give SUBSTRING(text,
                // 11, 20), and an end of -1 means the rest of the batch.
                var sda = new SqlDataAdapter
                              {
                                  SelectCommand = new SqlCommand(
                                      @"SELECT  des.session_id					        SessionId,
                                            des.status									        SessionStatus,
                                            des.login_name								        LoginName,
                                            des.[HOST_NAME]								        HostName,
                                            der.blocking_session_id					        BlockingSessionId,
                                            DB_NAME(der.database_id)				        DatabaseName,
                                            der.command									        CommandType,
                                            des.cpu_time								        CpuTime,
                                            des.reads									        Reads,
                                            des.writes									        Writes,
                                            dec.last_write								        LastWrite,
                                            des.[program_name]							        ProgramName,
                                            der.wait_type								        WaitType,
                                            der.wait_time								        WaitTime,
                                            der.last_wait_type							        LastWaitType,
                                            der.wait_resource							        WaitResource,
                                            CASE des.transaction_isolation_level
                                                WHEN 0 THEN 'Unspecified'
                                                WHEN 1 THEN 'ReadUncommitted'
                                                WHEN 2 THEN 'ReadCommitted'
                                                WHEN 3 THEN 'Repeatable'
                                                WHEN 4 THEN 'Serializable'
                                                WHEN 5 THEN 'Snapshot'
                                            END AS									        TransactionIsolationLevel,
                                            OBJECT_NAME(dest.objectid, der.database_id)     ObjectName ,
                                            SUBSTRING(dest.text, der.statement_start_offset / 2 + 1,
                                            ( CASE WHEN der.statement_end_offset = -1
                                            THEN DATALENGTH(dest.text)
                                            ELSE der.statement_end_offset
                                            END - der.statement_start_offset ) / 2)         ExecutingStatement ,
                                            deqp.query_plan								        QueryPlan,
                                            GETDATE()                                       LastModifiedDate
                                            FROM    sys.dm_exec_sessions des
                                            LEFT JOIN sys.dm_exec_requests der
                                            ON des.session_id = der.session_id
                                            LEFT JOIN sys.dm_exec_connections dec
                                            ON des.session_id = dec.session_id
                                            CROSS APPLY sys.dm_exec_sql_text(der.sql_handle) dest
                                            CROSS APPLY sys.dm_exec_query_plan(der.plan_handle) deqp
                                            WHERE DB_NAME(der.database_id) <> 'master' AND des.cpu_time <> 0
                                            ORDER BY des.session_id")
                              };
                // The connection is handed over closed, so Fill opens it and closes it again
                // itself.
                sda.SelectCommand.Connection = new SqlConnection(connStr);

                sda.Fill(_ds.Tables["RawSessionLog"]);

                var customEx = new CustomException();
                customEx.WriteInfoScreen("SQL Server Session Log", InstanceName, "");

                // One id per run ties together all rows from this snapshot, so a set can be read
                // back as one moment across sessions.
                Guid execSessionLogSetId = Guid.NewGuid();
                foreach (DataRow row in _ds.Tables["RawSessionLog"].Rows)
                {
                    // Each row opens its own connection to the log database. If an insert fails
                    // partway through, the rows already written stay stored, and the last-check
                    // stamp is skipped.
                    var connectionStr = new FileInfo(Assembly.GetExecutingAssembly().Location).DirectoryName + @"\ExecSessionLogDatabase.sdf";
                    using (var con = new SqlCeConnection("datasource=" + connectionStr))
                    {
                        con.Open();
                        using (var cmd = new SqlCeCommand(@"INSERT INTO [ExecSessionLog] (BlockingSessionId,CommandType,CpuTime,DatabaseName,ExecutingStatement,HostName,LastModifiedDate,LastWaitType,LastWrite,LoginName,ObjectName,ProgramName,QueryPlan,Reads,ServerName,SessionId,SessionStatus,SessionLogSetId,TransactionIsolationLevel,WaitResource,WaitTime,WaitType,Writes)VALUES (@BlockingSessionId,@CommandType,@CpuTime,@DatabaseName,@ExecutingStatement,@HostName,@LastModifiedDate,@LastWaitType,@LastWrite,@LoginName,@ObjectName,@ProgramName,@QueryPlan,@Reads,@ServerName,@SessionId,@SessionStatus,@SessionLogSetId,@TransactionIsolationLevel,@WaitResource,@WaitTime,@WaitType,@Writes)", con))
                        {
                            cmd.Parameters.AddWithValue("@BlockingSessionId", row["BlockingSessionId"]);
                            cmd.Parameters.AddWithValue("@CommandType", row["CommandType"]);
                            cmd.Parameters.AddWithValue("@CpuTime", row["CpuTime"]);
                            cmd.Parameters.AddWithValue("@DatabaseName", row["DatabaseName"]);
                            cmd.Parameters.AddWithValue("@ExecutingStatement", row["ExecutingStatement"]);
                            cmd.Parameters.AddWithValue("@HostName", row["HostName"]);
                            cmd.Parameters.AddWithValue("@LastModifiedDate", row["LastModifiedDate"]);
                            cmd.Parameters.AddWithValue("@LastWaitType", row["LastWaitType"]);
                            if (!row["LastWrite"].Equals(null)) cmd.Parameters.AddWithValue("@LastWrite", row["LastWrite"]);
                            cmd.Parameters.AddWithValue("@LoginName", row["LoginName"]);
                            if (!row["ObjectName"].Equals(null)) cmd.Parameters.AddWithValue("@ObjectName", row["ObjectName"]);
                            cmd.Parameters.AddWithValue("@ProgramName", row["ProgramName"]);
                            if (!row["QueryPlan"].Equals(null)) cmd.Parameters.AddWithValue("@QueryPlan", row["QueryPlan"]);
                            cmd.Parameters.AddWithValue("@Reads", row["Reads"]);
                            // ServerName comes from the configured instance name, not from the
                            // query, so it matches how the instance is listed in
                            // ConfigDatabase.sdf.
                            cmd.Parameters.AddWithValue("@ServerName", InstanceName);
                            cmd.Parameters.AddWithValue("@SessionId", row["SessionId"]);
                            cmd.Parameters.AddWithValue("@SessionStatus", row["SessionStatus"]);
                            cmd.Parameters.AddWithValue("@SessionLogSetId", execSessionLogSetId);
                            cmd.Parameters.AddWithValue("@TransactionIsolationLevel", row["TransactionIsolationLevel"]);
                            cmd.Parameters.AddWithValue("@WaitResource", row["WaitResource"]);
                            cmd.Parameters.AddWithValue("@WaitTime", row["WaitTime"]);
                            if (!row["WaitType"].Equals(null)) cmd.Parameters.AddWithValue("@WaitType", row["WaitType"]);
                            cmd.Parameters.AddWithValue("@Writes", row["Writes"]);

                            cmd.CommandType = CommandType.Text;
                            cmd.ExecuteNonQuery();
                        }
                    }
                }

                // This is reached only after every row is stored. The next polling pass then
                // measures the interval from this moment.
                UpdateInstanceLastCheck(InstanceName);
            }
            catch (Exception ex)
            {
                // The inner exception, when present, is logged instead of its wrapper. The
                // exception stops here, so the worker ends normally and the instance stays due for
                // a retry.
                var errorLogger = new ErrorLoggerCore(InstanceName, null, null, null, "ExecSessionLoggerCore", (ex.InnerException ?? ex).ToString());
                errorLogger.DoIt();
            }
        }

        /// <summary>
        /// Stamps the local time of a finished capture on the instance's config row. The polling
        /// loop compares this value with DateTime.Now, so both sides use the same local clock. If
        /// the update fails, the method logs the error and returns false instead of throwing.
        /// </summary>
        private bool UpdateInstanceLastCheck(string instanceName)
        {
            try
            {
                var connStr = new FileInfo(Assembly.GetExecutingAssembly().Location).DirectoryName + @"\ConfigDatabase.sdf";
                using (var con = new SqlCeConnection("datasource=" + connStr))
                {
                    con.Open();
                    using (var cmd = new SqlCeCommand("UPDATE Instance SET ExecSessionLogLastCheck = @ExecSessionLogLastCheck WHERE InstanceName = @InstanceName", con))
                    {
                        cmd.Parameters.AddWithValue("@ExecSessionLogLastCheck", DateTime.Now);
                        cmd.Parameters.AddWithValue("@InstanceName", instanceName);
                        cmd.CommandType = CommandType.Text;
                        cmd.ExecuteNonQuery();
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Errors from the stamp are logged under the same source name as capture errors,
                // so both kinds appear together in the error log.
                var errorLogger = new ErrorLoggerCore(InstanceName, null, null, null, "ExecSessionLoggerCore", (ex.InnerException ?? ex).ToString());
                errorLogger.DoIt();
                return false;
            }
        }
    }
}
