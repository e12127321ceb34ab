/*
 * Exposes generic query, list, lookup and add operations over entity sets of an injected context,
 * and takes ownership of that context by disposing it. Insert only adds to the set; nothing here
 * calls a save, so inserted rows reach the database only if something else saves the context.
 */
using System.Collections.Generic;
using SqlServerWatcherEntities.Model;
using System.Linq;
using System;
namespace SqlServerWatcherEntities.DataAccess
{
	public class DataAccess : IDataAccess
	{
		private readonly ISqlSessionLogEntities context;
		private bool disposed;
		public DataAccess(ISqlSessionLogEntities entities)
		{
			context = entities;
		}
		/// <summary>
		/// Passes false so a finalizer never touches the context, which may already have been
		/// finalized.
		/// </summary>
		~DataAccess()
		{
			Dispose(false);
		}
		public IQueryable<TModel> GetQuery<TModel>() where TModel : class
		{
			return context.Set<TModel>();
		}
		public IList<TModel> FindAll<TModel>() where TModel : class
		{
			return context.Set<TModel>().ToList();
		}
		public TModel Find<TModel>(object keyValues) where TModel : class
		{
			return context.Set<TModel>().Find(keyValues);
		}
		public void Insert<TModel>(TModel entity) where TModel : class
		{
			context.Set<TModel>().Add(entity);
		}
		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// The disposed flag makes repeated calls harmless, and the context is released only on an
		/// explicit Dispose call.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposed) {
				if (disposing)
					context.Dispose();
			}
			disposed = true;
		}
	}
}
