using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Tests.Saves;
using static Tests.Fights;

namespace Tests
{
    /// <summary>The pet hang-up, the pet gift, the drake fights (pet arena) and the guard lab.</summary>
    public class PetTests
    {
        const string Hangup = "UI Root/babyhangupui(Clone)/content/";
        const string Drakes = "UI Root/uiDrakesfight(Clone)/content/";
        const string Scene0 = Hangup + "CC/content/sceneitemlist/uigrid/0/";
        const string HangupButton = Saves.MainCity + "LB/content/items06/pic";
        const string ArenaButton = Saves.MainCity + "LB/content/items07/pic";
        const string GiftButton = Saves.MainCity + "RC/content/items06/pic";
        const string Match = Drakes + "CC/content/heihei/pipei/bg";
        const string Win = Drakes + "CC/settlement/win/content/";
        const string Lose = Drakes + "CC/settlement/lose/content/";
        const string ChapterOneDone = "1,0,0_0_0|1,3|2,3|3,3|;";
        const string StageTwoOneDone = ChapterOneDone + "2,0,0_0_0|1,3|2,0|3,0|;";
        static readonly string[] PutRedSproutInTheArena =
        {
            "click " + ArenaButton, "click " + Drakes + "CC/content/heihei/drakes/1/tianjia",
            "click " + Drakes + "CB/content/scroll/scrollview/drakelist/0/btn", "wait 1"
        };
        static readonly string[] HangRedSproutUp =
        {
            "click " + HangupButton, "click " + Scene0 + "btn", "click " + Hangup + "CB/content/babyitemlist/uigrid/0"
        };

        /// <summary>A save past the guide at this chapter progress, with the pet Red Sprout if asked.</summary>
        static string PetSave(string mission, bool redSprout, int coin = 2000, int diamonds = 0)
        {
            string dir = Saves.PastGuide(coin, diamonds);
            Saves.Change(dir, () =>
            {
                DBUserInfoManager.UpdateInfo("UserInfoTable", new[] { "mission" }, new[] { "'" + mission + "'" }, "level", "1", true);
                if (redSprout)
                    DBUserInfoManager.InsertInfo("UserNpcTable", new[] { "900002", "3000011", "1", "0", "0", "1", "0", "0" }, true);
            });
            return dir;
        }

        static void SetHangup(string dir, int state, int babyId, long start, long end)
        {
            Saves.Change(dir, () => DBUserInfoManager.UpdateInfo("UserBabyHangupTable", new[] { "currenttype", "babyid", "starttime", "endtime" },
                new[] { state.ToString(), babyId.ToString(), start.ToString(), end.ToString() }, "cfgid", "100011", true));
        }

        static BabyHangupObj Place(string dir, int cfgid)
        {
            List<BabyHangupObj> places = null;
            Saves.Change(dir, () => places = DBUserInfoManager.GetAllBabyHangUp());
            return places.FirstOrDefault(p => p.cfgid == cfgid);
        }

        static string Grade(string dir)
        {
            string grade = null;
            Saves.Change(dir, () => grade = PlayerPrefs.GetString("DengjiData"));
            return grade;
        }

        static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        static string[] With(string[] first, params string[] then)
        {
            return first.Concat(then).ToArray();
        }

        // ---- the jobs ----

        [Fact]
        public void LockedPetButtonsShowTheirLocksAndTellWhereTheyUnlock()
        {
            string dir = Saves.PastGuide();

            List<string> lines = Saves.InMainCity(dir, "show", "click " + HangupButton, "click " + ArenaButton, "wait 1", "show");

            Assert.NotNull(PlayerProcess.Line(lines, Saves.MainCity + "LB/content/items06/lock"));
            Assert.NotNull(PlayerProcess.Line(lines, Saves.MainCity + "LB/content/items07/lock"));
            Assert.True(Hinted(lines, "Pet Expedition unlocks"));
            Assert.True(Hinted(lines, "Pet Arena unlocks"));
            Assert.False(Screen(lines, "babyhangupui(Clone)"));
            Assert.False(Screen(lines, "uiDrakesfight(Clone)"));
        }

