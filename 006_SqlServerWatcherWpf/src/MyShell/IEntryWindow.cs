/*
 * Lets startup code open a window with Start and close it with Stop.
 */
namespace SqlServerWatcherWpf.MyShell
{
    public interface IEntryWindow
    {
        void Start();
        void Stop();
    }
}
