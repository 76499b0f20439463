/*
 * Drives the game through a scripted player run and checks the UI and the saved user data. Each
 * test starts from a save that is past the guide, or from a new data folder. Some tests then edit
 * save fields or the hero level, and all run a command script of clicks, drags and waits from the
 * main city. Shows splits the run's output, and the assertions index the resulting lists in the
 * order the script asks for "scene" and "show". Item counts and user info are read back from the
 * same folder after the run ends, so they reflect what the game saved.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;
using static Tests.Saves;
using static Tests.Fights;

namespace Tests
{
    /// <summary>
    /// Each test uses its own data folder, so tests share no save state.
    /// </summary>
    public class MissionFightTests
    {
        /// <summary>
        /// UI tree paths for the chapter map, the fight HUD and the settlement screen; Skills and
        /// HeroHp below are built on Hud.
        /// </summary>
        const string Map = "UI Root/gamelevelsui(Clone)/content/";
        const string Hud = "UI Root/fightui(Clone)/content/";
        const string Skills = Hud + "RB/content/skillitem/";
        const string HeroHp = Hud + "LT/content/player/hero0/power/hp/power";
        const string Settle = "UI Root/settlementui(Clone)/content/";
        /// <summary>
        /// Label that shows a skill's name while it is being cast; it is absent between casts.
        /// </summary>
        const string SkillName = "UI Root/fightskillui(Clone)/content/CC/content/yanleibaofa/wenzi/wenzi/Label";
        const string Guide = "UI Root/userguideui(Clone)/content/";

        /// <summary>The story at the start of a fight clicked through, a show, then these seconds without attacking.</summary>
        static string[] Idle(int seconds)
        {
            // The "show" comes before the final wait, so a caller's next "show" is taken after the
            // idle seconds have passed.
            return new[] { StoryNext, StoryNext, "wait 2", EnemyInfoOk, "scene", "show", "wait " + seconds };
        }

        /// <summary>
        /// Reads enemy names from the hp bars above the fighters: `.../name  label "Goblin Grunt"`
        /// gives Goblin Grunt. Ash Knight's bar is dropped from the result.
        /// </summary>
        static List<string> EnemyNames(List<string> show)
        {
            return show.Where(l => l.StartsWith("UI Root/Camera/hp(Clone)") && l.Contains("/name  label"))
                .Select(l => l.Substring(l.IndexOf('"') + 1).TrimEnd('"')).Where(n => n != "Ash Knight").ToList();
        }

        [Fact]
        public void TheChapterMapShowsTheFirstSectionOpenTheNextLockedAndALockedSectionSaysSo()
        {
            string dir = Saves.PastGuide();

            // shows[0] is the map, shows[1] is taken after clicking the locked second section, and
            // shows[2] after clicking the open first one.
            List<List<string>> shows = Shows(Saves.InMainCity(dir, "click " + Saves.MainCity + "RB/content/items02", "wait 1", "scene", "show",
                "click " + Map + "CC/normal/1/levels/2", "wait 0.5", "scene", "show",
                "click " + Map + "CC/normal/1/levels/1", "wait 1", "scene", "show"));

            Assert.Equal("Goblin Woods", Label(shows[0], Map + "CC/normal/1/name"));
            // The sprite marks the state: chapter03 is an open section with no stars yet, and
            // chapter01 is a locked one.
            Assert.Contains("sprite chapter03", PlayerProcess.Line(shows[0], Map + "CC/normal/1/levels/1/pic"));
            Assert.Contains("sprite chapter01", PlayerProcess.Line(shows[0], Map + "CC/normal/1/levels/2/pic"));
            Assert.NotNull(PlayerProcess.Line(shows[0], Map + "CC/normal/1/levels/3/boss"));
            // Three sections with three stars each make 9, and none have been earned yet.
            Assert.Equal("0/9", Label(shows[0], Map + "CB/bottom/points/star/num"));
            Assert.Equal("This stage is locked. Clear the previous stage first.", Label(shows[1], "UI Root/hintui(Clone)/label"));
            // A locked section gives only the hint; the team formation screen with its fight
            // button opens only for an open section.
            Assert.Null(PlayerProcess.Line(shows[1], "UI Root/uiteamfomation(Clone)/content/RC/rightcibtetb/heroInfo/fightbtn"));
            Assert.NotNull(PlayerProcess.Line(shows[2], "UI Root/uiteamfomation(Clone)/content/RC/rightcibtetb/heroInfo/fightbtn"));
        }

        [Fact]
        public void AWonFightPaysItsRewardsSavesTheStarsAndOpensTheNextSectionAlsoAfterARestart()
        {
            string dir = Saves.PastGuide();

            // Normal section 1 is won by attacking, the settlement is shown, then "next" returns
            // to the map; the later run restarts the game on the same folder.
            List<List<string>> shows = Shows(Saves.InMainCity(dir, Cmds(StartFight(false, 1), new[] { "scene" }, Attacks(60, 0, true),
                new[] { "wait 8", "scene", "show", "click " + Settle + "CC/btnnext", "wait 6", "scene", "show", "wait 2" })));
            List<List<string>> again = Shows(Saves.InMainCity(dir, "click " + Saves.MainCity + "RB/content/items02", "wait 1", "scene", "show"));
            UserInfo info = Info(dir);

            // The first line of a show holds the scene name.
            Assert.StartsWith("Fight", shows[0][0]);
            Assert.Equal("Forest Edge", Label(shows[1], Hud + "CT/SectionLabel"));
            Assert.NotNull(PlayerProcess.Line(shows[1], Settle + "CC/win/title"));
            for (int i = 1; i <= 3; i++)
            {
                Assert.NotNull(PlayerProcess.Line(shows[1], Settle + "CC/win/con" + i + "/finish"));
            }
            // The lost fight test shows 2000 coins with nothing gained, so this win adds 500 coins
            // and 5 gold to the totals shown.
            Assert.Equal("2500", Label(shows[1], Settle + "RT/coin/Label"));
            Assert.Equal("5", Label(shows[1], Settle + "RT/gold/Label"));
            Assert.Equal("Main", shows[2][0]);
            Assert.Equal("2500", Label(shows[2], Saves.Coin));
            foreach (List<string> map in new[] { shows[2], again[0] })
            {
                // After the win, section 1 is drawn as cleared (chapter02) with its third star,
                // and section 2 as open. This must hold both in the same run and after the
                // restart.
                Assert.Contains("sprite chapter02", PlayerProcess.Line(map, Map + "CC/normal/1/levels/1/pic"));
                Assert.NotNull(PlayerProcess.Line(map, Map + "CC/normal/1/levels/1/star3"));
                Assert.Contains("sprite chapter03", PlayerProcess.Line(map, Map + "CC/normal/1/levels/2/pic"));
                Assert.Equal("3/9", Label(map, Map + "CB/bottom/points/star/num"));
            }
            Assert.Equal("2500", Label(again[0], Map + "RT/coin/Label"));
            Assert.Equal(2500, info.coin);
            Assert.Equal(5, info.gold);
            // The saved mission record holds section 1 with 3 stars and section 2 with 0, which
            // the map reads as opened.
            Assert.StartsWith("1,0,", info.mission);
            Assert.Contains("|1,3|2,0|", info.mission);
        }

        [Fact]
        public void ALostFightEndsInTheLoseSettlementAndGainsNothing()
        {
            string dir = Saves.PastGuide();
            // Gives the hero one item 4005, so the end of the test can check that losing neither
            // spends it nor adds to it.
            Saves.Change(dir, () => Saves.AddItem(1000010, 4005, 1));

            // The hero idles for 60 seconds until it dies. The revive box is closed, and the lose
            // settlement's return button leads back to the map.
            List<List<string>> shows = Shows(Saves.InMainCity(dir, Cmds(StartFight(false, 1), Idle(60),
                new[] { "scene", "show", "click UI Root/msgboxui(Clone)/content/CC/btnclose", "wait 2", "scene", "show",
                    "click " + Settle + "LT/topcommes/close/returnbtn", "wait 6", "scene", "show", "wait 2" })));
            UserInfo info = Info(dir);

            Assert.NotNull(PlayerProcess.Line(shows[0], HeroHp));
            // The hero's hp bar disappears once the hero is dead.
            Assert.Null(PlayerProcess.Line(shows[1], HeroHp));
            Assert.Contains("revive", Label(shows[1], "UI Root/msgboxui(Clone)/content/CC/txt"));
            Assert.NotNull(PlayerProcess.Line(shows[2], Settle + "CC/lose/title"));
            Assert.Null(PlayerProcess.Line(shows[2], Settle + "CC/win/title"));
            Assert.Equal("2000", Label(shows[2], Settle + "RT/coin/Label"));
            Assert.Equal("Main", shows[3][0]);
            Assert.Contains("sprite chapter03", PlayerProcess.Line(shows[3], Map + "CC/normal/1/levels/1/pic"));
            Assert.Contains("sprite chapter01", PlayerProcess.Line(shows[3], Map + "CC/normal/1/levels/2/pic"));
            Assert.Equal(2000, info.coin);
            Assert.Equal(0, info.gold);
            // A lost fight leaves the mission record empty, so no section is marked cleared.
            Assert.Equal(string.Empty, info.mission);
            Assert.Equal(1, ItemCount(dir, 4005));
        }

        [Fact]
        public void ASkillHitsTheEnemiesThenWaitsOutItsCoolDownAndTheThunderCharmSpendsACharm()
        {
            string dir = Saves.PastGuide();

            // The input is held and dragged for a second before release, and only then is skill 2
            // used. It is clicked again during its cool down, and again after 8 more seconds;
            // skill 3 is used last.
            List<List<string>> shows = Shows(Saves.InMainCity(dir, Cmds(StartFight(false, 1), new[] {
                StoryNext, StoryNext, "wait 3", EnemyInfoOk,
                "press UI Root/InputManager true", "drag UI Root/InputManager 0 100", "wait 1", "press UI Root/InputManager false", "wait 3",
                "scene", "show", "click " + Skills + "skill2/Btn/Btn2", "wait 0.5", "scene", "show",
                "wait 0.8", "scene", "show", "wait 0.7", "scene", "show", "wait 0.8", "scene", "show",
                "click " + Skills + "skill2/Btn/Btn2", "wait 0.5", "scene", "show", "wait 0.5", "scene", "show", "wait 0.5", "scene", "show",
                "wait 8", "click " + Skills + "skill2/Btn/Btn2", "wait 0.5", "scene", "show",
                "wait 3", "click " + Skills + "skill3/Btn/Btn3", "wait 1", "scene", "show", "wait 2" })));
            // A hit is a damage number label drawn with the gj sprite.
            System.Func<List<string>, bool> hits = show => show.Any(l => l.StartsWith("UI Root/Camera/numlabel") && l.Contains("sprite gj"));

            Assert.False(hits(shows[0]));
            Assert.Equal("Blade Whirl", Label(shows[1], SkillName));
            // Shows 1 to 6 follow the first cast; at least one of them must contain a hit.
            Assert.True(shows.Skip(1).Take(6).Any(hits));
            // shows[4] is taken about 2.8 s after the cast, so the cool down label must still be
            // running but must be under 8.
            float cd1 = float.Parse(Label(shows[4], Skills + "skill2/Btn/LabelCD"), CultureInfo.InvariantCulture);
            Assert.InRange(cd1, 0.1f, 8f);
            // The click during the cool down casts nothing, and the label's count is lower than
            // before.
            Assert.Null(PlayerProcess.Line(shows[5], SkillName));
            float cd2 = float.Parse(Label(shows[5], Skills + "skill2/Btn/LabelCD"), CultureInfo.InvariantCulture);
            Assert.InRange(cd2, 0.1f, cd1 - 0.1f);
            // After the 8 s wait the cool down has run out, so the third click casts the skill
            // again.
            Assert.Equal("Blade Whirl", Label(shows[8], SkillName));
            // Skill 3's label counts the charms left after its use, and one item 4003 remains in
            // the save.
            Assert.Equal("1", Label(shows[9], Skills + "skill3/Btn/Label"));
            Assert.NotNull(PlayerProcess.Line(shows[9], Skills + "skill3/Btn/LabelCD"));
            Assert.Equal(1, ItemCount(dir, 4003));
        }

        [Fact]
        public void ANewPlayerIsLedThroughTwoGuidedFightsToTheNameScreenAndARestartResumesAtTheSecond()
        {
            // A new folder, so the game starts with the guide; each run logs in through the start
            // screen first.
            string dir = PlayerProcess.NewDataDir();
            string[] login = { "wait 3", "click " + PlayerProcess.Start, "wait 5" };

            // The first run stops before both guided fights are done, so only guide 0 is saved as
            // passed.
            PlayerProcess.Run(dir, Cmds(login, GuidedRounds(200), new[] { "wait 2" }));
            List<UserGuidesInfo> steps = null;
            // Guide records are read through Saves.Change, the same way the other tests edit
            // saves.
            Saves.Change(dir, () => steps = DBUserInfoManager.GetUserGuides());
            // The restart lands back in a fight whose story opens with "An ambush". After it, the
            // name screen's button is clicked with no name drawn.
            List<List<string>> shows = Shows(PlayerProcess.Run(dir, Cmds(login, new[] { "scene", "show" }, GuidedRounds(200), new[] { "scene", "show", "click UI Root/randomnameui(Clone)/content/CC/content/btn", "wait 1", "scene", "show", "wait 2" })));
            List<UserGuidesInfo> after = null;
            Saves.Change(dir, () => after = DBUserInfoManager.GetUserGuides());

            Assert.Equal(1, steps.First(s => s.id == 0).ispass);
            Assert.Equal(0, steps.First(s => s.id == 1).ispass);
            Assert.StartsWith("Fight", shows[0][0]);
            Assert.StartsWith("An ambush", Label(shows[0], "UI Root/storyui(Clone)/content/CB/content/Label"));
            Assert.Equal("Main", shows[1][0]);
            Assert.Equal("Enter a name", Label(shows[1], "UI Root/randomnameui(Clone)/content/CC/content/Name"));
            // confirming before a name is drawn keeps the screen open: the prompt is no name
            Assert.Equal("Enter a name", Label(shows[2], "UI Root/randomnameui(Clone)/content/CC/content/Name"));
            Assert.Equal(1, after.First(s => s.id == 1).ispass);
        }

        [Fact]
        public void WavesComeInOrderTheBossLastAndAttacksBringItsHpBarsDown()
        {
            string dir = Saves.PastGuide();
            // Sections 1 and 2 have 3 stars each and section 3 is open; level 20 lets the hero
            // clear the boss section.
            SetUser(dir, new[] { "mission" }, new[] { "'1,0,0_0_0|1,3|2,3|3,0|;'" });
            SetHeroLevel(dir, 20);

            List<List<string>> shows = Shows(Saves.InMainCity(dir, Cmds(StartFight(false, 3), Attacks(220, 2, true), new[] { "wait 8", "scene", "show", "wait 2" })));

            // Allowed enemy names per wave; wave 3 allows none, so no enemy hp bar above a fighter
            // may show then.
            string[][] waves = { new[] { "Goblin Grunt", "Goblin Archer" }, new[] { "Bomb Beetle", "Cave Bat" }, new string[0] };
            List<string> seen = new List<string>();
            List<string> bars = new List<string>();
            foreach (List<string> show in shows)
            {
                string wave = Label(show, Hud + "RB/content/LabelWave");
                if (wave != null)
                {
                    // A wave is recorded only when it differs from the last one, so seen holds
                    // each wave once in the order met.
                    if (seen.Count == 0 || seen[seen.Count - 1] != wave)
                    {
                        seen.Add(wave);
                    }
                    // "Wave 2/3" has the wave digit at index 5, so n is 2 and indexes waves[1].
                    int n = int.Parse(wave.Substring(5, 1));
                    Assert.All(EnemyNames(show), name => Assert.Contains(name, waves[n - 1]));
                }
                // the boss's bar takes the wave label's place while the boss lives
                string bar = PlayerProcess.Line(show, Hud + "RT/boss/power/hp/barnum/num");
                if (bar != null)
                {
                    Assert.Equal("Wave 3/3", seen[seen.Count - 1]);
                    Assert.Equal("Goblin Chief", Label(show, Hud + "RT/boss/name"));
                    // Keeps only the text after the last space, which is the bar's number.
                    bars.Add(bar.Substring(bar.LastIndexOf(' ') + 1));
                }
            }
            Assert.Equal(new[] { "Wave 1/3", "Wave 2/3", "Wave 3/3" }, seen);
            // Wave 2 enemies must actually be seen, not just its label.
            Assert.Contains(shows, s => EnemyNames(s).Count > 0 && Label(s, Hud + "RB/content/LabelWave") == "Wave 2/3");
            Assert.True(bars.Count >= 2);
            // The bar numbers, compared as strings, must never rise from one show to the next. The
            // next check requires at least one drop.
            Assert.Equal(bars.OrderByDescending(b => b).ToList(), bars);
            Assert.NotEqual(bars[0], bars[bars.Count - 1]);
            Assert.NotNull(PlayerProcess.Line(shows[shows.Count - 1], Settle + "CC/win/title"));
        }

        [Fact]
        public void TheStarsComeFromTheFightTimeAndAReplayKeepsTheBestStars()
        {
            // super 1-1 (smission_conf): star_time 1,180;2,120;3,70, drop_gold 500, star_get 1: 300 coins, 2: 500 coins, 3: 10 diamonds
            string dir = Saves.PastGuide();
            // Super section 1 is saved with 3 stars, so the fight below is a replay.
            SetUser(dir, new[] { "mission" }, new[] { "'1,1,0_0_0|1,3|2,0|3,0|;'" });
            SetHeroLevel(dir, 40);

            // Waiting 72 s before attacking pushes the fight past the 70 s limit for star 3 but
            // keeps it under 120 s, so two stars and no diamonds are won.
            List<string> lines = Saves.InMainCity(dir, Cmds(StartFight(true, 1), new[] { "wait 72" }, Attacks(80, 0, true), new[] { "wait 8", "scene", "show", "wait 2" }));
            UserInfo info = Info(dir);

            Assert.NotNull(PlayerProcess.Line(lines, Settle + "CC/win/title"));
            Assert.NotNull(PlayerProcess.Line(lines, Settle + "CC/win/con1/finish"));
            Assert.NotNull(PlayerProcess.Line(lines, Settle + "CC/win/con2/finish"));
            Assert.Null(PlayerProcess.Line(lines, Settle + "CC/win/con3/finish"));
            Assert.Equal("3300", Label(lines, Settle + "RT/coin/Label"));
            Assert.Equal("0", Label(lines, Settle + "RT/gold/Label"));
            Assert.Equal(3300, info.coin);
            Assert.Equal(0, info.gold);
            Assert.StartsWith("1,1,", info.mission);
            // The record still holds 3 stars for section 1 after the two-star replay.
            Assert.Contains("|1,3|", info.mission);
        }

        [Fact]
        public void WhenTheFightTimeRunsOutTheFightIsLost()
        {
            // normal 1-1 gives 180 s; a strong hero outlives it without attacking
            string dir = Saves.PastGuide();
            SetHeroLevel(dir, 60);

            // Idle waits 2 s plus 175 s, so shows[1] falls just before the 180 s limit and
            // shows[2] falls after it.
            List<List<string>> shows = Shows(Saves.InMainCity(dir, Cmds(StartFight(false, 1), Idle(175),
                new[] { "scene", "show", "wait 10", "scene", "show", "wait 2" })));

            Assert.NotNull(PlayerProcess.Line(shows[1], HeroHp));
            Assert.Null(PlayerProcess.Line(shows[1], Settle + "CC/lose/title"));
            Assert.NotNull(PlayerProcess.Line(shows[2], Settle + "CC/lose/title"));
            Assert.Equal("2000", Label(shows[2], Settle + "RT/coin/Label"));
            // A timed-out fight saves no mission progress.
            Assert.Equal(string.Empty, Info(dir).mission);
        }

        [Fact]
        public void TheNextChapterOpensWhenTheLastSectionHasStarsAndTheMapCountsEachSectionsStars()
        {
            string dir = Saves.PastGuide();
            // Sections 1, 2 and 3 hold 3, 2 and 1 stars, so the last section has stars.
            SetUser(dir, new[] { "mission" }, new[] { "'1,0,0_0_0|1,3|2,2|3,1|;'" });

            // The map opens on chapter 2; "left" goes back to chapter 1, and btn02 switches to the
            // super map.
            List<List<string>> shows = Shows(Saves.InMainCity(dir, "click " + Saves.MainCity + "RB/content/items02", "wait 1", "scene", "show",
                "click " + Map + "LC/left", "wait 2", "scene", "show",
                "click " + Map + "CB/bottom/btns/btn02", "wait 1", "scene", "show"));

            Assert.Equal("Frozen Pass", Label(shows[0], Map + "CC/normal/2/name"));
            Assert.Contains("sprite chapter03", PlayerProcess.Line(shows[0], Map + "CC/normal/2/levels/1/pic"));
            Assert.Contains("sprite chapter01", PlayerProcess.Line(shows[0], Map + "CC/normal/2/levels/2/pic"));
            Assert.Equal("0/9", Label(shows[0], Map + "CB/bottom/points/star/num"));
            // No later chapter exists, so only the left arrow is shown.
            Assert.NotNull(PlayerProcess.Line(shows[0], Map + "LC/left"));
            Assert.Null(PlayerProcess.Line(shows[0], Map + "RC/right"));

            Assert.Equal("Goblin Woods", Label(shows[1], Map + "CC/normal/1/name"));
            int[] stars = { 3, 2, 1 };
            for (int s = 1; s <= 3; s++)
            {
                // Cleared sections use chapter02, except the boss section 3, which uses chapter04.
                Assert.Contains("sprite chapter0" + (s == 3 ? 4 : 2), PlayerProcess.Line(shows[1], Map + "CC/normal/1/levels/" + s + "/pic"));
                for (int j = 1; j <= 3; j++)
                {
                    // Star j is shown exactly when j is at most the section's stars.
                    Assert.Equal(j <= stars[s - 1], PlayerProcess.Line(shows[1], Map + "CC/normal/1/levels/" + s + "/star" + j) != null);
                }
            }
            // 3 + 2 + 1 stars make 6 of 9.
            Assert.Equal("6/9", Label(shows[1], Map + "CB/bottom/points/star/num"));

            Assert.Equal("Shadow Woods", Label(shows[2], Map + "CC/super/1/name"));
            Assert.Contains("sprite chapter03", PlayerProcess.Line(shows[2], Map + "CC/super/1/levels/1/pic"));
            Assert.Contains("sprite chapter01", PlayerProcess.Line(shows[2], Map + "CC/super/1/levels/2/pic"));
        }
    }
}
