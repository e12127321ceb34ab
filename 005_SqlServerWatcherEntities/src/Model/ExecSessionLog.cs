/*
 * Entity for one captured snapshot of a SQL Server session: identity, login, host, blocking
 * session, CPU, reads, writes, waits, isolation level and the executing statement. Instances are
 * stored through the context's ExecSessionLog set and can be round-tripped through XML by the
 * seeder.
 */
using System;

namespace SqlServerWatcherEntities.Model
{
    public class ExecSessionLog : IExecSessionLogEntity
    {
        /// <summary>
        /// Under Entity Framework convention, a property named Id serves as the primary key.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Nullable types let absent values stay null in both the database and XML rather than
        /// defaulting to zero or an empty Guid.
        /// </summary>
        public Nullable<System.Guid> SessionLogSetId { get; set; }

        public Nullable<int> SessionId { get; set; }

        public string SessionStatus { get; set; }

        public string LoginName { get; set; }

        public string HostName { get; set; }

        public Nullable<int> BlockingSessionId { get; set; }

        public string ServerName { get; set; }

        public string DatabaseName { get; set; }

        public string CommandType { get; set; }

        public Nullable<int> CpuTime { get; set; }

        public Nullable<int> Reads { get; set; }

        public Nullable<int> Writes { get; set; }

        public Nullable<System.DateTime> LastWrite { get; set; }

        public string ProgramName { get; set; }

        public string WaitType { get; set; }

        public Nullable<int> WaitTime { get; set; }

        public string LastWaitType { get; set; }

        public string WaitResource { get; set; }

        public string TransactionIsolationLevel { get; set; }

        public string ObjectName { get; set; }

        public string ExecutingStatement { get; set; }

        public Nullable<System.DateTime> LastModifiedDate { get; set; }
    }
}
