/*
 * Drives a scripted player process through the fight's side screens and then checks the snapshots
 * it produced and the save it left behind. Each test prepares a save directory, and may edit its
 * user record or hero level. It then runs a command list that starts in the main city and reads
 * each "show" output as one snapshot, in the order the "show" commands appear. The constants are
 * UI hierarchy paths, and a few of them are complete "click" commands ready to drop into a list.
 * Info and ItemCount are read after the run has finished, so they see what the game stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Tests.Saves;
using static Tests.Fights;

namespace Tests
{
    /// <summary>The fight's side screens (pause, relive, boss warning, drops, award, story, enemy info, star boxes), the label fights and the guided first fights.</summary>
    public class FightSideScreensTests
    {
        /// <summary>
        /// The other fight-screen paths are built on this root, so a change here moves all of them.
        /// </summary>
        const string Hud = "UI Root/fightui(Clone)/content/";
        const string Time = Hud + "CT/TimeLabel";
        const string HeroHp = Hud + "LT/content/player/hero0/power/hp/power";
        const string Attack = "click " + Hud + "RB/content/skillitem/skill0/Btn/Btn0";
        const string Story = "UI Root/storyui(Clone)/content/CB/content/";
        const string EnemyInfo = "UI Root/enemyinfo(Clone)/content/CC/content/";
        const string Pause = "UI Root/pauseui(Clone)/content/CC/";
        const string MsgBox = "UI Root/msgboxui(Clone)/content/CC/";
        const string Relive = "UI Root/reliveui(Clone)/content/CC/";
        const string Settle = "UI Root/settlementui(Clone)/content/";
        const string Award = "UI Root/fightawardui(Clone)/content/CC/";
        const string Map = "UI Root/gamelevelsui(Clone)/content/";
        /// <summary>
        /// The star box buttons sit on the level map screen, so their paths extend Map.
        /// </summary>
        const string Boxes = Map + "CB/bottom/points/reward/";
        const string StarBox = "UI Root/starrewardui(Clone)/";
        const string Lab = "UI Root/gamelabelui(Clone)/content/";
        const string LabSettle = "UI Root/settlementlabelui(Clone)/content/";
        /// <summary>
        /// Already a complete command, so it goes straight into a command list without another
        /// "click " prefix.
        /// </summary>
        const string LabButton = "click " + Saves.MainCity + "LB/content/items05/pic";
        const string Hint = "UI Root/hintui(Clone)/label";
        const string Guide = "click UI Root/userguideui(Clone)/content/";
        /// <summary>Mission records: chapter 1 won with 9 stars; chapter 2's first two sections with 3 stars each (2-3 open).</summary>
        const string ToStage23 = "1,0,0_0_0|1,3|2,3|3,3|;2,0,0_0_0|1,3|2,3|3,0|;";

        /// <summary>
        /// The lambda assigns the captured local. If Change never runs it, the method returns null.
        /// It is called between runs, so it reads the guide records the previous run stored.
        /// </summary>
        static List<UserGuidesInfo> GuideSteps(string dir)
        {
            List<UserGuidesInfo> steps = null;
            Saves.Change(dir, () => steps = DBUserInfoManager.GetUserGuides());
            return steps;
        }

        /// <summary>
        /// Month and day are not zero-padded, and the quotes match the other quoted values passed
        /// to SetUser.
        /// </summary>
        static string Day(DateTime d)
        {
            return "'" + d.Year + "-" + d.Month + "-" + d.Day + "'";
        }

        // ---- pause ----

        [Fact]
        public void PauseStopsTheFightClockContinueRunsItOnAndLeavingLosesTheFight()
        {
            string dir = Saves.PastGuide();

            // This list gives four snapshots: fight running, paused, continued, and after leaving
            // from the pause screen.
            List<List<string>> shows = Shows(Saves.InMainCity(dir, Cmds(StartFight(false, 1), new[] {
                StoryNext, StoryNext, "wait 2", EnemyInfoOk, "wait 1", "scene", "show",
                "click " + Hud + "RT/stop", "wait 3", "scene", "show",
                "click " + Pause + "btncontinue", "wait 2", "scene", "show",
                "click " + Hud + "RT/stop", "wait 1", "click " + Pause + "btnclose", "wait 2", "scene", "show" })));

            Assert.Equal("02:59", Label(shows[0], Time));
            Assert.True(Shows(shows[1], Pause + "btncontinue"));
            Assert.True(Shows(shows[1], Pause + "btnclose"));
            // The three seconds spent on the pause screen did not move the clock from 02:59.
            Assert.Equal("02:59", Label(shows[1], Time));
            Assert.False(Screen(shows[2], "pauseui(Clone)"));
            // After continuing and waiting two seconds, the clock has dropped from 02:59 to 02:57.
            Assert.Equal("02:57", Label(shows[2], Time));
            // Closing the pause screen ends the fight as a loss instead of resuming it.
            Assert.True(Shows(shows[3], Settle + "CC/lose/title"));
            Assert.False(Screen(shows[3], "pauseui(Clone)"));
        }

        // ---- relive ----

        [Fact]
        public void APhoenixFeatherRevivesTheHeroAndIsSpentThenThePaidReviveIsUnpaidAndClosingItLoses()
        {
            string dir = Saves.PastGuide();
            // Gives the save one of item 4005. That is the item counted in the revive message, and
            // the test expects its count to reach 0.
            Saves.Change(dir, () => Saves.AddItem(1000010, 4005, 1));

            // This list gives five snapshots: first death, after using the feather, second death,
            // after the refused paid revive, and after closing it.
            List<List<string>> shows = Shows(Saves.InMainCity(dir, Cmds(StartFight(false, 1), new[] {
                StoryNext, StoryNext, "wait 2", EnemyInfoOk, "wait 60", "scene", "show",
                "click " + MsgBox + "btncontinue", "wait 1", "scene", "show",
                "wait 60", "scene", "show",
                "click " + Relive + "btnok", "wait 2", "scene", "show",
                "click " + Relive + "btnclose", "wait 2", "scene", "show", "wait 2" })));

            Assert.False(Shows(shows[0], HeroHp));
            Assert.Equal("You have 1 Phoenix Feathers. Use one to revive?", Label(shows[0], MsgBox + "txt"));
            Assert.True(Shows(shows[1], HeroHp));
            Assert.False(Screen(shows[1], "msgboxui(Clone)"));
            Assert.False(Screen(shows[1], "settlementui(Clone)"));
            // The second death comes with no feathers left, so the paid relive screen replaces the
            // message box.
            Assert.False(Shows(shows[2], HeroHp));
            Assert.False(Screen(shows[2], "msgboxui(Clone)"));
            Assert.EndsWith("¥2", Label(shows[2], Relive + "LabelMoney"));
            // the billing stand-in answers unpaid: the offer stays, the hero stays dead, the fight goes on to no end
            Assert.True(Shows(shows[3], Relive + "btnok"));
            Assert.False(Shows(shows[3], HeroHp));
            Assert.False(Screen(shows[3], "settlementui(Clone)"));
            Assert.True(Shows(shows[4], Settle + "CC/lose/title"));
            // The single feather was spent and the coins stayed at 2000, so the failed paid revive
            // charged nothing.
            Assert.Equal(0, ItemCount(dir, 4005));
            Assert.Equal(2000, Info(dir).coin);
        }

        [Fact]
        public void EachReviveSpendsOneFeatherOfTheStackAndDecliningKeepsTheRest()
        {
            string dir = Saves.PastGuide();
            // With two feathers, each death asks again, and the count in the message drops by one
            // each time.
            Saves.Change(dir, () => Saves.AddItem(1000010, 4005, 2));

            List<List<string>> shows = Shows(Saves.InMainCity(dir, Cmds(StartFight(false, 1), new[] {
                StoryNext, StoryNext, "wait 2", EnemyInfoOk, "wait 60", "scene", "show",
                "click " + MsgBox + "btncontinue", "wait 2", "wait 60", "scene", "show",
                "click " + MsgBox + "btnclose", "wait 2", "scene", "show", "wait 2" })));

            Assert.Equal("You have 2 Phoenix Feathers. Use one to revive?", Label(shows[0], MsgBox + "txt"));
            Assert.Equal("You have 1 Phoenix Feathers. Use one to revive?", Label(shows[1], MsgBox + "txt"));
            Assert.True(Shows(shows[2], Settle + "CC/lose/title"));
            // The second offer was declined, so one of the two feathers is still in the save.
            Assert.Equal(1, ItemCount(dir, 4005));
        }

        // ---- boss, drops and the fight award ----

        [Fact]
        public void TheBossWarningShowsAtTheLastWaveBeforeTheBossBarTheFightIsWonAndTheWinScreensDiamondShopClosesToTheMainCity()
        {
            const string Shop = "UI Root/diamondshopui(Clone)/content/CC/content/";
            string dir = Saves.PastGuide();
            // This mission record and hero level 15 are set before StartFight(false, 3) so the
            // scripted attacks can finish the fight.
            SetUser(dir, new[] { "mission" }, new[] { "'1,0,0_0_0|1,3|2,3|3,0|;'" });
            SetHeroLevel(dir, 15);

            List<List<string>> shows = Shows(Saves.InMainCity(dir, Cmds(StartFight(false, 3), Attacks(350, 2, true), new[] { "wait 8", "scene", "show",
                "click " + Settle + "LT/Baby/diamondBtn", "wait 1", "scene", "show", "click " + Shop + "btn/closebtn", "click " + Award + "btnclose",
                "click " + Settle + "CC/btnnext", "wait 6", "scene", "show" })));
            // The last two snapshots come from the shop and the city. They are taken off the list
            // so that FindIndex and the final win check see only fight snapshots.
            List<string> shop = shows[shows.Count - 2], city = shows[shows.Count - 1];
            shows.RemoveRange(shows.Count - 2, 2);

            int warning = shows.FindIndex(s => Shows(s, "UI Root/bossui(Clone)/content/CC/content/Top"));
            int bar = shows.FindIndex(s => Shows(s, Hud + "RT/boss/name"));
            // FindIndex returns -1 when no snapshot matches, so the warning must be found before
            // its index is used.
            Assert.True(warning >= 0);
            Assert.Equal("Wave 3/3", Label(shows[warning], Hud + "RB/content/LabelWave"));
            // The boss bar may appear in the same snapshot as the warning or in a later one, but
            // never in an earlier one.
            Assert.True(bar >= warning);
            Assert.Equal("Goblin Chief", Label(shows[bar], Hud + "RT/boss/name"));
            Assert.True(Shows(shows[shows.Count - 1], Settle + "CC/win/title"));
            Assert.Equal("1500 Diamonds", Label(shop, Shop + "ItemList/uiGrid/3/num"));
            // Element 0 of a snapshot is the scene name, because each snapshot here is taken right
            // after a "scene" command.
            Assert.Equal("Main", city[0]);
            Assert.False(Screen(city, "diamondshopui(Clone)"));
        }

        [Fact]
        public void AStarRewardItemReachesTheSaveAndTheBackpackAndTheUnpaidFightAwardGivesNothing()
        {
            string dir = Saves.PastGuide();
            SetUser(dir, new[] { "mission" }, new[] { "'1,0,0_0_0|1,3|2,3|3,0|;'" });
            SetHeroLevel(dir, 15);

            List<List<string>> shows = Shows(Saves.InMainCity(dir, Cmds(StartFight(false, 3), Attacks(350, 0, true), new[] {
                "wait 8", "scene", "show", "click " + Award + "btnok", "wait 1", "scene", "show", "click " + Award + "btnclose", "wait 1",
                "click " + Settle + "LT/topcommes/close/returnbtn", "wait 6",
                "click " + Saves.MainCity + "LB/content/items01/pic", "wait 1", "click UI Root/backpackui(Clone)/content/LB/content/tab/3/off", "wait 1", "scene", "show", "wait 2" })));
            // Read after the run, so it includes the refused award as well as the fight's own
            // payout.
            UserInfo info = Info(dir);

            Assert.True(Shows(shows[0], Settle + "CC/win/con2/finish"));
            // The star reward icon shown on the win screen is the same item that later appears in
            // the backpack and is counted in the save.
            Assert.Contains("texture force/icons/item/5001", PlayerProcess.Line(shows[0], Settle + "CC/win/con2/itemicon"));
            Assert.True(Shows(shows[0], Award + "btnok"));
            Assert.Equal("50000", Label(shows[0], Award + "item3/Label"));
            Assert.Equal("2700", Label(shows[0], Settle + "RT/coin/Label"));
            // unpaid: the award stays open and nothing is added
            Assert.True(Shows(shows[1], Award + "btnok"));
            // The coins still read 2700, the amount the win screen already showed, so the award
            // added nothing.
            Assert.Equal("2700", Label(shows[1], Settle + "RT/coin/Label"));
            Assert.Equal("10", Label(shows[1], Settle + "RT/gold/Label"));
            const string Gem = "UI Root/backpackui(Clone)/content/CC/content/ItemList/UIGrid/gem/0/content/";
            // The third snapshot is the backpack's gem tab, and the reward is its first entry.
            Assert.Equal("Ruby", Label(shows[2], Gem + "name"));
            Assert.Contains("texture force/icons/item/5001", PlayerProcess.Line(shows[2], Gem + "head/headpic"));
            Assert.Equal(1, ItemCount(dir, 5001));
            Assert.Equal(1, ItemCount(dir, 2001));
            Assert.Equal(2700, info.coin);
            Assert.Equal(10, info.gold);
        }

        // ---- story and enemy info ----

        [Fact]
        public void TheStoryTypesItsLineANextShowsItAllAndTheNextNextOpensTheEnemyCard()
        {
            string dir = Saves.PastGuide();

            // This list gives three snapshots: the story after one second, after the first
            // StoryNext, and after the second.
            List<List<string>> shows = Shows(Saves.InMainCity(dir, Cmds(StartFight(false, 1), new[] {
                "wait 1", "scene", "show", StoryNext, "scene", "show", StoryNext, "wait 1", "scene", "show" })));

            Assert.Equal("Squire Tom", Label(shows[0], Story + "Name"));
            // One second in, the story line has not been typed yet.
            Assert.Equal("", Label(shows[0], Story + "Label"));
            // No wait follows the first StoryNext, so the whole line appearing here comes from the
            // click itself.
            Assert.Equal("The woods are full of goblins. Watch your step.", Label(shows[1], Story + "Label"));
            Assert.False(Screen(shows[1], "enemyinfo(Clone)"));
            Assert.False(Screen(shows[2], "storyui(Clone)"));
            Assert.Equal("Goblin Grunt", Label(shows[2], EnemyInfo + "name"));
        }

        [Fact]
        public void TheEnemyCardPausesTheFightAndIsNotShownAgainWhenTheEnemyComesBack()
        {
            string dir = Saves.PastGuide();

            // The ten seconds spent on the enemy card come before the OK. The snapshots after the
            // second one come from Attacks.
            List<List<string>> shows = Shows(Saves.InMainCity(dir, Cmds(StartFight(false, 1), new[] { StoryNext, StoryNext, "wait 10", "scene", "show", EnemyInfoOk, "wait 1", "scene", "show" },
                Attacks(40, 5, false))));

            Assert.Equal("Goblin Grunt", Label(shows[0], EnemyInfo + "name"));
            // The clock still reads 02:59 one second after the card closes, so the ten seconds on
            // the card did not run it.
            Assert.Equal("02:59", Label(shows[1], Time));
            Assert.False(Screen(shows[1], "enemyinfo(Clone)"));
            // section 1-1's second wave brings Goblin Grunts again
            Assert.Contains(shows, s => Label(s, Hud + "RB/content/LabelWave") == "Wave 2/2");
            // Skip(1) drops the snapshot where the first card is open. No later snapshot may show
            // the card again.
            Assert.DoesNotContain(shows.Skip(1), s => Screen(s, "enemyinfo(Clone)"));
        }

        // ---- star boxes ----

        [Fact]
        public void AStarBoxIsRefusedBelowItsStarsAndOpensAtThemPayingItsRewardsIntoTheSave()
        {
            string dir = Saves.PastGuide(2000, 0);
            // Chapter 2's first two sections with 3 stars each make the 6 stars the map shows.
            SetUser(dir, new[] { "mission" }, new[] { "'" + ToStage23 + "'" });

            // This list gives four snapshots: the map, the refused 9-star box, the 6-star box, and
            // the map after claiming.
            List<List<string>> shows = Shows(Saves.InMainCity(dir, "click " + Saves.MainCity + "RB/content/items02", "wait 1", "scene", "show",
                "click " + Boxes + "reward3/pic", "wait 1", "scene", "show", "click " + StarBox + "mask", "wait 1",
                "click " + Boxes + "reward2/pic", "wait 1", "scene", "show", "click " + StarBox + "content/CC/okbtn", "wait 1", "scene", "show", "wait 2"));
            UserInfo info = Info(dir);

            // 3 + 3 stars in chapter 2 give 6 of the chapter's 9.
            Assert.Equal("6/9", Label(shows[0], Map + "CB/bottom/points/star/num"));
            Assert.Contains("sprite boxcolose", PlayerProcess.Line(shows[0], Boxes + "reward3/pic"));
            Assert.Contains("sprite bx02", PlayerProcess.Line(shows[0], Boxes + "reward2/pic"));
            // Box 3 needs 9 stars, and 6 is not enough, so it shows the hint without an ok button.
            Assert.Equal("Collect 9 stars to open", Label(shows[1], StarBox + "content/CC/hintlabel"));
            Assert.False(Shows(shows[1], StarBox + "content/CC/okbtn"));
            Assert.True(Shows(shows[2], StarBox + "content/CC/okbtn"));
            // Box 2 needs 6 stars, and all 6 are earned, so its ok button shows.
            Assert.Equal("6/6", Label(shows[2], StarBox + "content/CC/content/star/num"));
            Assert.Contains("sprite boxempty", PlayerProcess.Line(shows[3], Boxes + "reward2/pic"));
            Assert.Contains("sprite boxcolose", PlayerProcess.Line(shows[3], Boxes + "reward3/pic"));
            Assert.Equal("30", Label(shows[3], Saves.Diamonds));
            Assert.Equal(30, info.gold);
            Assert.Equal(1, ItemCount(dir, 5002));
            // The claim is stored in chapter 2's record: 0_0_0 in the seeded record becomes 0_1_0.
            Assert.Contains(";2,0,0_1_0|", info.mission);
        }

        [Fact]
        public void AClaimedStarBoxStaysEmptyAfterARestartAndCannotBeClaimedAgain()
        {
            string dir = Saves.PastGuide(2000, 0);
            // Seeds chapter 2's record with 0_1_0, the form a claim leaves behind, to check that
            // the claim survives a fresh start.
            SetUser(dir, new[] { "mission" }, new[] { "'1,0,0_0_0|1,3|2,3|3,3|;2,0,0_1_0|1,3|2,3|3,0|;'" });

            List<List<string>> shows = Shows(Saves.InMainCity(dir, "click " + Saves.MainCity + "RB/content/items02", "wait 1",
                "click " + Boxes + "reward2/pic", "wait 1", "scene", "show", "click " + StarBox + "content/CC/okbtn", "wait 1", "wait 2"));

            Assert.Contains("sprite boxempty", PlayerProcess.Line(shows[0], Boxes + "reward2/pic"));
            Assert.Equal("Reward claimed", Label(shows[0], StarBox + "content/CC/hintlabel"));
            Assert.False(Shows(shows[0], StarBox + "content/CC/okbtn"));
            UserInfo info = Info(dir);
            // The refused click left gold and item 5002 at 0.
            Assert.Equal(0, info.gold);
            Assert.Equal(0, ItemCount(dir, 5002));
        }

        // ---- label fights ----

        [Fact]
        public void ALabelFightWonPaysPointsAndCoinsUsesTheDaysAttemptAndRefusesAnother()
        {
            string dir = Saves.PastGuide(2000);
            SetUser(dir, new[] { "mission" }, new[] { "'" + ToStage23 + "'" });
            SetHeroLevel(dir, 15);

            // The snapshot indices below assume Attacks(300, 0, false) adds no snapshots of its
            // own.
            List<List<string>> shows = Shows(Saves.InMainCity(dir, Cmds(new[] { LabButton, "wait 1", "scene", "show", "click " + Lab + "RB/btn", "wait 6", "scene", "show" },
                Attacks(300, 0, false), new[] { "wait 8", "scene", "show", "click " + LabSettle + "CC/btnagain", "wait 1", "scene", "show",
                    "click " + LabSettle + "LT/topcommes/close/returnbtn", "wait 6", "scene", "show", "wait 2" })));
            UserInfo info = Info(dir);

            // The save is past stage 2-2 and no attempt has been used yet today, so one is left.
            Assert.Equal("1 left", Label(shows[0], Lab + "RB/count/num"));
            Assert.Equal("0", Label(shows[0], Lab + "RC/point/num"));
            Assert.Equal("FightLab", shows[1][0]);
            Assert.Equal("Waves cleared: 4", Label(shows[2], LabSettle + "CC/panel/LabelRound"));
            Assert.Equal("50", Label(shows[2], LabSettle + "CC/panel/points/num"));
            Assert.Equal("5000", Label(shows[2], LabSettle + "CC/panel/coins/LabelCoin"));
            // The 2000 starting coins plus the 5000 from the fight make 7000.
            Assert.Equal("7000", Label(shows[2], LabSettle + "RT/coin/Label"));
            // The day's only attempt is used, so btnagain only shows a hint and the scene stays
            // FightLab.
            Assert.Equal("No Guard Lab attempts left today.", Label(shows[3], Hint));
            Assert.Equal("FightLab", shows[3][0]);
            Assert.Equal("Main", shows[4][0]);
            // Back in the main city, the used attempt and the 50 points are reflected on the lab
            // screen.
            Assert.Equal("0 left", Label(shows[4], Lab + "RB/count/num"));
            Assert.Equal("50", Label(shows[4], Lab + "RC/point/num"));
            Assert.Equal(50, info.labpoint);
            Assert.Equal(1, info.labcount);
            Assert.Equal(7000, info.coin);
        }

        [Fact]
        public void ALostLabelFightStillUsesTheAttemptAndPaysNothingWhenNoWaveIsCleared()
        {
            // The hero level is not raised, so the hero dies during the sixty-second wait.
            string dir = Saves.PastGuide(2000);
            SetUser(dir, new[] { "mission" }, new[] { "'" + ToStage23 + "'" });

            List<List<string>> shows = Shows(Saves.InMainCity(dir, LabButton, "wait 1", "click " + Lab + "RB/btn", "wait 6",
                "wait 60", "scene", "show", "click " + Relive + "btnclose", "wait 3", "scene", "show", "wait 2"));
            UserInfo info = Info(dir);

            Assert.Equal("FightLab", shows[0][0]);
            Assert.False(Shows(shows[0], HeroHp));
            Assert.Equal("Waves cleared: 0", Label(shows[1], LabSettle + "CC/panel/LabelRound"));
            Assert.Equal("0", Label(shows[1], LabSettle + "CC/panel/points/num"));
            Assert.Equal("0", Label(shows[1], LabSettle + "CC/panel/coins/LabelCoin"));
            // The attempt is counted even though the fight was lost and paid nothing.
            Assert.Equal(1, info.labcount);
            Assert.Equal(0, info.labpoint);
            // The coins stay at the 2000 that PastGuide(2000) was given.
            Assert.Equal(2000, info.coin);
        }

        [Fact]
        public void TheLabGivesOneAttemptADayTwoToAVipAndANewDayGivesThemBack()
        {
            string used = Saves.PastGuide();
            // Three saves differ only in the last login day and the vip flag, and each has one
            // attempt already used.
            SetUser(used, new[] { "mission", "labcount", "lastlogin" }, new[] { "'" + ToStage23 + "'", "1", Day(DateTime.Now) });
            string vip = Saves.PastGuide();
            SetUser(vip, new[] { "mission", "labcount", "lastlogin", "vip" }, new[] { "'" + ToStage23 + "'", "1", Day(DateTime.Now), "1" });
            string yesterday = Saves.PastGuide();
            SetUser(yesterday, new[] { "mission", "labcount", "lastlogin" }, new[] { "'" + ToStage23 + "'", "1", Day(DateTime.Now.AddDays(-1)) });

            // The used save yields two snapshots: the lab screen, and the refusal after pressing
            // the fight button.
            List<List<string>> usedShows = Shows(Saves.InMainCity(used, LabButton, "wait 1", "scene", "show", "click " + Lab + "RB/btn", "wait 0.5", "scene", "show"));
            // These runs have a single "show", so Label reads their lines directly without
            // splitting them into snapshots.
            List<string> vipLines = Saves.InMainCity(vip, LabButton, "wait 1", "show");
            List<string> newDay = Saves.InMainCity(yesterday, LabButton, "wait 1", "show", "wait 2");

            Assert.Equal("0 left", Label(usedShows[0], Lab + "RB/count/num"));
            Assert.Equal("No Guard Lab attempts left today.", Label(usedShows[1], Hint));
            Assert.Equal("Main", usedShows[1][0]);
            // Both saves have used one attempt, but the vip save's daily limit of two leaves one.
            Assert.Equal("1 left", Label(vipLines, Lab + "RB/count/num"));
            Assert.Equal("1 left", Label(newDay, Lab + "RB/count/num"));
            // A last login on the previous day resets the stored count to 0, which gives the
            // attempt back.
            Assert.Equal(0, Info(yesterday).labcount);
            Assert.Equal(1, Info(used).labcount);
        }

        [Fact]
        public void TheLabStaysLockedUntilStage22IsWon()
        {
            string dir = Saves.PastGuide();
            // Chapter 2's second section has 0 stars, so stage 2-2 counts as not won.
            SetUser(dir, new[] { "mission" }, new[] { "'1,0,0_0_0|1,3|2,3|3,3|;2,0,0_0_0|1,3|2,0|;'" });

            // Without a "scene" command, the lines hold only the two "show" outputs, one before
            // the click and one after.
            List<string> lines = Saves.InMainCity(dir, "show", LabButton, "wait 1", "show");

            Assert.True(Shows(lines, Saves.MainCity + "LB/content/items05/lock"));
            Assert.Equal("The Guard Lab unlocks after stage 2-2.", Label(lines, Hint));
            Assert.False(Screen(lines, "gamelabelui(Clone)"));
        }

        // ---- the guided first fights ----

        [Fact]
        public void AGuidedFightLeftMidwayIsReplayedAndAfterTheFirstIsWonARestartResumesAtTheSecond()
        {
            string dir = PlayerProcess.NewDataDir();
            // Every run starts with the same login, because each PlayerProcess.Run starts the game
            // anew on the same data directory.
            string[] login = { "wait 3", "click " + PlayerProcess.Start, "wait 5" };

            // With GuidedRounds(80), the first guided fight is left before it is won.
            PlayerProcess.Run(dir, Cmds(login, GuidedRounds(80)));
            List<UserGuidesInfo> midway = GuideSteps(dir);
            // With GuidedRounds(170), the replayed first guided fight is won.
            List<List<string>> again = Shows(PlayerProcess.Run(dir, Cmds(login, new[] { "scene", "show" }, GuidedRounds(170), new[] { "wait 2" })));
            List<UserGuidesInfo> afterFirst = GuideSteps(dir);
            List<List<string>> resumed = Shows(PlayerProcess.Run(dir, Cmds(login, new[] { "scene", "show", StoryNext, "scene", "show" })));

            // The fight left midway is not marked passed, so the next login starts it again.
            Assert.Equal(0, midway.First(s => s.id == 0).ispass);
            Assert.Equal("FightForest", again[0][0]);
            Assert.Equal("Goblins on the training ground!", Label(again[0], Story + "Label"));
            Assert.Equal(1, afterFirst.First(s => s.id == 0).ispass);
            // Only step 0 is passed after the win, so the restart resumes at step 1's fight.
            Assert.Equal(0, afterFirst.First(s => s.id == 1).ispass);
            Assert.Equal("FightForest", resumed[0][0]);
            Assert.Equal("Ash Knight", Label(resumed[0], Story + "Name"));
            Assert.StartsWith("An ambush", Label(resumed[1], Story + "Label"));
        }
    }
}