        [Fact]
        public void APetHungUpCountsDownThenItsRewardIsCollectedIntoTheSaveAndKeptAfterARestart()
        {
            string dir = PetSave(ChapterOneDone, true);

            List<string> lines = Saves.InMainCity(dir, With(HangRedSproutUp, "wait 1", "show", "wait 600", "scene", "show",
                "click " + Scene0 + "btn", "wait 3"));

            int waited = lines.IndexOf("Main");
            Assert.Contains("label \"09分59秒\"", PlayerProcess.Line(lines, Scene0 + "state/statetime/statelabel"));
            Assert.Contains("sprite greenbtn", PlayerProcess.Line(lines, Scene0 + "btn"));
            List<string> done = lines.Skip(waited).ToList();
            Assert.Contains("label \"00分00秒\"", PlayerProcess.Line(done, Scene0 + "state/statetime/statelabel"));
            Assert.Contains("sprite orangebtn", PlayerProcess.Line(done, Scene0 + "btn"));
            BabyHangupObj free = Place(dir, 100011);
            Assert.Equal(new[] { 1, 0, 0, 0, 0 }, new[] { free.haveType, free.currentType, free.babyid, free.startTime, free.endTime });
            UserInfo info = Info(dir);
            Assert.InRange(info.coin, 2000 + 200, 2000 + 500 + 800);
            Assert.True(ItemCount(dir, 2001) >= 2, "the fixed reward, one item 2001, is added to the one a new player has");

            List<string> restarted = Saves.InMainCity(dir, "show");
            Assert.Contains("label \"" + info.coin + "\"", PlayerProcess.Line(restarted, Saves.Coin));
        }

        [Fact]
        public void CollectingBeforeTheEndAsksForDiamondsAndIsRefusedWithoutThem()
        {
            string dir = PetSave(ChapterOneDone, true);
            long before = Now();

            List<string> lines = Saves.InMainCity(dir, With(HangRedSproutUp, "wait 5", "click " + Scene0 + "btn", "wait 1", "show",
                "click UI Root/msgboxui(Clone)/content/CC/btncontinue", "show", "wait 2"));

            Assert.Contains("label \"Spend 5 Diamonds to finish the wait now?\"", PlayerProcess.Line(lines, "UI Root/msgboxui(Clone)/content/CC/txt"));
            Assert.True(Hinted(lines, "钻石不足"));
            BabyHangupObj place = Place(dir, 100011);
            Assert.Equal(2, place.currentType);
            Assert.Equal(3000011, place.babyid);
            Assert.InRange(place.startTime, before, Now());
            Assert.Equal(600, place.endTime - place.startTime);
            Assert.Equal(0, Info(dir).gold);
        }

        [Fact]
        public void ThePetGiftOpensFromTheMainCityAndItsBuyButtonGivesNothingWhileUnpaid()
        {
            string dir = Saves.PastGuide();
            const string Gift = "UI Root/babygiftui(Clone)/content/CC/content/";

            List<string> lines = Saves.InMainCity(dir, "click " + GiftButton, "wait 1", "click " + Gift + "btn/btn", "wait 2", "show");

            Assert.NotNull(PlayerProcess.Line(lines, Gift + "btn/btn"));
            Assert.NotNull(PlayerProcess.Line(lines, Gift + "case/Label"));
            Assert.DoesNotContain(Npcs(dir), n => n.npcId == 3100006 || n.npcId == 3100007);
            Assert.DoesNotContain("1031", Info(dir).astrictshop);
        }

