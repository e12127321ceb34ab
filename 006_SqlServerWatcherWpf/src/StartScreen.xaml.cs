/*
 * StartWindow is the entry window: Start shows it and Stop closes it. Its button handler seeds the
 * database. It builds a context, a DataAccess and a DataSeeder over the file system, passes the
 * path of an XML file, and then saves the context.
 */
using System.Windows;
using SqlServerWatcherWpf.MyShell;
using SqlServerWatcherEntities.DataAccess;
using SqlServerWatcherEntities.Model;
using SqlServerWatcherEntities.FileSystem;
using System.IO;
using SqlServerWatcherEntities.DataSeeding;

namespace SqlServerWatcherWpf
{
    /// <summary>
    /// Interaction logic for StartScreen.xaml
    /// </summary>
    public partial class StartWindow : Window, IEntryWindow
    {
        public StartWindow()
        {
            InitializeComponent();
        }

        public void Start()
        {
            Show();
        }

        public void Stop()
        {
            Close();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            using var context = new ExecSessionLogDatabaseEntities();
            var fileSystem = new FileSystem();
            var dataAccess = new DataAccess(context);
            var dataSeeder = new DataSeeder(dataAccess, fileSystem);
            string currentPath = Directory.GetCurrentDirectory();
            // The path is built from the current working directory, not the folder of the
            // executable, so starting the program from another directory changes which file is
            // read.
            string filePath = Path.Combine(currentPath, @"DataSeeding\DataToBeInserted.xml");

            dataSeeder.AddDummyEntriesToDatabase(filePath);
            // SaveChanges runs on the same context that was given to DataAccess, after seeding and
            // before the using disposes it.
            context.SaveChanges();
        }
    }
}
