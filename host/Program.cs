// The start: plays the engine's part for the game (see README): sets up the stand-in engine, builds scenes, runs frames, reads commands.
using System;
using System.IO;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = "data";
            string resources = null;
            string scene = "Menu";
            string platform = "desktop";
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                if (args[i] == "--data" && value != null) data = args[++i];
                else if (args[i] == "--resources" && value != null) resources = args[++i];
                else if (args[i] == "--scene" && value != null) scene = args[++i];
                else if (args[i] == "--platform" && (value == "mobile" || value == "desktop")) platform = args[++i];
                else
                {
                    Console.Error.WriteLine("usage: Host [--data DIR] [--resources DIR] [--scene NAME] [--platform mobile|desktop]");
                    return 2;
                }
            }

            Directory.CreateDirectory(data);
            EngineHost.DataPath = Path.GetFullPath(data);
            EngineHost.ResourcesPath = resources != null ? Path.GetFullPath(resources) : FindResources();
            EngineHost.Reset();
            Platform(platform == "mobile");
            EngineHost.LevelLoader = name => Scenes.Load(name);   // the engine asks at the end of a frame

            Scenes.Register("Menu", MenuScene.Build);
            Scenes.Register("PlayingMobile", PlayScene.Build);

            ScreenDiff screen = new ScreenDiff();
            Scenes.Load(scene);
            EngineHost.Frame(1f / 30f);
            screen.Print();

            bool prompt = !Console.IsInputRedirected;
            while (!EngineHost.QuitRequested)
            {
                if (prompt)
                    Console.Write("> ");
                string line = Console.ReadLine();
                if (line == null)
                    break;
                bool go = true;
                try
                {
                    go = Commands.Run(line);
                }
                catch (Exception e)
                {
                    // As the engine does: an exception is logged and play goes on.
                    Console.Error.WriteLine("Exception: " + e);
                }
                screen.Print();
                if (!go)
                    break;
            }
            // The engine saves PlayerPrefs when the game ends.
            PlayerPrefs.Save();
            if (EngineHost.QuitRequested)
                Console.WriteLine("the game quit");
            return 0;
        }

        // The device the engine reports: a phone (Android: fingers, tilt, vibration) or a desktop (mouse and keyboard).
        public static void Platform(bool mobile)
        {
            Application.platform = mobile ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
            Input.multiTouchEnabled = mobile;
            SystemInfo.supportsVibration = mobile;
        }

        // The repo's Resources/ folder: the first folder holding Resources/ and Game.csproj, walking up.
        static string FindResources()
        {
            foreach (string start in new string[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    if (Directory.Exists(Path.Combine(dir.FullName, "Resources")) && File.Exists(Path.Combine(dir.FullName, "Game.csproj")))
                        return Path.Combine(dir.FullName, "Resources");
                }
            }
            return Path.GetFullPath("Resources");
        }
    }
}