        [Fact]
        public void APetPlacedInTheArenaIsMatchedWinsAndItsAwardReachesTheSave()
        {
            string dir = PetSave(StageTwoOneDone, true);

            List<string> lines = Saves.InMainCity(dir, With(PutRedSproutInTheArena, "show", "click " + Match,
                "wait 4", "show", "wait 1", "show", "wait 1", "show", "wait 1", "show", "wait 1", "show", "wait 5", "show",
                "click " + Drakes + "CC/settlement/gn/zaici/bg", "show", "wait 2"));

            Assert.Contains("label \"Red Sprout\"", PlayerProcess.Line(lines, Drakes + "CC/content/heihei/drakes/1/content/name"));
            Assert.True(Hinted(lines, "Opponent found!"));
            Assert.Contains(lines, l => l.StartsWith(Drakes + "CC/fight/di/drakes/1/icon  texture force/icons/role/6001"));
            Assert.Contains("label \"2000\"", PlayerProcess.Line(lines, Win + "jinbi/num"));
            Assert.Contains("label \"5\"", PlayerProcess.Line(lines, Win + "babyJY/num"));
            Assert.True(Hinted(lines, "Matching is cooling down"));
            UserInfo info = Info(dir);
            Assert.Equal(4000, info.coin);
            Assert.Equal(5, info.gold);
            Assert.Equal(1, Npcs(dir).Single(n => n.id == 900002).isDrakeFormation);
        }

        [Fact]
        public void TheArenaHelpShowsItsFiveLinesAndCloses()
        {
            string dir = PetSave(StageTwoOneDone, false);
            const string Help = "UI Root/drakeHelpui(Clone)/content/CC/";

            List<string> lines = Saves.InMainCity(dir, "click " + ArenaButton, "click " + Drakes + "CC/content/help/Button", "wait 1", "show",
                "click " + Help + "btnclose", "wait 1", "scene", "show");

            int closed = lines.IndexOf("Main");
            List<string> open = lines.Take(closed).ToList();
            for (int i = 1; i <= 5; i++)
                Assert.Matches("label \".+\"", PlayerProcess.Line(open, Help + "txt" + i));
            Assert.False(Screen(lines.Skip(closed).ToList(), "drakeHelpui(Clone)"));
            Assert.True(Screen(lines.Skip(closed).ToList(), "uiDrakesfight(Clone)"));
        }

        // ---- the rules ----

        [Fact]
        public void TheHangUpUnlocksAfterChapterOneAndTheArenaAfterStageTwoOne()
        {
            string twoStagesDone = PetSave("1,0,0_0_0|1,3|2,3|3,0|;", false);
            string chapterDone = PetSave(ChapterOneDone, false);

            List<string> early = Saves.InMainCity(twoStagesDone, "click " + HangupButton, "wait 1", "show");
            List<string> later = Saves.InMainCity(chapterDone, "show", "click " + ArenaButton, "click " + HangupButton, "wait 1", "show");

            Assert.NotNull(PlayerProcess.Line(early, Saves.MainCity + "LB/content/items06/lock"));
            Assert.True(Hinted(early, "Pet Expedition unlocks"));
            Assert.False(Screen(early, "babyhangupui(Clone)"));
            Assert.Null(PlayerProcess.Line(later, Saves.MainCity + "LB/content/items06/lock"));
            Assert.NotNull(PlayerProcess.Line(later, Saves.MainCity + "LB/content/items07/lock"));
            Assert.True(Hinted(later, "Pet Arena unlocks"));
            Assert.False(Screen(later, "uiDrakesfight(Clone)"));
            Assert.True(Screen(later, "babyhangupui(Clone)"));
        }

        [Fact]
        public void AHangUpWhoseSavedEndTimeHasPassedWhileTheGameWasClosedIsCollectable()
        {
            string dir = PetSave(ChapterOneDone, true);
            SetHangup(dir, 2, 3000011, Now() - 700, Now() - 100);

            List<string> lines = Saves.InMainCity(dir, "click " + HangupButton, "wait 1", "show", "wait 2");
            Assert.Contains("sprite orangebtn", PlayerProcess.Line(lines, Scene0 + "btn"));
            Assert.NotNull(PlayerProcess.Line(lines, Scene0 + "state/finish"));
            Assert.Equal(1, Place(dir, 100011).currentType);

            Saves.InMainCity(dir, "click " + HangupButton, "click " + Scene0 + "btn", "wait 3");
            Assert.Equal(0, Place(dir, 100011).currentType);
            Assert.InRange(Info(dir).coin, 2000 + 200, 2000 + 500 + 800);
        }

