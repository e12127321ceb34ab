/*
 * Entity Framework 6 database-first context whose connection string is looked up by name in
 * configuration. Its two explicit interface members route Set and Entry to the base DbContext, so
 * DataAccess can work against ISqlSessionLogEntities.
 */
namespace SqlServerWatcherEntities.Model
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;

    public class ExecSessionLogDatabaseEntities : DbContext, ISqlSessionLogEntities
    {
        public ExecSessionLogDatabaseEntities()
            : base("name=ExecSessionLogDatabaseEntities")
        {
        }

        /// <summary>
        /// Throwing here stops code-first model building, so the model has to come from the mapping
        /// that the named connection string refers to.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }

        public DbSet<ExecSessionLog> ExecSessionLog { get; set; }

        /// <summary>
        /// DbSet implements IDbSet, so the base set is returned unchanged.
        /// </summary>
        IDbSet<TEntity> ISqlSessionLogEntities.Set<TEntity>()
        {
            return Set<TEntity>();
        }

        DbEntityEntry ISqlSessionLogEntities.Entry(object data)
        {
            return Entry(data);
        }
    }
}
