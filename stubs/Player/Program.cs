/*
 * Stand-in for the host (the Unity player): builds what the scene holds, runs the frames at about
 * 30 a second and lets a person drive the screens with typed commands, one a line.
 * dotnet run --project stubs/Player -- --server http://127.0.0.1:PORT
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string server = null;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--server") server = args[i + 1];
            }
            if (server == null)
            {
                Console.Error.WriteLine("usage: Player --server http://127.0.0.1:PORT");
                return 2;
            }

            PlayerPrefs.FilePath = Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");
            Scene.Build(server);

            var lines = new BlockingCollection<string>();
            var reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) lines.Add(line);
                lines.CompleteAdding();
            }) { IsBackground = true };
            reader.Start();

            var commands = new Commands();
            var clock = Stopwatch.StartNew();
            while (true)
            {
                while (commands.WaitLeft <= 0 && lines.TryTake(out string line))
                {
                    if (line.Trim() == "quit") return 0;
                    string output = commands.Run(line);
                    if (output.Length > 0) Console.WriteLine(output);
                }
                if (lines.IsCompleted && commands.WaitLeft <= 0) return 0;
                Engine.Frame();
                commands.WaitLeft -= Time.deltaTime;
                int sleep = 33 - (int)clock.ElapsedMilliseconds;
                if (sleep > 0) Thread.Sleep(sleep);
                clock.Restart();
            }
        }
    }
}
