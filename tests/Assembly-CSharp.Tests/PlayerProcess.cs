using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Tests
{
    /// <summary>Runs the player as its own process, as a player starts the game: a new process each start.</summary>
    public static class PlayerProcess
    {
        public const string Start = "UI Root/loginui(Clone)/content/CC/startbtn";

        public static string NewDataDir()
        {
            return Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N"));
        }

        /// <summary>The lines the player printed for these commands.</summary>
        public static List<string> Run(string dataDir, params string[] commands)
        {
            ProcessStartInfo psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\" --data \"" + dataDir + "\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            List<string> lines = new List<string>();
            using (Process p = new Process { StartInfo = psi })
            {
                // read both outputs while the commands are written, so that neither pipe fills up
                p.OutputDataReceived += (s, e) => { if (!string.IsNullOrEmpty(e.Data)) lock (lines) lines.Add(e.Data.TrimEnd('\r')); };
                p.ErrorDataReceived += (s, e) => { };
                p.Start();
                p.BeginOutputReadLine();
                p.BeginErrorReadLine();
                foreach (string c in commands) p.StandardInput.WriteLine(c);
                p.StandardInput.Close();
                p.WaitForExit();
            }
            return lines;
        }

        /// <summary>The show line of the object at this path (paths end where the line's fields begin).</summary>
        public static string Line(List<string> lines, string path)
        {
            return lines.FirstOrDefault(l => l.StartsWith(path + "  "));
        }
    }
}
