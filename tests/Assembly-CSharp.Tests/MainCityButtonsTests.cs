/*
 * Tests for the main city's side buttons. Each test prepares a save, often by writing user or task
 * rows, and runs commands through Saves.InMainCity. Parts splits the printed output at each "Main"
 * line, and the test checks labels and buttons in each part before reading the save back with
 * Read. The tests treat a printed line ending in "click" as a button that takes clicks, which
 * tells enabled buttons from disabled ones. The second settings test and the exchange-code test
 * instead drive game classes in this process after Engine.Reset, without a run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LSharpDLL;
using UnityEngine;
using Xunit;
using static Tests.Saves;
using static Tests.Fights;

namespace Tests
{
    /// <summary>Sign-in, tasks, online award, lottery, settings, exchange/BBS/customer service.</summary>
    public class MainCityButtonsTests
    {
        const string City = Saves.MainCity;
        const string Sign = "UI Root/signinui(Clone)/content/CC/content/";
        const string SignButton = Sign + "btn/signinbtn";
        const string Tasks = "UI Root/tasksui(Clone)/content/CC/ItemList/UIGrid/";
        const string OnlineAward = "UI Root/onlineawardui(Clone)/content/CC/";
        /// <summary>
        /// This is the main city's online countdown label, whose text changes from one show to the
        /// next.
        /// </summary>
        const string OnlineLabel = City + "RC/content/items04/Label";
        const string Lottery = "UI Root/lotteryui(Clone)/content/CC/";
        const string Settings = "UI Root/adjustmentsui(Clone)/content/CC/content/";
        /// <summary>
        /// The tests close this shop screen after a refused lottery draw and after the early online
        /// award click; its title sprite tells coins from diamonds.
        /// </summary>
        const string NotEnough = "UI Root/notdiamondshopui(Clone)/content/CC/content/";
        /// <summary>Prints "Main": splits the output of several shows.</summary>
        const string Mark = "scene";

        /// <summary>
        /// A snapshot of the save's user, item, hero and task rows, taken by Read after a run.
        /// </summary>
        class Save
        {
            public UserInfo Info;
            public List<ItemObject> Items;
            public List<NpcObject> Npcs;
            public List<UserTaskInfo> Tasks;

            public int ItemNum(int itemId)
            {
                // This sums every row holding the item id, since a count may be spread over
                // several rows; an absent item gives 0.
                return Items.Where(i => i.itemid == itemId).Sum(i => i.itemnum);
            }
        }

        static Save Read(string dir)
        {
            Save save = new Save();
            Saves.Change(dir, () =>
            {
                // The user row is looked up by the device's unique id.
                save.Info = DBUserInfoManager.GetUserInfo(SystemInfo.deviceUniqueIdentifier);
                save.Items = DBUserInfoManager.GetUserItems();
                save.Npcs = DBUserInfoManager.GetUserNpcs();
                save.Tasks = DBUserInfoManager.GetUserTasks();
            });
            return save;
        }

        static void AddTask(int id, int type, int tag, string progress)
        {
            // The progress string goes in already wrapped in single quotes, as SetUser's string
            // values do, while the numbers go in bare.
            DBUserInfoManager.InsertInfo("UserTaskTable", new[] { id.ToString(), type.ToString(), tag.ToString(), "'" + progress + "'" }, true);
        }

        /// <summary>The output split at each "scene" command's line.</summary>
        static List<List<string>> Parts(List<string> lines)
        {
            // Parts starts with one part, so lines before the first "Main" land in parts[0]. The
            // "Main" lines themselves are dropped, so [a, Main, b, Main] gives [[a], [b], []].
            List<List<string>> parts = new List<List<string>> { new List<string>() };
            foreach (string l in lines)
            {
                if (l == "Main") parts.Add(new List<string>());
                else parts[parts.Count - 1].Add(l);
            }
            return parts;
        }

        static string Day(DateTime d)
        {
            // No zero padding, the form lastsign is saved in, so today's value compares equal to
            // it.
            return d.Year + "-" + d.Month + "-" + d.Day;
        }

        // ---- sign-in ----

        [Fact]
        public void SigningInPaysTheDayOnceAndTheSignedDayIsKeptAfterARestart()
        {
            string dir = Saves.PastGuide(2000);
            // The run signs in, shows, prints Mark, then clicks the same button again and shows
            // again.
            List<List<string>> parts = Parts(Saves.InMainCity(dir, "click " + City + "RC/content/items01/pic", "wait 1",
                "click " + SignButton, "wait 1", "show", Mark, "click " + SignButton, "wait 2", "show"));

            // 2000 coins plus day 1's 2000 make 4000, and the second click pays nothing more.
            Assert.Contains("label \"4000\"", PlayerProcess.Line(parts[0], Saves.Coin));
            Assert.True(Shows(parts[0], Sign + "ItemList/uiGrid/1/content/0/off"));
            Assert.Contains("label \"You got Coins!\"", PlayerProcess.Line(parts[0], "UI Root/hintui(Clone)/label"));
            Assert.Contains("label \"4000\"", PlayerProcess.Line(parts[1], Saves.Coin));
            // The button's line no longer ends in "click" once the day is signed.
            Assert.False(PlayerProcess.Line(parts[1], SignButton).EndsWith("click"));

            // A second run, after a restart, still shows the signed look: Sprite2 instead of
            // Sprite1, with day 1 ticked off.
            List<string> again = Saves.InMainCity(dir, "click " + City + "RC/content/items01/pic", "wait 1", "show", "click " + SignButton, "wait 2");
            Assert.True(Shows(again, SignButton + "/Sprite2"));
            Assert.False(Shows(again, SignButton + "/Sprite1"));
            Assert.True(Shows(again, Sign + "ItemList/uiGrid/1/content/0/off"));
            Save save = Read(dir);
            Assert.Equal(4000, save.Info.coin);
            // The sign string lists day-row pairs, each ending in a comma; continuesign counts the
            // run of days and lastsign is today.
            Assert.Equal("1-0,", save.Info.sign);
            Assert.Equal(1, save.Info.continuesign);
            Assert.Equal(Day(DateTime.Now), save.Info.lastsign);
        }

        [Fact]
        public void ANewDaySignsTheNextDayAndAVipGetsBothRowsOfIt()
        {
            string dir = Saves.PastGuide();
            // With VIP 1, day 1's two rows signed and lastsign yesterday, today is day 2.
            SetUser(dir, new[] { "vip", "sign", "continuesign", "lastsign" }, new[] { "1", "'1-0,1-1,'", "1", "'" + Day(DateTime.Now.AddDays(-1)) + "'" });

            List<string> lines = Saves.InMainCity(dir, "click " + City + "RC/content/items01/pic", "wait 1", "click " + SignButton, "wait 2", "show");

            // Both rows of day 2 are ticked and day 3 is not.
            Assert.True(Shows(lines, Sign + "ItemList/uiGrid/2/content/0/off"));
            Assert.True(Shows(lines, Sign + "ItemList/uiGrid/2/content/1/off"));
            Assert.False(Shows(lines, Sign + "ItemList/uiGrid/3/content/0/off"));
            Save save = Read(dir);
            Assert.Equal("1-0,1-1,2-0,2-1,", save.Info.sign);
            Assert.Equal(2, save.Info.continuesign);
            // The expected count reads as 2 already in the save plus 2 from each of day 2's two
            // rows.
            Assert.Equal(2 + 2 * 2, save.ItemNum(4001));
        }

        [Fact]
        public void AfterTheSeventhDayANewDayCannotBeSigned()
        {
            string dir = Saves.PastGuide(2000);
            // Seven days are signed through yesterday, so the next click must not add an eighth.
            SetUser(dir, new[] { "sign", "continuesign", "lastsign" }, new[] { "'1-0,2-0,3-0,4-0,5-0,6-0,7-0,'", "7", "'" + Day(DateTime.Now.AddDays(-1)) + "'" });

            List<string> lines = Saves.InMainCity(dir, "click " + City + "RC/content/items01/pic", "wait 1", "show", "click " + SignButton, "wait 2");

            // The button keeps its signed look and nothing in the save changes, coins included.
            Assert.True(Shows(lines, SignButton + "/Sprite2"));
            Save save = Read(dir);
            Assert.Equal(7, save.Info.continuesign);
            Assert.Equal("1-0,2-0,3-0,4-0,5-0,6-0,7-0,", save.Info.sign);
            Assert.Equal(2000, save.Info.coin);
        }

        // ---- tasks ----

        [Fact]
        public void AFinishedTaskIsClaimedForItsDiamondsAndAnUnfinishedOneCannotBe()
        {
            string dir = Saves.PastGuide(2000, 0);
            // Task 501 with tag 1 and progress 100 is finished but not claimed.
            Saves.Change(dir, () => AddTask(501, 4, 1, "100"));

            // The show before Mark lists the tasks. Then task1's button, which is inactive, and
            // task0's button are clicked.
            List<List<string>> parts = Parts(Saves.InMainCity(dir, "click " + City + "LB/content/items04/pic", "wait 1", "show", Mark,
                "click " + Tasks + "task1/btnget", "click " + Tasks + "task0/btnget", "wait 2", "show"));

            Assert.Contains("label \"Getting Strong\"", PlayerProcess.Line(parts[0], Tasks + "task0/info/name"));
            Assert.Contains("label \"100%\"", PlayerProcess.Line(parts[0], Tasks + "task0/info/progressLabel"));
            // The finished task sorts first and takes clicks; the unfinished one has btnnotget
            // instead.
            Assert.EndsWith("click", PlayerProcess.Line(parts[0], Tasks + "task0/btnget"));
            Assert.True(Shows(parts[0], Tasks + "task1/btnnotget"));
            // Clicking the inactive button printed "no active object" instead of doing anything.
            Assert.Contains("no active object " + Tasks + "task1/btnget", parts[1]);
            // Claiming pays 10 diamonds from 0, drops the task from the list and moves its saved
            // tag from 1 to 2, while Mighty Team is listed.
            Assert.Contains("label \"10\"", PlayerProcess.Line(parts[1], Saves.Diamonds));
            Assert.DoesNotContain(parts[1], l => l.Contains("\"Getting Strong\""));
            Assert.Contains(parts[1], l => l.StartsWith(Tasks) && l.Contains("label \"Mighty Team\""));
            Save save = Read(dir);
            Assert.Equal(10, save.Info.gold);
            UserTaskInfo task = save.Tasks.Single(t => t.id == 501);
            Assert.Equal(2, task.tag);
        }

        [Fact]
        public void TheTaskListPutsFinishedTasksFirstShowsSavedProgressAndSkipsClaimedOnes()
        {
            string dir = Saves.PastGuide();
            Saves.Change(dir, () =>
            {
                // As these tests use tags: 0 is unfinished, 1 is finished and 2 is claimed.
                AddTask(101, 0, 0, "50");
                AddTask(301, 2, 1, "100");
                AddTask(501, 4, 2, "100");
            });

            List<string> lines = Saves.InMainCity(dir, "click " + City + "LB/content/items04/pic", "wait 1", "show");

            // The finished 301 comes before the 101 at 50%, even though 101 was added first.
            Assert.Contains("label \"Growing Up\"", PlayerProcess.Line(lines, Tasks + "task0/info/name"));
            Assert.True(Shows(lines, Tasks + "task0/btnget"));
            Assert.Contains("label \"Into the Woods\"", PlayerProcess.Line(lines, Tasks + "task1/info/name"));
            Assert.Contains("label \"50%\"", PlayerProcess.Line(lines, Tasks + "task1/info/progressLabel"));
            Assert.True(Shows(lines, Tasks + "task1/btnnotget"));
            // Task 501, already claimed, is left out of the list.
            Assert.DoesNotContain(lines, l => l.Contains("\"Getting Strong\""));
            Assert.Contains(lines, l => l.StartsWith(Tasks) && l.Contains("label \"Mighty Team\""));
        }

        // ---- online award ----

        [Fact]
        public void TheOnlineAwardIsRefusedBeforeFiveMinutesClaimedAfterAndTheCountDownRestarts()
        {
            string dir = Saves.PastGuide(2000);

            // There are four parts: the click before five minutes, the show after waiting 300
            // seconds, the opened award screen, and the city after claiming.
            List<List<string>> parts = Parts(Saves.InMainCity(dir, "click " + City + "RC/content/items04/pic", "wait 1", "show", Mark,
                "click " + NotEnough + "closebtn", "wait 300", "show", Mark,
                "click " + City + "RC/content/items04/pic", "wait 1", "show", Mark,
                "click " + OnlineAward + "btnok", "wait 1", "click " + City + "RC/content/items04/pic", "wait 1", "show", "wait 2"));

            // Too early, the award screen does not open and the countdown is not at 00:00.
            Assert.False(Screen(parts[0], "onlineawardui(Clone)"));
            Assert.DoesNotContain("\"00:00\"", PlayerProcess.Line(parts[0], OnlineLabel));
            Assert.Contains("label \"00:00\"", PlayerProcess.Line(parts[1], OnlineLabel));
            // The award screen offers 2000 coins, and its OK button takes clicks.
            Assert.Contains("label \"2000\"", PlayerProcess.Line(parts[2], OnlineAward + "Label 1"));
            Assert.EndsWith("click", PlayerProcess.Line(parts[2], OnlineAward + "btnok"));
            Assert.False(Screen(parts[3], "onlineawardui(Clone)"));
            // 2000 + 2000 = 4000 coins. The countdown has restarted just under five minutes, so
            // only its "04:5" start is matched.
            Assert.Contains("label \"4000\"", PlayerProcess.Line(parts[3], Saves.Coin));
            Assert.Contains("label \"04:5", PlayerProcess.Line(parts[3], OnlineLabel));
            Assert.Equal(4000, Read(dir).Info.coin);
        }

        // ---- lottery ----

        /// <summary>Commands that go on through a ten draw's pauses (a hero or an equipment stops it) to its end.</summary>
        static IEnumerable<string> ThroughTenDraw()
        {
            // The first wait lets the cards start. Each later click goes on past a pause with time
            // to continue, so ten clicks cover a stop on every card.
            List<string> c = new List<string> { "wait 4" };
            for (int i = 0; i < 10; i++)
            {
                c.Add("click " + Lottery + "drawcardpanel/ten/simple/hint");
                c.Add("wait 2");
            }
            return c;
        }

        [Fact]
        public void DrawingOnceTenTimesAndFreeTakesTheCostsShowsTheCardsAndSavesThePrizes()
        {
            // The save holds 100000 coins and 300 diamonds, enough for every draw, plus one of
            // item 4004, the free draw's ticket.
            string dir = Saves.PastGuide(100000, 300);
            Saves.Change(dir, () => Saves.AddItem(1000006, 4004, 1));
            // There are four parts: the coin single draw, the diamond ten draw, the free draw, and
            // the select panel afterwards.
            List<string> commands = new List<string> { "click " + City + "LC/content/items02/pic", "wait 1",
                "click " + Lottery + "selectpanel/drawcard1/leftbtn", "wait 5", "show", Mark,
                "click " + Lottery + "drawcardpanel/hint", "wait 1", "click " + Lottery + "selectpanel/drawcard2/rightbtn" };
            commands.AddRange(ThroughTenDraw());
            commands.AddRange(new[] { "show", Mark, "click " + Lottery + "drawcardpanel/hint", "wait 1",
                "click " + Lottery + "selectpanel/drawcard2/freebtn", "wait 5", "show", Mark,
                "click " + Lottery + "drawcardpanel/hint", "wait 8", "show" });

            List<List<string>> parts = Parts(Saves.InMainCity(dir, commands.ToArray()));

            // once for coins: the first paid draws come from the unlucky pool (8000 coins or 3 potions)
            string once = PlayerProcess.Line(parts[0], Lottery + "drawcardpanel/simple/icon/num");
            Assert.True(once.Contains("label \"8000\"") || once.Contains("label \"3\""), once);
            // The coin draw leaves the diamonds at 300.
            Assert.Contains("label \"300\"", PlayerProcess.Line(parts[0], Saves.Diamonds));
            // ten for diamonds: ten cards
            for (int i = 0; i < 10; i++)
                Assert.DoesNotContain("texture -", PlayerProcess.Line(parts[1], Lottery + "drawcardpanel/ten/content/" + i + "/pic"));
            // Each of the ten cards has a picture, and the ten draw took 270 diamonds, from 300 to
            // 30.
            Assert.Contains("label \"30\"", PlayerProcess.Line(parts[1], Saves.Diamonds));
            // free with the ticket: the 11th counted draw is the bonus row's (count 10: pool 8, Storm Archer)
            Assert.Contains("label \"Storm Archer\"", PlayerProcess.Line(parts[2], Lottery + "drawcardpanel/simple/hero/name"));
            // The free draw spends the ticket, not diamonds.
            Assert.Contains("label \"30\"", PlayerProcess.Line(parts[2], Saves.Diamonds));
            // With the ticket gone, the paid button replaces the free one.
            Assert.False(Shows(parts[3], Lottery + "selectpanel/drawcard2/freebtn"));
            Assert.True(Shows(parts[3], Lottery + "selectpanel/drawcard2/leftbtn"));

            Save save = Read(dir);
            Assert.Equal(30, save.Info.gold);
            // The count of 11 is the ten diamond draws plus the free one; coin draws leave the
            // count alone, as the coin ten-draw test shows.
            Assert.Equal(11, save.Info.lotterycount);
            Assert.Equal(0, save.ItemNum(4004));
            // The single coin draw took 10000, so what remains above 90000 is coin prizes, in
            // steps of 8000.
            int won = save.Info.coin - (100000 - 10000);
            Assert.True(won >= 0 && won <= 7 * 8000 && won % 8000 == 0, "coins " + save.Info.coin);
            // The Storm Archer from the free draw is saved as a hero.
            Assert.Contains(save.Npcs, n => n.npcId == 3000016);
        }

        [Fact]
        public void ACoinTenDrawCosts90000LeavesTheCountAndEveryPrizeReachesTheSave()
        {
            string dir = Saves.PastGuide(100000, 0);
            // Count 6 is past the unlucky draws, so all ten draws come from the coin pool.
            SetUser(dir, new[] { "lotterycount" }, new[] { "6" });

            List<string> lines = Saves.InMainCity(dir, "click " + City + "LC/content/items02/pic", "wait 1",
                "click " + Lottery + "selectpanel/drawcard1/rightbtn", "wait 12", "show", "click " + Lottery + "drawcardpanel/hint", "wait 8");

            Assert.EndsWith("click", PlayerProcess.Line(lines, Lottery + "drawcardpanel/hint"));
            Save save = Read(dir);
            // past the unlucky draws all ten come from the coin pool: 5000 coins, 2 potions, an Emerald or 2 shards
            Assert.Equal(0, (save.Info.coin - 10000) % 5000);
            // Each draw is counted once by its prize kind: coins in steps of 5000 above 10000,
            // item 4001 in pairs above the 2 already held, item 5002 singly and item 3101 in
            // pairs.
            int prizes = (save.Info.coin - 10000) / 5000 + (save.ItemNum(4001) - 2) / 2 + save.ItemNum(5002) + save.ItemNum(3101) / 2;
            Assert.Equal(10, prizes);
            // The coin ten draw leaves the count at 6.
            Assert.Equal(6, save.Info.lotterycount);
        }

        [Fact]
        public void PaidTenDrawsAreRefusedWithoutTheirFullCost()
        {
            // The save is one short of each cost: 89999 against 90000 coins and 269 against 270
            // diamonds.
            string dir = Saves.PastGuide(89999, 269);

            List<List<string>> parts = Parts(Saves.InMainCity(dir, "click " + City + "LC/content/items02/pic", "wait 1",
                "click " + Lottery + "selectpanel/drawcard1/rightbtn", "wait 1", "show", Mark,
                "click " + NotEnough + "closebtn", "wait 1", "click " + Lottery + "selectpanel/drawcard2/rightbtn", "wait 1", "show", "wait 2"));

            // The shop screen's title sprite shows which currency was missing.
            Assert.Contains("sprite supplegold", PlayerProcess.Line(parts[0], NotEnough + "tbg/biaotoufont"));
            Assert.Contains("sprite supplediamond", PlayerProcess.Line(parts[1], NotEnough + "tbg/biaotoufont"));
            // In both parts the select panel stays and no draw panel opens.
            foreach (List<string> part in parts)
            {
                Assert.True(Shows(part, Lottery + "selectpanel/drawcard1/rightbtn"));
                Assert.False(Screen(part, "lotteryui(Clone)/content/CC/drawcardpanel"));
            }
            Save save = Read(dir);
            // Nothing in the save changes: balances, count, the 5 item rows and the single hero.
            Assert.Equal(89999, save.Info.coin);
            Assert.Equal(269, save.Info.gold);
            Assert.Equal(0, save.Info.lotterycount);
            Assert.Equal(5, save.Items.Count);
            Assert.Single(save.Npcs);
        }

        [Fact]
        public void TheDrawOnALastBonusCountGivesItsHeroWhichFinishesTheHeroQualityTask()
        {
            string dir = Saves.PastGuide(2000, 300);
            // At count 30 the next draw is the bonus one.
            SetUser(dir, new[] { "lotterycount" }, new[] { "30" });

            List<List<string>> parts = Parts(Saves.InMainCity(dir, "click " + City + "LC/content/items02/pic", "wait 1", "show", Mark,
                "click " + Lottery + "selectpanel/drawcard2/leftbtn", "wait 5", "show", "click " + Lottery + "drawcardpanel/hint", "wait 4"));

            // The select panel announces the bonus before the draw.
            Assert.Contains("label \"Bonus reward on your next draw!\"", PlayerProcess.Line(parts[0], Lottery + "selectpanel/reward/1/hint/text"));
            Assert.Contains("label \"Frost Mage\"", PlayerProcess.Line(parts[1], Lottery + "drawcardpanel/simple/hero/name"));
            Save save = Read(dir);
            // One diamond draw costs 30 (300 to 270) and is counted, 30 to 31.
            Assert.Equal(270, save.Info.gold);
            Assert.Equal(31, save.Info.lotterycount);
            Assert.Contains(save.Npcs, n => n.npcId == 3000019);
            // The Frost Mage finishes task 702, whose tag becomes 1, finished but not claimed.
            UserTaskInfo task = save.Tasks.Single(t => t.id == 702);
            Assert.Equal(1, task.tag);
        }

        // ---- settings ----

        [Fact]
        public void MusicSwitchedOffIsSavedAndShownOffAfterARestart()
        {
            string dir = Saves.PastGuide();

            // Clicking the on switch turns music off; afterwards the off switch takes clicks and
            // the on switch is gone.
            List<string> lines = Saves.InMainCity(dir, "click " + City + "RT/content/items02/setup", "wait 1", "click " + Settings + "music/swich/on", "wait 1", "show");
            Assert.EndsWith("click", PlayerProcess.Line(lines, Settings + "music/swich/off"));
            Assert.False(Shows(lines, Settings + "music/swich/on"));

            // After a restart music is still off, while the sound effects switch stays on.
            lines = Saves.InMainCity(dir, "click " + City + "RT/content/items02/setup", "wait 1", "show");
            Assert.True(Shows(lines, Settings + "music/swich/off"));
            Assert.True(Shows(lines, Settings + "yinxiao/swich/on"));
            Engine.Reset(dir, "Start");
            // PlayerPrefs.GetInt returns the -1 default only when game_music was never set, so 0
            // means the off setting was stored.
            Assert.Equal(0, PlayerPrefs.GetInt("game_music", -1));
        }

        [Fact]
        public void MusicSwitchedOffKeepsTheBackgroundMusicSilentUntilSwitchedOn()
        {
            // No run here: the engine is reset on a fresh directory, and the setting is written
            // directly before SetSettings applies it.
            Engine.Reset(PlayerProcess.NewDataDir(), "Start");
            PlayerPrefs.SetInt("game_music", 0);
            IHelp.SetSettings();

            // Neither Play nor Pause followed by Resume starts the music while it is off.
            SceneBGSoundManager.Instance.Play(new AudioClip());
            AudioSource music = GameObject.Find("SceneBGSound").GetComponent<AudioSource>();
            Assert.False(music.isPlaying);
            SceneBGSoundManager.Instance.Pause();
            SceneBGSoundManager.Instance.Resume();
            Assert.False(music.isPlaying);

            // Switching music on and applying the settings starts the same source.
            PlayerPrefs.SetInt("game_music", 1);
            IHelp.SetSettings();
            Assert.True(music.isPlaying);
        }

        // ---- exchange, BBS, customer service ----

        [Fact]
        public void TheExchangeButtonHintsTheCodeIsInvalidAndBbsAndCustomerServiceAreAnsweredOutsideTheGame()
        {
            string dir = Saves.PastGuide();

            // There are three parts: the city at rest, after the exchange button, and after the
            // BBS and customer service buttons.
            List<List<string>> parts = Parts(Saves.InMainCity(dir, "wait 1", "show", Mark, "click " + City + "LT/content/items04/pic", "wait 0.2", "show", Mark,
                "click " + City + "LT/content/items05/pic", "click " + City + "LT/content/items06/pic", "wait 1", "show"));

            // items04 to items06 on the left top all take clicks.
            for (int i = 4; i <= 6; i++)
                Assert.EndsWith("click", PlayerProcess.Line(parts[0], City + "LT/content/items0" + i + "/pic"));
            Assert.Equal("Invalid gift code.", Label(parts[1], "UI Root/hintui(Clone)/label"));
            // Apart from the online countdown label, whose time moves, and the hint lines, the
            // city prints the same after BBS and customer service, so they change nothing in the
            // game.
            Assert.Equal(parts[0].Where(l => !l.StartsWith(OnlineLabel + "  ")), parts[2].Where(l => !l.StartsWith(OnlineLabel + "  ") && !l.StartsWith("UI Root/hintui")));
        }

        [Fact]
        public void AnExchangeCodeGrantsItsChargeRowAndAnInvalidOneNothing()
        {
            // No running game (a second boot in one test process is not clean): the main role, the event
            // dispatcher and the charge config the grant reads are set up here; the hint has no root and shows nothing.
            Debug.Quiet = true;
            Engine.Reset(PlayerProcess.NewDataDir(), "Start");
            DBUserInfoManager.OpenLocalDB();
            // The dispatcher is static and may already exist from another test in the process, so
            // it is created only when null.
            if (IClientEventManager.ClientDispatcher == null) IClientEventManager.Init();
            ConfigManager.Instance.ChargeConfigClass = new ChargeConfigVO();
            // The charge table is loaded from its text resource so the exchange grant can read its
            // rows.
            ConfigManager.Instance.ChargeConfigClass.Data = ((TextAsset)Resources.Load("force/config/charge_conf", typeof(TextAsset))).text;
            ServiceManager.ServiceScene = new SceneService();
            ServiceManager.ServiceScene.Start();
            // This main role's coin and gold are the values the grants change.
            RoleObject role = ServiceManager.ServiceScene.GetMainRole();

            // Neither "-1" nor an unknown code grants anything.
            LSharpInterface.ExchangeCallBack("-1");
            LSharpInterface.ExchangeCallBack("dl99999");
            Assert.Equal(0, role.GetCoin());
            Assert.Equal(0, role.GetGold());

            // dl10001 grants its charge row, 10000 coins and 50 diamonds; the database is closed
            // before the checks.
            LSharpInterface.ExchangeCallBack("dl10001");
            DBUserInfoManager.CloseLocalDB();
            Assert.Equal(10000, role.GetCoin());
            Assert.Equal(50, role.GetGold());
        }
    }
}
