// Part of the casino server stand-in (stubs/GameServer), a plain replacement for the casino's servers.
using System;
using System.Globalization;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 5080;
            string env = Environment.GetEnvironmentVariable("CASINO_SERVER_PORT");
            if (!string.IsNullOrEmpty(env))
                port = int.Parse(env, CultureInfo.InvariantCulture);
            for (int i = 0; i < args.Length - 1; i++)
            {
                if (args[i] == "--port")
                    port = int.Parse(args[i + 1], CultureInfo.InvariantCulture);
            }

            Host host = Host.Start(port);
            Console.WriteLine("GameServer listening on " + host.BaseAddress);

            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => stop.Set();
            stop.WaitOne();
            host.Stop();
            return 0;
        }
    }
}
