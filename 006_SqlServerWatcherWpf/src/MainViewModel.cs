/*
 * Supplies session log rows for binding. Each read of ResultData opens a new entity context, loads
 * ExecSessionLog rows through DataAccess, sorts them by descending WaitTime and returns a new
 * collection. OnPropertyChanged raises PropertyChanged for a given property name.
 */
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.ComponentModel;
using SqlServerWatcherEntities;
using SqlServerWatcherEntities.Model;

namespace SqlServerWatcherWpf
{
    public class MainViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<ExecSessionLog> ResultData
        {
            get
            {
                // The context is disposed when the getter returns, so ToList pulls the rows into
                // memory before that happens.
                using var context = new ExecSessionLogDatabaseEntities();
                var dataAccess = new SqlServerWatcherEntities.DataAccess.DataAccess(context);
                var results = new ObservableCollection<ExecSessionLog>(
                    dataAccess.FindAll<ExecSessionLog>().OrderByDescending(s => s.WaitTime).ToList());

                return results;
            }
        }


        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local means a subscriber removed between the null check and
            // the call cannot cause a null reference.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
