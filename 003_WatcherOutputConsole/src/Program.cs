/*
 * Creates an ExecSessionLogger and calls ExecSessionLoggerStarter; the program ends when that call
 * returns.
 */
using ExecSessionLog;

namespace WatcherOutputConsole
{
    class Program
    {
        static void Main(string[] args)
        {
            ExecSessionLogger elog = new ExecSessionLogger();
            elog.ExecSessionLoggerStarter();
        }
    }
}
