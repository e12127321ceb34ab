/*
 * Declares a locator class that has only a constructor that does nothing.
 */
using SqlServerWatcherWpf.Admin;
using SqlServerWatcherWpf.Watcher;

namespace SqlServerWatcherWpf.MyShell
{
    public class ViewModelLocator
    {
        public ViewModelLocator()
        {
            
        }
    }
}
