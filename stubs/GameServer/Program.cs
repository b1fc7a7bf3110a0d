/*
 * Stand-in for the game's server: starts it on 127.0.0.1.
 * dotnet run --project stubs/GameServer -- --port PORT
 */
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 0;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port") int.TryParse(args[i + 1], out port);
            }
            if (port <= 0)
            {
                Console.Error.WriteLine("usage: GameServer --port PORT");
                return 2;
            }

            Server server = new Server();
            server.Start(port, Path.Combine(AppContext.BaseDirectory, "data"));
            Console.WriteLine("GameServer listening on http://127.0.0.1:" + port + "/");

            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
            server.Stop();
            return 0;
        }
    }
}
