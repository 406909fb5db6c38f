using System;
using UnityEngine;

namespace GameHost
{
    /// <summary>
    /// Start: GameHost [SCENE] [--webgl] [--lang LANGUAGE] [--seed N] [--prefs FILE]
    /// SCENE is Evolution (default), SoccerEvent, SkeletonEvent or VK (the web build's first
    /// scene, the default with --webgl). Commands are read from standard input, one a line.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string scene = null;
            bool webgl = false;
            SystemLanguage language = SystemLanguage.English;
            int seed = 1;
            string prefs = null;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--webgl": webgl = true; break;
                    case "--lang":
                        if (!Enum.TryParse(args[++i], true, out language))
                        {
                            Console.WriteLine("Unknown language: " + args[i]);
                            return 1;
                        }
                        break;
                    case "--seed": seed = int.Parse(args[++i]); break;
                    case "--prefs": prefs = args[++i]; break;
                    default: scene = args[i]; break;
                }
            }

            // The web build's game server is the stand-in on this machine unless GAME_SERVER_URL says where.
            if (webgl && string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_URL")))
            {
                Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:5080");
            }

            HostConsole host = new HostConsole(Console.Out);
            host.Setup(webgl, language, seed, prefs);
            host.Load(scene ?? (webgl ? "VK" : "Evolution"));
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!host.Execute(line)) return 0;
            }
            host.Quit();
            return 0;
        }
    }
}
