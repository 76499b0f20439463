using System.Collections.Generic;
using System.Linq;

namespace Tests
{
    /// <summary>Commands and readings shared by the fight tests.</summary>
    public static class Fights
    {
        public const string StoryNext = "click UI Root/storyui(Clone)/content/CB/content/Next";
        public const string EnemyInfoOk = "click UI Root/enemyinfo(Clone)/content/CC/content/prop/btn2";

        /// <summary>A new player's guided rounds: an attack, the story's Next twice and whatever the guide highlights.</summary>
        public static List<string> GuidedRounds(int rounds)
        {
            List<string> c = new List<string>();
            for (int i = 0; i < rounds; i++)
            {
                c.AddRange(new[] { "click UI Root/fightui(Clone)/content/RB/content/skillitem/skill0/Btn/Btn0", "wait 0.3", StoryNext, StoryNext });
                foreach (string g in new[] { "LB/InputManager", "RB/Btn0", "RB/Btn2", "RB/Btn3", "CB/hero1/hero", "CC/card", "CC/btn" })
                {
                    c.Add("click UI Root/userguideui(Clone)/content/" + g);
                }
            }
            return c;
        }

        public static string[] Cmds(params IEnumerable<string>[] parts)
        {
            return parts.SelectMany(p => p).ToArray();
        }

        /// <summary>The output split at each "scene" command's line: one list a show, its first line the scene's name.</summary>
        public static List<List<string>> Shows(List<string> lines)
        {
            List<List<string>> shows = new List<List<string>>();
            foreach (string l in lines)
            {
                if (l.StartsWith("no active object"))
                {
                    continue;
                }
                if (!l.StartsWith("UI Root/"))
                {
                    shows.Add(new List<string>());
                }
                if (shows.Count > 0)
                {
                    shows[shows.Count - 1].Add(l);
                }
            }
            return shows;
        }

        /// <summary>The text of the label at this path, or null.</summary>
        public static string Label(List<string> lines, string path)
        {
            string line = PlayerProcess.Line(lines, path);
            if (line == null)
            {
                return null;
            }
            int start = line.IndexOf("label \"") + 7;
            return line.Substring(start, line.IndexOf('"', start) - start);
        }
    }
}
