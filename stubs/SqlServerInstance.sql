-- Stand-in for a monitored SQL Server instance named N: a SQLite file N.db in the program's folder.
-- Its one table holds the sessions that instance is running, in the columns of the session query's result.
CREATE TABLE Session (
    SessionId INT,
    SessionStatus NVARCHAR(30),
    LoginName NVARCHAR(128),
    HostName NVARCHAR(128),
    BlockingSessionId INT,
    DatabaseName NVARCHAR(128),
    CommandType NVARCHAR(32),
    CpuTime INT,
    Reads INT,
    Writes INT,
    LastWrite DATETIME,
    ProgramName NVARCHAR(128),
    WaitType NVARCHAR(60),
    WaitTime INT,
    LastWaitType NVARCHAR(60),
    WaitResource NVARCHAR(256),
    TransactionIsolationLevel NVARCHAR(20),
    ObjectName NVARCHAR(128),
    ExecutingStatement NTEXT,
    QueryPlan NTEXT,
    LastModifiedDate DATETIME
);