        [Fact]
        public void FinishingEarlyCostsHalfADiamondPerMinuteLeftAndCollectsAtOnce()
        {
            string dir = PetSave(ChapterOneDone, true, 2000, 3);
            SetHangup(dir, 2, 3000011, Now() - 430, Now() + 170);

            List<string> lines = Saves.InMainCity(dir, "click " + HangupButton, "wait 2", "show", "click " + Scene0 + "btn", "wait 1", "show",
                "click UI Root/msgboxui(Clone)/content/CC/btncontinue", "wait 3");

            Assert.Contains("label \"02分", PlayerProcess.Line(lines, Scene0 + "state/statetime/statelabel"));
            Assert.Contains("sprite greenbtn", PlayerProcess.Line(lines, Scene0 + "btn"));
            Assert.Contains("label \"Spend 1 Diamonds to finish the wait now?\"", PlayerProcess.Line(lines, "UI Root/msgboxui(Clone)/content/CC/txt"));
            Assert.Equal(0, Place(dir, 100011).currentType);
            UserInfo info = Info(dir);
            Assert.Contains(info.gold, new[] { 2, 12, 22 });
            Assert.InRange(info.coin, 2000 + 200, 2000 + 500 + 800);
        }

        [Fact]
        public void HangUpPlacesAndPetsCostTheirPriceAndAreRefusedWithoutIt()
        {
            string dir = PetSave(ChapterOneDone, true, 2000, 200);
            const string Places = Hangup + "CC/content/sceneitemlist/uigrid/";

            List<string> lines = Saves.InMainCity(dir, "click " + HangupButton, "click " + Places + "2/btn", "click " + Places + "1/btn",
                "click " + Hangup + "CB/content/babyitemlist/uigrid/1", "wait 1", "show", "click " + Hangup + "CC/content/buybaby/buybtn", "wait 3");

            Assert.True(Hinted(lines, "金币不足"));
            Assert.Null(Place(dir, 100013));
            Assert.Equal(new[] { 1, 0 }, new[] { Place(dir, 100012).haveType, Place(dir, 100012).currentType });
            Assert.Contains("label \"100钻石\"", PlayerProcess.Line(lines, Hangup + "CC/content/buybaby/buybtn/price"));
            Assert.Contains(Npcs(dir), n => n.npcId == 3000012);
            UserInfo info = Info(dir);
            Assert.Equal(2000, info.coin);
            Assert.Equal(0, info.gold);
        }

        [Fact]
        public void HangUpRewardsComeFromTheirConfiguredEntriesAndRanges()
        {
            BabyHangupController hangup = BabyHangupController.GetInstance();
            string group = "2,0,500,60;3,2001,1,30;1,0,10,10";

            for (int i = 0; i < 300; i++)
            {
                OneRewardData coins = hangup.GetCurrencyReward("2,0,200-500");
                Assert.Equal(2, coins.type);
                Assert.InRange(coins.num, 200, 500);
                OneRewardData drawn = hangup.GetOneRandomReward(group);
                Assert.Contains(drawn.type + "," + drawn.id + "," + drawn.num + ",", group);
            }
            Assert.Null(hangup.GetFixReward("2,0,0"));
            Assert.Null(hangup.GetFixReward(string.Empty));
            Assert.Equal(1, hangup.GetFixReward("3,2001,1").num);
        }

        [Fact]
        public void EveryRandomRewardGroupOfAHangUpSceneCanBeDrawn()
        {
            BabyHangupController hangup = BabyHangupController.GetInstance();
            List<int> coins = new List<int>();
            for (int i = 0; i < 300; i++)
                coins.Add(hangup.GetOneRandomReward("2,0,500,100|2,0,800,100").num);

            Assert.Contains(500, coins);
            Assert.Contains(800, coins);
        }

