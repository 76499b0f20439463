// The player's command line: `dotnet run --project stubs/Player -- --data DIR`, then commands
// on standard input, one a line: wait S, show, click PATH, press PATH true|false,
// drag PATH DX DY, scene, quit. Debug.Log output goes to standard error.
using System;
using System.Globalization;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "player-data");
            for (int i = 0; i + 1 < args.Length; i++) if (args[i] == "--data") data = args[i + 1];
            Runner runner = new Runner(data);
            runner.Start();
            string line;
            while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                int sp = line.IndexOf(' ');
                string cmd = sp < 0 ? line : line.Substring(0, sp);
                string rest = sp < 0 ? string.Empty : line.Substring(sp + 1).Trim();
                if (cmd == "quit") break;
                if (!Run(runner, cmd, rest)) Console.WriteLine("unknown command: " + line);
            }
            runner.Quit();
            return 0;
        }

        static bool Run(Runner runner, string cmd, string rest)
        {
            switch (cmd)
            {
                case "wait":
                    runner.Wait(float.Parse(rest, CultureInfo.InvariantCulture));
                    return true;
                case "show":
                    foreach (string l in runner.Show()) Console.WriteLine(l);
                    return true;
                case "scene":
                    Console.WriteLine(runner.Scene);
                    return true;
                case "click":
                    if (!runner.Click(rest)) Console.WriteLine("no active object " + rest);
                    return true;
                case "press":
                {
                    int sp = rest.LastIndexOf(' ');
                    if (sp < 0) return false;
                    string path = rest.Substring(0, sp);
                    if (!runner.Press(path, rest.Substring(sp + 1) == "true")) Console.WriteLine("no active object " + path);
                    return true;
                }
                case "drag":
                {
                    string[] p = rest.Split(' ');
                    if (p.Length < 3) return false;
                    string path = string.Join(" ", p, 0, p.Length - 2);
                    float dx = float.Parse(p[p.Length - 2], CultureInfo.InvariantCulture), dy = float.Parse(p[p.Length - 1], CultureInfo.InvariantCulture);
                    if (!runner.Drag(path, dx, dy)) Console.WriteLine("no active object " + path);
                    return true;
                }
            }
            return false;
        }
    }
}
