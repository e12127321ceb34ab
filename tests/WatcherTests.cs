using System;
using System.IO;
using System.Threading;
using ExecSessionLog;
using Xunit;

namespace Tests
{
    public class WatcherTests
    {
        private const string InsertSession =
            "INSERT INTO Session (SessionId, SessionStatus, LoginName, BlockingSessionId, DatabaseName, CpuTime, LastWrite, WaitType, WaitTime, ExecutingStatement, LastModifiedDate) " +
            "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10)";

        private static void MakeStandIn(string instanceName, params object[][] sessions)
        {
            var file = instanceName + ".db";
            File.Delete(Database.PathOf(file));
            Database.Execute(file, File.ReadAllText(Database.PathOf("SqlServerInstance.sql")));
            foreach (var session in sessions)
                Database.Execute(file, InsertSession, session);
        }

        [Fact]
        public void FirstPassCapturesEachDueInstanceAndRecordsItsCheck()
        {
            var longAgo = new DateTime(2000, 1, 1);
            Database.Execute("ConfigDatabase.sdf", "DELETE FROM Instance");
            // Both values of each row are bound as @p1. The test expects no rows from
            // NotDueServer, whose last check lies a day ahead, and no file exists for
            // MissingServer.
            foreach (var instance in new[] { new object[] { "DueServer", longAgo }, new object[] { "NotDueServer", DateTime.Now.AddDays(1) }, new object[] { "MissingServer", longAgo } })
                Database.Execute("ConfigDatabase.sdf",
                    "INSERT INTO Instance (InstanceName, ExecSessionLogCheckInterval, ExecSessionLogLastCheck, LastModifiedDate) VALUES (@p0, 15, @p1, @p1)", instance);
            Database.Execute("ExecSessionLogDatabase.sdf", "DELETE FROM ExecSessionLog");
            Database.Execute("ErrorLogDatabase.sdf", "DELETE FROM ErrorLog");
            MakeStandIn("DueServer",
                new object[] { 53, "running", "report", 0, "Sales", 1520, null, "PAGEIOLATCH_SH", 340, "SELECT 1", DateTime.Now },
                new object[] { 61, "suspended", "etl", 53, "Sales", 87, new DateTime(2026, 12, 1, 9, 14, 55), "LCK_M_U", 12800, "UPDATE 2", DateTime.Now });
            MakeStandIn("NotDueServer", new object[] { 70, "running", "sa", 0, "Stock", 5, null, null, 0, "SELECT 3", DateTime.Now });
            File.Delete(Database.PathOf("MissingServer.db"));
            var started = DateTime.Now;

            // The thread is a background thread, so it cannot keep the test process alive once the
            // assertions finish.
            new Thread(() => new ExecSessionLogger().ExecSessionLoggerStarter()) { IsBackground = true }.Start();

            var errors = Database.WaitForRows(1, "ErrorLogDatabase.sdf", "SELECT ServerName, OperationText FROM ErrorLog");
            // Only a check time at or after one second before started counts, so the year-2000
            // value set above cannot satisfy the wait.
            var check = Database.WaitForRows(1, "ConfigDatabase.sdf",
                "SELECT ExecSessionLogLastCheck FROM Instance WHERE InstanceName = 'DueServer' AND ExecSessionLogLastCheck >= @p0", started.AddSeconds(-1));
            var rows = Database.Query("ExecSessionLogDatabase.sdf",
                "SELECT ServerName, SessionId, BlockingSessionId, WaitTime, LastWrite, SessionLogSetId FROM ExecSessionLog ORDER BY SessionId");

            Assert.Equal(new object[] { "MissingServer", "ExecSessionLoggerCore" }, ((System.Data.DataRow)Assert.Single(errors.Rows)).ItemArray);
            Assert.InRange((DateTime)check.Rows[0][0], started.AddSeconds(-1), DateTime.Now);
            Assert.Equal(2, rows.Rows.Count);
            // The [..5] range leaves out SessionLogSetId, which is checked below. Session 53's
            // null LastWrite comes back as DBNull.
            Assert.Equal(new object[] { "DueServer", 53, 0, 340, DBNull.Value }, rows.Rows[0].ItemArray[..5]);
            Assert.Equal(new object[] { "DueServer", 61, 53, 12800, new DateTime(2026, 12, 1, 9, 14, 55) }, rows.Rows[1].ItemArray[..5]);
            // The two sessions captured in one pass share a SessionLogSetId.
            Assert.Equal(rows.Rows[0]["SessionLogSetId"], rows.Rows[1]["SessionLogSetId"]);
        }
    }
}