        [Fact]
        public void TheArenaNeitherMatchesNorAddsWithoutAPet()
        {
            string dir = PetSave(StageTwoOneDone, false);

            List<string> lines = Saves.InMainCity(dir, "click " + ArenaButton, "click " + Match, "wait 8", "show",
                "click " + Drakes + "CC/content/heihei/drakes/1/tianjia", "wait 1", "show");

            Assert.True(Hinted(lines, "You have no pets available."));
            Assert.Null(PlayerProcess.Line(lines, Drakes + "CC/content/heihei/pipei/kaishipipei/time"));
            Assert.DoesNotContain(lines, l => l.StartsWith(Drakes + "CC/fight/"));
            Assert.True(Screen(lines, "babygiftui(Clone)"));
        }

        [Fact]
        public void MatchingCoolsDownForThreeMinutesAfterAFight()
        {
            string dir = PetSave(StageTwoOneDone, true);
            string back = "click " + Drakes + "LT/topcommes/close/returnbtn";

            List<string> lines = Saves.InMainCity(dir, With(PutRedSproutInTheArena, "click " + Match, "wait 13", back, "wait 170",
                "click " + Match, "wait 1", "show", "wait 10", "click " + Match, "wait 13", "show", "wait 2"));

            Assert.True(Hinted(lines, "Matching is cooling down"));
            Assert.Contains("label \"2000\"", PlayerProcess.Line(lines, Win + "jinbi/num"));
            UserInfo info = Info(dir);
            Assert.Equal(2000 + 2 * 2000, info.coin);
            Assert.Equal(2 * 5, info.gold);
        }

        [Fact]
        public void KeepFightingMatchesAgainOnceTheCoolDownIsOverEvenAfterARefusedTry()
        {
            string dir = PetSave(StageTwoOneDone, true);
            string again = "click " + Drakes + "CC/settlement/gn/zaici/bg";

            Saves.InMainCity(dir, With(PutRedSproutInTheArena, "click " + Match, "wait 13", again, "wait 181", again, "wait 13", "wait 2"));

            Assert.Equal(2000 + 2 * 2000, Info(dir).coin);
        }

        [Fact]
        public void AWinPromotesTheArenaGradeAndALossAwardsNothing()
        {
            string silverOne = PetSave(StageTwoOneDone, true);
            string goldFour = PetSave(StageTwoOneDone, true);
            Saves.Change(silverOne, () => PlayerPrefs.SetString("DengjiData", "1_1_1"));
            Saves.Change(goldFour, () => PlayerPrefs.SetString("DengjiData", "2_4_1"));

            List<string> won = Saves.InMainCity(silverOne, With(PutRedSproutInTheArena, "click " + Match, "wait 13", "show", "wait 2"));
            List<string> lost = Saves.InMainCity(goldFour, With(PutRedSproutInTheArena, "click " + Match, "wait 13", "show", "wait 2"));

            Assert.Contains("label \"Gold\"", PlayerProcess.Line(won, Win + "grade/dengji"));
            Assert.Contains("label \"IV\"", PlayerProcess.Line(won, Win + "grade/dengji/num"));
            Assert.Equal("2_4_1", Grade(silverOne));
            Assert.NotNull(PlayerProcess.Line(lost, Lose + "topContent/dengji"));
            Assert.Null(PlayerProcess.Line(lost, Win + "jinbi/num"));
            Assert.Contains("label \"Try Again\"", PlayerProcess.Line(lost, Drakes + "CC/settlement/gn/zaici/Label"));
            UserInfo info = Info(goldFour);
            Assert.Equal(2000, info.coin);
            Assert.Equal(0, info.gold);
            Assert.Equal("2_4_1", Grade(goldFour));
        }

        [Fact]
        public void ThePetGiftIsRefusedOnceBought()
        {
            string dir = Saves.PastGuide();
            SetUser(dir, new[] { "astrictshop" }, new[] { "'1031,'" });

            List<string> lines = Saves.InMainCity(dir, "click " + GiftButton, "wait 1", "show");

            Assert.True(Hinted(lines, "You have already bought this pack."));
            Assert.False(Screen(lines, "babygiftui(Clone)"));
        }
    }
}
