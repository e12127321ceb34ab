-- Schema of ErrorLogDatabase.sdf: one row for each failure that ErrorLoggerCore writes.
CREATE TABLE ErrorLog (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    ServerName NVARCHAR(128),
    DatabaseName NVARCHAR(128),
    ObjectType NVARCHAR(128),
    ObjectName NVARCHAR(128),
    OperationText NVARCHAR(128),
    ErrorMessage NTEXT
);
