/*
 * Declares the admin view model, which has only a constructor that does nothing.
 */
using System.Windows;
using System.Windows.Controls;
using SqlServerWatcherEntities.DataAccess;
using SqlServerWatcherEntities.Model;

namespace SqlServerWatcherWpf.Admin
{
    public class AdminViewModel
    {
        public AdminViewModel()
        {
            
        }
    }
}
