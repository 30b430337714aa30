extern alias server;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Shared by every test: the stand-in service on a loopback port, the Player's scene builders and
    /// its typed commands; each test starts the player afresh on the scene it names.
    /// </summary>
    public static class Fixture
    {
        public const int DrawInterval = 30;
        public static readonly string Url;
        static Microsoft.AspNetCore.Builder.WebApplication service;
        static Commands commands;

        static Fixture()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
            listener.Stop();
            // Read once by Static_ServiceVariable, so it is set before any client type is used.
            Environment.SetEnvironmentVariable("GAME_SERVICE_URL", Url);
            PlayerHost.DataPath = Directory.CreateTempSubdirectory("player-tests").FullName;
            Scenes.RegisterAll();
        }

        /// <summary>Runs the constructor above when the tests load, before a test without the fixture can use a client type.</summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Fixture).TypeHandle);
        }

        /// <summary>Starts the service unless it runs (a fresh one after StopService, with new state).</summary>
        public static void StartService(int latestVersion = 17, bool forceUpdate = false)
        {
            service ??= server::GameServer.GameService.Start(Url.TrimEnd('/'), DrawInterval, latestVersion, forceUpdate);
        }

        public static void StopService()
        {
            service?.StopAsync().Wait();
            service = null;
        }

        /// <summary>A fresh player on that scene; the output so far is dropped.</summary>
        public static void Open(string scene, RuntimePlatform platform = RuntimePlatform.WindowsPlayer)
        {
            PlayerHost.Reset();
            PlayerHost.Platform = platform;
            PlayerHost.Out = new StringWriter();
            commands = new Commands();
            PlayerHost.LoadScene(scene);
            PlayerHost.Frame();
        }

        /// <summary>Runs typed commands and returns what they printed.</summary>
        public static string Run(params string[] lines)
        {
            var output = new StringWriter();
            PlayerHost.Out = output;
            foreach (var line in lines)
            {
                commands.Execute(line);
            }
            return output.ToString();
        }

        /// <summary>Runs frames until `show` contains the text, for at most that many seconds; returns the last screen.</summary>
        public static string WaitFor(string text, float seconds = 10)
        {
            var until = DateTime.Now.AddSeconds(seconds);
            string screen;
            while (!(screen = Run("show")).Contains(text) && DateTime.Now < until)
            {
                PlayerHost.Wait(0.2f);
            }
            Assert.Contains(text, screen);
            return screen;
        }

        /// <summary>Opens the game from the lobby once its button shows; returns the screen once its draw details are in.</summary>
        public static string OpenGame(string button)
        {
            WaitFor(button);
            Run("click " + button);
            return WaitFor("GameID [text] \"");
        }

        /// <summary>Until this game's draw details are in and it takes bets for at least 12 more seconds.</summary>
        public static void WaitForBetting()
        {
            WaitFor("GameID [text]");
            var until = DateTime.Now.AddSeconds(45);
            while ((Static.Static_RuntimeVariable.LockUserInput || Static.Static_RuntimeVariable.Draw_Data == null
                || (Static.Static_RuntimeVariable.Draw_Data.DrawTime - DateTime.Now).TotalSeconds < 12) && DateTime.Now < until)
            {
                PlayerHost.Wait(0.5f);
            }
        }

        /// <summary>Runs frames until that draw's result is in; returns the jackpot multiplier the service declared for it (1 for "N").</summary>
        public static int Jackpot(int draw)
        {
            var until = DateTime.Now.AddSeconds(40);
            while (Static.Static_RuntimeVariable.Result_Data?.GameID != draw && DateTime.Now < until)
            {
                PlayerHost.Wait(0.2f);
            }
            Assert.Equal(draw, Static.Static_RuntimeVariable.Result_Data?.GameID);
            var multiply = Static.Static_RuntimeVariable.Result_Data.JackpotMultiply;
            return multiply == "N" ? 1 : int.Parse(multiply.TrimEnd('X'));
        }

        /// <summary>Lobby settings: search, choose and save the printer, which connects it; returns the output and the popup.</summary>
        public static string SavePrinter()
        {
            return Run("click BtnSettings", "click BtnGameSettings", "click BtnSearchPrinter", "type PrinterDropdown HOIN-80 Printer", "click BtnSavePrinter", "show Popup");
        }

        /// <summary>Logs in through the login scene as a user would and waits for the lobby; fromStart comes
        /// through the start page and terms, which place the preserved PrintHandler as the Player does.</summary>
        public static void Login(string code = "1000000001", string password = "pass1234", bool fromStart = false)
        {
            StartService();
            Open(fromStart ? Static.Static_FixedVariable.SceneName_Home : Static.Static_FixedVariable.SceneName_Login);
            if (fromStart)
            {
                Run("click BtnPlay", "click BtnAgree");
            }
            WaitFor("Running Version");
            Run("type TextEmail " + code, "type TextPassword " + password, "click BtnLogin");
            WaitFor("RetailerText [text] \"" + code);
        }
    }
}
