/*
 * Polls the local ConfigDatabase.sdf in an endless loop and, every 30 seconds, starts a
 * session-log capture for each listed SQL Server instance whose check interval has run out. DoIt
 * returns without waiting, so the loop does not wait for any capture to finish.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Microsoft.SqlServerCe.Client;
using System.Data;

namespace ExecSessionLog
{
    public class ExecSessionLogger
    {
        public void ExecSessionLoggerStarter()
        {
            while (true)
            {
                var connStr = new FileInfo(Assembly.GetExecutingAssembly().Location).DirectoryName + @"\ConfigDatabase.sdf";

                var sda = new SqlCeDataAdapter
                              {
                                  SelectCommand = new SqlCeCommand(
                                      "SELECT Id,InstanceName, ExecSessionLogCheckInterval, ExecSessionLogLastCheck, LastModifiedDate FROM Instance")
                              };
                sda.SelectCommand.CommandType = CommandType.Text;
                sda.SelectCommand.Connection = new SqlCeConnection("datasource=" + connStr);

                var dataset = new DataSet();
                sda.Fill(dataset, "Instance");

                foreach (DataRow row in dataset.Tables["Instance"].Rows)
                {
                    var execSessionLogLastCheck = (DateTime)row["ExecSessionLogLastCheck"];
                    // An instance is due once its last check plus the interval in minutes is at or
                    // before now. With a last check at 10:00 and an interval of 15, it is skipped
                    // at 10:14 and run at 10:15.
                    if (execSessionLogLastCheck.AddMinutes((int) row["ExecSessionLogCheckInterval"]) > DateTime.Now)
                        continue;

                    var execSessionLogger = new ExecSessionLoggerCore(row["InstanceName"].ToString());
                    execSessionLogger.DoIt();
                }
                sda.SelectCommand.Connection.Close();

                // Because of this pause, a due instance can start up to about 30 seconds late.
                Thread.Sleep(30000);
            }
        }
    }}
