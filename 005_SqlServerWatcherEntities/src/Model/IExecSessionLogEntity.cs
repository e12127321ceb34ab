/*
 * Subset of session log properties that ExecSessionLog implements: identifiers, login, host, wait
 * time and server name.
 */
using System;
namespace SqlServerWatcherEntities.Model
{
	public interface IExecSessionLogEntity
	{
		int Id {
			get;
			set;
		}
		Nullable<System.Guid> SessionLogSetId {
			get;
			set;
		}
		Nullable<int> SessionId {
			get;
			set;
		}
		string LoginName {
			get;
			set;
		}
		string HostName {
			get;
			set;
		}
		Nullable<int> WaitTime {
			get;
			set;
		}
		string ServerName {
			get;
			set;
		}
	}
}
