-- Schema of ConfigDatabase.sdf: the monitored instances, each captured every ExecSessionLogCheckInterval minutes.
CREATE TABLE Instance (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    InstanceName NVARCHAR(128),
    ExecSessionLogCheckInterval INT,
    ExecSessionLogLastCheck DATETIME,
    LastModifiedDate DATETIME
);
