/*
 * Context contract consumed by DataAccess, covering generic entity sets, change-tracking entries
 * and disposal.
 */
using System.Data.Entity.Infrastructure;
using SqlServerWatcherEntities.Model;
using System.Data.Entity;
using System;
namespace SqlServerWatcherEntities.Model
{
	public interface ISqlSessionLogEntities : IDisposable
	{
		IDbSet<TEntity> Set<TEntity>()where TEntity : class;
		DbEntityEntry Entry(object data);
	}
}
