/*
 * The splash window builds a Ninject kernel on a separate STA thread, binding IDataAccess to
 * DataAccess and IEntryWindow to StartWindow. When the bindings are set, it passes control back to
 * its own dispatcher, which resolves and starts the entry window and then closes the splash.
 */
using System.Windows;
using SqlServerWatcherWpf.MyShell;
using SqlServerWatcherEntities.DataAccess;
using SqlServerWatcherEntities.Model;
using Ninject;

namespace SqlServerWatcherWpf
{
    /// <summary>
    /// Interaction logic for SplashScreen.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            InitializeKernel();
        }

        private void InitializeKernel()
        {
            // start Ninject kernel loading on a thread
            var ninjectThread = new System.Threading.Thread(() =>
            {
                //Create the Kernel.
                IKernel kernel = new StandardKernel();

                kernel.Bind<IDataAccess>().To<SqlServerWatcherEntities.DataAccess.DataAccess>();
                kernel.Bind<IEntryWindow>().To<StartWindow>();

                //Show the shell view when done
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new System.Windows.Threading.DispatcherOperationCallback(delegate
                    {
                        // The entry window is shown before the splash is closed.
                        kernel.Get<IEntryWindow>().Start();
                        Close();
                        return null;
                    }), null);
            });
            ninjectThread.Name = "Ninject Kernel Loader";
            ninjectThread.SetApartmentState(System.Threading.ApartmentState.STA);
            // As a background thread, it does not keep the process alive on exit.
            ninjectThread.IsBackground = true;
            ninjectThread.Start();

        }
    }
}
