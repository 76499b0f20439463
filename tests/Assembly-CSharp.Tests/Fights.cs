using System.Collections.Generic;
using System.Linq;

namespace Tests
{
    /// <summary>Commands and show readings shared by the tests.</summary>
    public static class Fights
    {
        /// <summary>
        /// Two story Next clicks follow each attack, both in GuidedRounds and in Attacks.
        /// </summary>
        public const string StoryNext = "click UI Root/storyui(Clone)/content/CB/content/Next";
        public const string EnemyInfoOk = "click UI Root/enemyinfo(Clone)/content/CC/content/prop/btn2";

        /// <summary>A new player's guided rounds: an attack, the story's Next twice and whatever the guide highlights.</summary>
        public static List<string> GuidedRounds(int rounds)
        {
            List<string> c = new List<string>();
            for (int i = 0; i < rounds; i++)
            {
                c.AddRange(new[] { "click UI Root/fightui(Clone)/content/RB/content/skillitem/skill0/Btn/Btn0", "wait 0.3", StoryNext, StoryNext });
                // The guide's highlights, clicked in this order every round; a click on an object
                // that is not active prints a "no active object" line, which Shows drops.
                foreach (string g in new[] { "LB/InputManager", "RB/Btn0", "RB/Btn2", "RB/Btn3", "CB/hero1/hero", "CC/card", "CC/btn" })
                {
                    c.Add("click UI Root/userguideui(Clone)/content/" + g);
                }
            }
            return c;
        }

        /// <summary>From the main city: the chapter map, a section of chapter 1's normal or super map, its team screen's fight button.</summary>
        public static List<string> StartFight(bool super, int section)
        {
            const string Map = "UI Root/gamelevelsui(Clone)/content/";
            List<string> c = new List<string> { "click " + Saves.MainCity + "RB/content/items02", "wait 1" };
            // The super map sits behind its tab button, so the tab is clicked first and gets its
            // own wait.
            if (super)
            {
                c.Add("click " + Map + "CB/bottom/btns/btn02");
                c.Add("wait 0.5");
            }
            // section is the child index under chapter 1's levels, not a level id.
            c.Add("click " + Map + "CC/" + (super ? "super" : "normal") + "/1/levels/" + section);
            c.Add("wait 1");
            c.Add("click UI Root/uiteamfomation(Clone)/content/RC/rightcibtetb/heroInfo/fightbtn");
            c.Add("wait 6");
            return c;
        }

        /// <summary>Rounds of attacks, every 5th also clicking on through a story or an enemy card; "scene" and "show" every showEvery rounds.</summary>
        public static List<string> Attacks(int rounds, int showEvery, bool clickOn)
        {
            List<string> c = new List<string>();
            for (int i = 1; i <= rounds; i++)
            {
                c.Add("click UI Root/fightui(Clone)/content/RB/content/skillitem/skill0/Btn/Btn0");
                c.Add("wait 0.4");
                // True on rounds 1, 6, 11 and so on: the first round and every fifth one after it.
                if (clickOn && i % 5 == 1)
                {
                    c.AddRange(new[] { StoryNext, StoryNext, EnemyInfoOk });
                }
                // A showEvery of 0 turns showing off, and the check also keeps i % 0 from throwing
                // DivideByZeroException.
                if (showEvery > 0 && i % showEvery == 0)
                {
                    c.AddRange(new[] { "scene", "show" });
                }
            }
            return c;
        }

        /// <summary>
        /// Joins the command lists in the order they are given.
        /// </summary>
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
                // Clicks on inactive objects print these lines, and they belong to no show.
                if (l.StartsWith("no active object"))
                {
                    continue;
                }
                // A line without the "UI Root/" prefix (the scene's name) opens a new show; any
                // lines before the first one are dropped below.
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
            // Takes the text between `label "` and the next quote, so a quote inside the text cuts
            // it short. The line must hold a label.
            int start = line.IndexOf("label \"") + 7;
            return line.Substring(start, line.IndexOf('"', start) - start);
        }

        /// <summary>Whether a show holds the object at this path.</summary>
        public static bool Shows(List<string> lines, string path)
        {
            return PlayerProcess.Line(lines, path) != null;
        }

        /// <summary>Whether a show holds anything under "UI Root/" + root (a screen: "name(Clone)").</summary>
        public static bool Screen(List<string> lines, string root)
        {
            // The trailing "/" keeps "name(Clone)" from matching a longer screen name that begins
            // the same way.
            return lines.Any(l => l.StartsWith("UI Root/" + root + "/"));
        }

        /// <summary>Whether a hint beginning with this text is shown.</summary>
        public static bool Hinted(List<string> lines, string text)
        {
            // No closing quote is added, so the text only has to match the start of the hint.
            return lines.Any(l => l.StartsWith("UI Root/hintui(Clone)") && l.Contains("label \"" + text));
        }
    }
}
