/*
 * Starts a console player: it reads an optional platform flag, prepares a data folder, registers
 * the scene builders and loads the home scene, then runs typed commands until one of them quits. A
 * background thread moves standard input lines into a blocking queue. The main loop polls that
 * queue and calls PlayerHost.Wait between empty polls, so frames keep advancing while nothing is
 * typed. An exception from a command is printed, and the loop goes on.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using UnityEngine;

namespace Player
{
    /// <summary>Player [--platform Android|WindowsPlayer|LinuxPlayer]: the first scene, then typed commands from standard input.</summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int at = Array.IndexOf(args, "--platform");
            if (at >= 0)
            {
                // Enum.TryParse with ignoreCase set accepts a member name in any case, such as
                // "android", and also a numeric value. A flag with no value after it, or an
                // unknown name, ends the program with exit code 2.
                if (at + 1 >= args.Length || !Enum.TryParse(args[at + 1], true, out RuntimePlatform platform))
                {
                    Console.Error.WriteLine("usage: Player [--platform Android|WindowsPlayer|LinuxPlayer]");
                    return 2;
                }
                PlayerHost.Platform = platform;
            }
            var appData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // If LocalApplicationData resolves to an empty string, the data goes to .player-data
            // under the current directory, made into an absolute path.
            PlayerHost.DataPath = appData != "" ? Path.Combine(appData, "BettingTerminalPlayer") : Path.GetFullPath(".player-data");
            Directory.CreateDirectory(PlayerHost.DataPath);

            // Registration comes before the load, so the home scene name already has a builder
            // when it is loaded.
            Scenes.RegisterAll();
            PlayerHost.LoadScene(Static.Static_FixedVariable.SceneName_Home);

            // Lines are read on their own thread so the frames keep running while the user types.
            var lines = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null)
                {
                    lines.Add(line);
                }
                // CompleteAdding at end of input makes IsCompleted true once the queue is drained,
                // and that ends the main loop.
                lines.CompleteAdding();
            }) { IsBackground = true }.Start();

            var commands = new Commands();
            while (!commands.Quit && !PlayerHost.QuitRequested && !lines.IsCompleted)
            {
                // TryTake without a timeout returns at once. Waiting 0.05 s on an empty queue lets
                // PlayerHost run frames instead of blocking this thread.
                if (!lines.TryTake(out var line))
                {
                    PlayerHost.Wait(0.05f);
                    continue;
                }
                try
                {
                    commands.Execute(line);
                }
                catch (Exception e)
                {
                    PlayerHost.Out.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
                }
            }
            PlayerHost.Out.Flush();
            return 0;
        }
    }
}
