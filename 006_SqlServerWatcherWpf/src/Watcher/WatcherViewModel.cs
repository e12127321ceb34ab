/*
 * Declares the watcher view model, which has only a constructor that does nothing.
 */
using System.Windows;
using System.Windows.Controls;
using SqlServerWatcherEntities.DataAccess;
using SqlServerWatcherEntities.Model;

namespace SqlServerWatcherWpf.Watcher
{
    public class WatcherViewModel
    {
        public WatcherViewModel()
        {

        }
    }
}
