using Ninject.Modules;
using SqlServerWatcherEntities.DataAccess;
using SqlServerWatcherEntities.Model;

namespace SqlServerWatcherWpf.MyShell
{
    /// <summary>
    /// Specifies the implementation for services used in modules and inside the module layer.
    /// </summary>
    public class ClientBindings : NinjectModule
    {
        /// <summary>
        /// Maps the data-access interfaces to their Entity Framework implementations when a kernel
        /// loads this module.
        /// </summary>
        public override void Load()
        {
            Bind<IDataAccess>().To<SqlServerWatcherEntities.DataAccess.DataAccess>();
            Bind<ISqlSessionLogEntities>().To<ExecSessionLogDatabaseEntities>();
        }
    }
}
