/*
 * Generic data operations over any class-typed entity set, used by the seeder without depending on
 * a concrete context.
 */
using System.Collections.Generic;
using System.Linq;
namespace SqlServerWatcherEntities.DataAccess
{
	public interface IDataAccess
	{
		IQueryable<TModel> GetQuery<TModel>()where TModel : class;
		IList<TModel> FindAll<TModel>()where TModel : class;
		TModel Find<TModel>(object keyValues)where TModel : class;
		void Insert<TModel>(TModel entity)where TModel : class;
	}
}
