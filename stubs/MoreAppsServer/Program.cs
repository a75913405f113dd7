// Runs the more-apps stand-in service until it is killed.
// Port: first argument, else env MOREAPPS_PORT, else 8765.
using System;
using System.Threading;

namespace MoreAppsServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("MOREAPPS_PORT");
            AppsServer server = AppsServer.Start(string.IsNullOrEmpty(port) ? 8765 : int.Parse(port));
            Console.WriteLine("More-apps service on http://127.0.0.1:" + server.Port + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
