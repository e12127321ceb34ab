/*
 * Checks that ErrorLoggerCore.DoIt stores one row in ErrorLogDatabase.sdf holding the five values
 * passed before the message.
 */
using System;
using ErrorLog;
using Xunit;

namespace Tests
{
    public class ErrorLogTests
    {
        [Fact]
        public void DoItWritesOneRowWithTheGivenValues()
        {
            // The GUID makes the message unique, so the query finds only this run's row even when
            // older rows remain.
            var message = "failure " + Guid.NewGuid();

            new ErrorLoggerCore("Server1", "Db1", "Table", "Orders", "Read orders", message).DoIt();

            var rows = Database.WaitForRows(1, "ErrorLogDatabase.sdf",
                "SELECT ServerName, DatabaseName, ObjectType, ObjectName, OperationText FROM ErrorLog WHERE ErrorMessage = @p0", message);
            Assert.Single(rows.Rows);
            Assert.Equal(new object[] { "Server1", "Db1", "Table", "Orders", "Read orders" }, rows.Rows[0].ItemArray);
        }
    }
}
