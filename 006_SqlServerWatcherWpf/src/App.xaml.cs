using System.Data.Common;
using System.Data.SQLite;

namespace SqlServerWatcherWpf
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        /// <summary>
        /// .NET reads no DbProviderFactories from App.config, so the SQLite factory that the
        /// ExecSessionLogDatabaseEntities connection string names is registered here, once.
        /// </summary>
        public App()
        {
            DbProviderFactories.RegisterFactory("System.Data.SQLite", SQLiteFactory.Instance);
        }
    }
}
