using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Tests.Saves;
using static Tests.Fights;

namespace Tests
{
    /// <summary>Shops, gift packs, VIP and payments.</summary>
    public class ShopTests
    {
        const string City = Saves.MainCity;
        const string Shop = "UI Root/shopping(Clone)/content/";
        const string BuyBox = "UI Root/buyui(Clone)/content/CC/";
        const string MsgBox = "UI Root/msgboxui(Clone)/content/CC/";
        const string NotEnough = "UI Root/notdiamondshopui(Clone)/content/CC/content/";
        const string Gifts = "UI Root/giftshopping(Clone)/content/CC/content/";
        const string Suits = "UI Root/suitgiftbagui(Clone)/content/CC/content/";
        const string Vip = "UI Root/vipui(Clone)/content/CC/content/";
        const string VipPage = Vip + "scrollview/uigrid/1/tcom/btn/";
        const string LabShop = "UI Root/integralshopping(Clone)/content/";

        /// <summary>Reaches the main city, closes the gift shop that opens by itself on the first visit, then runs the commands.</summary>
        static List<string> InCity(string dir, params string[] commands)
        {
            List<string> all = new List<string> { "click " + Gifts + "bg/btn/closebtn" };
            all.AddRange(commands);
            return Saves.InMainCity(dir, all.ToArray());
        }

        /// <summary>The line of the object's last show (the state after the commands before it).</summary>
        static string Last(List<string> lines, string path)
        {
            return lines.LastOrDefault(l => l.StartsWith(path + "  "));
        }

        static string[] OpenShopTab(int tab)
        {
            return new[] { "click " + City + "LC/content/items03/pic", "wait 1", "click " + Shop + "LB/content/tab/" + tab + "/off" };
        }

        static bool HasHero(string dir, int heroId)
        {
            return Npcs(dir).Any(n => n.npcId == heroId);
        }

        /// <summary>
        /// Runs the game in this process, where a test can send the billing SDK's success callback
        /// as the SDK does: the message PlayCallBack to the object CSharpRoot. The game is started to the
        /// login screen and the save is loaded by the call its start button makes (a second pass through the start button in one process is
        /// refused by the login's double-click guard); the screens are then opened by their controllers.
        /// Afterwards the save's queued writes are run out and every screen is closed.
        /// </summary>
        internal static void InProcess(string dir, Action<Player.Runner, RoleObject> play)
        {
            Debug.Quiet = true;
            Player.Runner runner = new Player.Runner(dir);
            runner.Start();
            runner.Wait(3);
            ServiceManager.InitService();
            // as in a new process, no screen is open: forget one an earlier test in this process left opening
            GiftShoppingController.getInstance().GetUIInited = false;
            SuitgiftbagController.getInstance().GetUIInited = false;
            VipController.getInstance().GetUIInited = false;
            try
            {
                play(runner, ServiceManager.ServiceScene.GetMainRole());
            }
            finally
            {
                runner.Wait(30);
                UIManager.CloseAllUI();
                runner.Quit();
                DBUserInfoManager.CloseLocalDB();
            }
        }

        [Fact]
        public void ARubyBoughtForCoinCostsItsPriceAndIsInTheBackpackAfterARestart()
        {
            string dir = Saves.PastGuide(2000, 0);
            List<string> commands = new List<string>(OpenShopTab(4));
            commands.AddRange(new[] { "click " + Shop + "CC/content/itemlist/uigrid/gem/0/content/btn", "wait 1", "click " + MsgBox + "btncontinue", "wait 2", "show" });
            List<string> lines = InCity(dir, commands.ToArray());

            Assert.Contains("label \"500\"", PlayerProcess.Line(lines, Shop + "RT/coin/Label"));
            Assert.True(Hinted(lines, "Purchase successful!"));

            string bag = "UI Root/backpackui(Clone)/content/";
            lines = InCity(dir, "click " + City + "LB/content/items01/pic", "wait 1", "click " + bag + "LB/content/tab/3/off", "wait 1", "show");
            Assert.Contains("label \"500\"", PlayerProcess.Line(lines, Saves.Coin));
            Assert.Contains("label \"Ruby\"", PlayerProcess.Line(lines, bag + "CC/content/ItemList/UIGrid/gem/0/content/name"));
        }

        [Fact]
        public void TenPotionsCountedWithPlusAndMinusCostTenTimesThePriceInDiamonds()
        {
            string dir = Saves.PastGuide(2000, 1000);
            List<string> commands = new List<string>(OpenShopTab(5));
            commands.AddRange(new[] { "click " + Shop + "CC/content/itemlist/uigrid/prop/0/content/btn", "wait 1",
                "click " + BuyBox + "btnadd10", "click " + BuyBox + "btnadd1", "click " + BuyBox + "btndel1", "click " + BuyBox + "btndel1", "show",
                "click " + BuyBox + "btncontinue", "wait 2", "show" });
            List<string> lines = InCity(dir, commands.ToArray());

            Assert.Contains("label \"Health Potion\"", PlayerProcess.Line(lines, BuyBox + "txtname"));
            Assert.Contains("label \"10\"", PlayerProcess.Line(lines, BuyBox + "txtnum"));
            Assert.Contains("label \"50\"", PlayerProcess.Line(lines, BuyBox + "txtpurch"));
            Assert.Contains("label \"950\"", Last(lines, Shop + "RT/gold/Label"));
            Assert.Equal(950, Info(dir).gold);
            Assert.Equal(12, ItemCount(dir, 4001));
        }

        [Fact]
        public void WithTooFewDiamondsAPotionOffersTheTopUpWhoseUnpaidPaymentChangesNothing()
        {
            string dir = Saves.PastGuide(2000, 0);
            List<string> commands = new List<string>(OpenShopTab(5));
            commands.AddRange(new[] { "click " + Shop + "CC/content/itemlist/uigrid/prop/0/content/btn", "wait 1", "click " + NotEnough + "btn", "wait 2", "show" });
            List<string> lines = InCity(dir, commands.ToArray());

            Assert.Contains("label \"300\"", PlayerProcess.Line(lines, NotEnough + "one/num"));
            Assert.Contains("label \"0\"", PlayerProcess.Line(lines, Shop + "RT/gold/Label"));
            UserInfo info = Info(dir);
            Assert.Equal(2000, info.coin);
            Assert.Equal(0, info.gold);
            Assert.Equal(2, ItemCount(dir, 4001));
        }

        [Fact]
        public void ABuyCountStaysAtLeastOneAndACountBeyondTheDiamondsIsRefused()
        {
            string dir = Saves.PastGuide(2000, 40);
            List<string> commands = new List<string>(OpenShopTab(5));
            commands.AddRange(new[] { "click " + Shop + "CC/content/itemlist/uigrid/prop/0/content/btn", "wait 1",
                "click " + BuyBox + "btndel10", "show", "click " + BuyBox + "btnadd10", "show",
                "click " + BuyBox + "btncontinue", "wait 1", "show", "click " + MsgBox + "btncontinue", "wait 2", "show" });
            List<string> lines = InCity(dir, commands.ToArray());

            Assert.Contains("label \"1\"", PlayerProcess.Line(lines, BuyBox + "txtnum"));
            Assert.Contains("label \"5\"", PlayerProcess.Line(lines, BuyBox + "txtpurch"));
            Assert.Contains("label \"11\"", Last(lines, BuyBox + "txtnum"));
            Assert.Contains("label \"55\"", Last(lines, BuyBox + "txtpurch"));
            Assert.Contains("label \"Not enough diamonds. Get more?\"", PlayerProcess.Line(lines, MsgBox + "txt"));
            Assert.Contains("label \"300\"", PlayerProcess.Line(lines, NotEnough + "one/num"));
            Assert.Contains("label \"40\"", Last(lines, Shop + "RT/gold/Label"));
            Assert.Equal(40, Info(dir).gold);
            Assert.Equal(2, ItemCount(dir, 4001));
        }

        [Fact]
        public void ACoinItemBeyondTheCoinsIsRefusedWithTheOfferOfCoins()
        {
            string dir = Saves.PastGuide(1000, 0);
            List<string> commands = new List<string>(OpenShopTab(4));
            commands.AddRange(new[] { "click " + Shop + "CC/content/itemlist/uigrid/gem/0/content/btn", "wait 1", "show",
                "click " + MsgBox + "btncontinue", "wait 2", "show" });
            List<string> lines = InCity(dir, commands.ToArray());

            Assert.Contains("label \"Not enough coins. Get more?\"", PlayerProcess.Line(lines, MsgBox + "txt"));
            Assert.Contains("label \"300000\"", PlayerProcess.Line(lines, NotEnough + "one/num"));
            Assert.Contains("label \"1000\"", Last(lines, Shop + "RT/coin/Label"));
            Assert.Equal(1000, Info(dir).coin);
            Assert.Equal(0, ItemCount(dir, 5001));
        }

        [Fact]
        public void TheGoldShopTradesDiamondsForCoinsAndSendsAShortBuyerToTheTopUp()
        {
            string dir = Saves.PastGuide(0, 100);
            string rows = "UI Root/goldshopui(Clone)/content/CC/content/ItemList/uiGrid/";
            List<string> lines = InCity(dir, "click " + City + "CT/content/golditems/addsz", "wait 1",
                "click " + rows + "112/btn", "wait 1", "show", "click " + rows + "111/btn", "wait 1", "show");

            Assert.True(Hinted(lines, "You bought 100000 coins!"));
            Assert.True(Hinted(lines, "Not enough diamonds. Get more?"));
            Assert.NotNull(PlayerProcess.Line(lines, NotEnough + "btn"));
            Assert.Contains("label \"10\"", PlayerProcess.Line(lines, Saves.Diamonds));
            Assert.Contains("label \"100K\"", PlayerProcess.Line(lines, Saves.Coin));
            UserInfo info = Info(dir);
            Assert.Equal(10, info.gold);
            Assert.Equal(100000, info.coin);
        }

        [Fact]
        public void TheDiamondShopListsItsRowsAndItsUnpaidPaymentsChangeNothing()
        {
            string dir = Saves.PastGuide(2000, 0);
            string rows = "UI Root/diamondshopui(Clone)/content/CC/content/ItemList/uiGrid/";
            List<string> lines = InCity(dir, "click " + City + "CT/content/diamondsitems/addsz", "wait 1",
                "click " + rows + "0/on/btn", "click " + rows + "3/on/btn", "wait 2", "show");

            Assert.Contains("label \"60 Diamonds\"", PlayerProcess.Line(lines, rows + "0/num"));
            Assert.Contains("label \"320 Diamonds\"", PlayerProcess.Line(lines, rows + "1/num"));
            Assert.Contains("label \"780 Diamonds\"", PlayerProcess.Line(lines, rows + "2/num"));
            Assert.Contains("label \"1500 Diamonds\"", PlayerProcess.Line(lines, rows + "3/num"));
            Assert.Contains("label \"0\"", PlayerProcess.Line(lines, Saves.Diamonds));
            UserInfo info = Info(dir);
            Assert.Equal(0, info.gold);
            Assert.Equal(2000, info.coin);
        }

        [Fact]
        public void EachGiftPackAndTheVipLevelOpenWithPriceAndWhatIsLeftToBuy()
        {
            string dir = Saves.PastGuide(2000, 0);
            string tabs = Gifts + "tab/itemlist/uigrid/gifttab/";
            List<string> lines = InCity(dir, "click " + City + "LB/content/items08/pic", "wait 1", "show",
                "click " + tabs + "1028/off", "show", "click " + tabs + "1029/off", "show",
                "click " + tabs + "1010/off", "show", "click " + tabs + "1025/off", "show", "click " + Gifts + "bg/btn/closebtn",
                "click " + City + "RC/content/items03/pic", "wait 1", "show", "click " + Suits + "bg/btn/closebtn",
                "click " + City + "RC/content/items06/pic", "wait 1", "show", "click UI Root/babygiftui(Clone)/content/CC/content/bg/btn/closebtn",
                "click " + City + "LC/content/items01/pic", "wait 1", "show");

            string[] packs = { "1001", "1028", "1029", "1010", "1025" };
            string[] prices = { "1", "6", "12", "10", "30" };
            string[] left = { "1", "1", "1", "3", "1" };
            for (int i = 0; i < packs.Length; i++)
            {
                Assert.Contains("label \"Only ¥" + prices[i] + "\"", PlayerProcess.Line(lines, Gifts + "info/itemlist/uigrid/" + packs[i] + "/price"));
                Assert.Contains("label \"" + left[i] + " left to buy\"", PlayerProcess.Line(lines, Gifts + "info/itemlist/uigrid/" + packs[i] + "/limit"));
            }
            Assert.Contains("label \"Warrior Suit\"", PlayerProcess.Line(lines, Suits + "scrollview/uigrid1/0/kuangbg/name"));
            Assert.Contains("label \"Legend Suit\"", PlayerProcess.Line(lines, Suits + "scrollview/uigrid1/1/kuangbg/name"));
            Assert.Contains("label \"Mage Suit\"", PlayerProcess.Line(lines, Suits + "scrollview/uigrid1/2/kuangbg/name"));
            Assert.EndsWith("click", PlayerProcess.Line(lines, "UI Root/babygiftui(Clone)/content/CC/content/btn/btn"));
            // VIP 0: the level is for sale at ¥10 and the main city shows no VIP badge.
            Assert.Contains("sprite v01", PlayerProcess.Line(lines, VipPage + "btn/num1"));
            Assert.Contains("sprite v00", PlayerProcess.Line(lines, VipPage + "btn/num2"));
            Assert.Null(PlayerProcess.Line(lines, VipPage + "btn1"));
            Assert.Contains("label \"Moon Rabbit\"", PlayerProcess.Line(lines, Vip + "scrollview/uigrid/1/reward/panel/name"));
            Assert.Null(PlayerProcess.Line(lines, City + "LT/content/hero/heroname/vip"));
        }

        [Fact]
        public void TheSuitPackIsGrantedOnlyOnItsPayCallbackAndCannotBeBoughtAgain()
        {
            string dir = Saves.PastGuide(2000, 0);
            List<string> lines = InCity(dir, "click " + City + "RC/content/items03/pic", "wait 1", "click " + Suits + "btn/Rbtn", "click " + Suits + "btn/btn", "wait 2", "show");
            Assert.NotNull(PlayerProcess.Line(lines, Suits + "btn/btn"));
            Assert.Equal(string.Empty, Info(dir).astrictshop);

            InProcess(dir, (runner, role) =>
            {
                SuitgiftbagController.getInstance().InitUI();
                runner.Wait(1);
                runner.Click(Suits + "btn/Rbtn");
                runner.Click(Suits + "btn/btn");
                Assert.Empty(role.GetAstrictshops());
                SdkMessage.Send("PlayCallBack", "Suit_Charge");
                Assert.Equal("1025,", role.GetAstrictshop());
                Assert.False(role.CheckSuitLimt());
            });
            Assert.Equal("1025,", Info(dir).astrictshop);
            Assert.True(HasHero(dir, 3000013));
            Assert.Equal(3, ItemCount(dir, 4006));

            lines = Saves.InMainCity(dir, "wait 1", "show", "scene", "click " + City + "LB/content/items08/pic", "wait 1",
                "click " + Gifts + "tab/itemlist/uigrid/gifttab/1025/off", "click " + Gifts + "info/itemlist/uigrid/1025/btn", "wait 0.5", "show");
            List<string> first = lines.TakeWhile(l => l != "Main").ToList();
            Assert.Null(PlayerProcess.Line(first, City + "RC/content/items03/pic"));
            Assert.DoesNotContain(first, l => l.StartsWith("UI Root/giftshopping"));
            Assert.Contains("label \"0 left to buy\"", PlayerProcess.Line(lines, Gifts + "info/itemlist/uigrid/1025/limit"));
            Assert.True(Hinted(lines, "Purchase limit reached: 1 per player."));
        }

        [Fact]
        public void TheDiamondPackIsGrantedOnlyOnItsOwnPayCallbackAndAtMostThreeTimes()
        {
            string dir = Saves.PastGuide(2000, 0);
            string pack = Gifts + "info/itemlist/uigrid/1010/";
            InProcess(dir, (runner, role) =>
            {
                GiftShoppingController.getInstance().SetGiftShopTab(1010);
                GiftShoppingController.getInstance().InitUI();
                runner.Wait(1);
                runner.Click(pack + "btn");
                SdkMessage.Send("PlayCallBack", "Diamond_60");
                Assert.Equal(0, role.GetGold());
                Assert.Empty(role.GetAstrictshops());
                for (int i = 0; i < 3; i++)
                {
                    Assert.True(role.CheckDiamon());
                    runner.Click(pack + "btn");
                    SdkMessage.Send("PlayCallBack", "Gold_300");
                }
                Assert.False(role.CheckDiamon());
                Assert.Equal(900, role.GetGold());
                Assert.Equal(152000, role.GetCoin());
                Assert.Contains("label \"0 left to buy\"", PlayerProcess.Line(runner.Show(), pack + "limit"));
            });
            UserInfo info = Info(dir);
            Assert.Equal("1010,1010,1010,", info.astrictshop);
            Assert.Equal(900, info.gold);
            Assert.Equal(16, ItemCount(dir, 2001));

            List<string> lines = InCity(dir, "click " + City + "LB/content/items08/pic", "wait 1",
                "click " + Gifts + "tab/itemlist/uigrid/gifttab/1010/off", "click " + pack + "btn", "wait 0.5", "show");
            Assert.Contains("label \"0 left to buy\"", PlayerProcess.Line(lines, pack + "limit"));
            Assert.True(Hinted(lines, "Purchase limit reached: 3 per player."));
            Assert.Contains("label \"900\"", PlayerProcess.Line(lines, Saves.Diamonds));
        }

        [Fact]
        public void TheVipLevelIsGrantedOnlyOnItsPayCallbackAndThenShowsAsItemCount()
        {
            string dir = Saves.PastGuide(2000, 0);
            InProcess(dir, (runner, role) =>
            {
                VipController.getInstance().InitUI();
                runner.Wait(1);
                runner.Click(VipPage + "btn");
                Assert.Equal(0, role.GetVip());
                SdkMessage.Send("PlayCallBack", "Vip_1");
                Assert.Equal(1, role.GetVip());
            });
            Assert.Equal(1, Info(dir).vip);
            Assert.True(HasHero(dir, 3100001));

            List<string> lines = InCity(dir, "click " + City + "LC/content/items01/pic", "wait 1", "show");
            Assert.Contains("sprite vip1", PlayerProcess.Line(lines, City + "LT/content/hero/heroname/vip"));
            Assert.NotNull(PlayerProcess.Line(lines, VipPage + "btn1"));
            Assert.Null(PlayerProcess.Line(lines, VipPage + "btn"));
        }

        /// <summary>A save that reaches the lab-point shop: the label screen's view is not in the game, so the way in is
        /// the team screen's gem slot of an equipped weapon when no gem is free and the diamond pack is sold out.</summary>
        static string LabSave(int labPoints)
        {
            string dir = Saves.PastGuide(2000, 0);
            Saves.Change(dir, () =>
            {
                DBUserInfoManager.UpdateInfo("UserInfoTable", new[] { "labpoint", "mission", "astrictshop" },
                    new[] { labPoints.ToString(), "'1,0,0_0_0|1,3|2,3|3,3|;2,0,0_0_0|1,3|2,3|3,0|;'", "'1010,1010,1010,'" }, "level", "1", true);
                DBUserInfoManager.UpdateInfo("UserItemTable", new[] { "equipheroid" }, new[] { "900001" }, "itemid", "2001", true);
            });
            return dir;
        }

        static readonly string[] ToLabShop = { "click " + City + "LB/content/items02/pic", "wait 1",
            "click UI Root/uiteamfomation(Clone)/content/LC/leftcontent/heroitem/weapon/diamonds/bg", "wait 1" };

        static string LabRow(int i)
        {
            return "click " + LabShop + "CC/content/itemlist/uigrid/recommend/" + i + "/content/btn";
        }

        [Fact]
        public void LabPointsBuyACountOfAnItemAndAHeroBeyondThePointsIsRefused()
        {
            string dir = LabSave(500);
            List<string> commands = new List<string>(ToLabShop);
            commands.AddRange(new[] { LabRow(0), "wait 1", "click " + BuyBox + "btnadd1", "click " + BuyBox + "btnadd1", "show",
                "click " + BuyBox + "btncontinue", "wait 1", LabRow(4), "wait 1", "show", "wait 2" });
            List<string> lines = InCity(dir, commands.ToArray());

            Assert.Contains("label \"Phoenix Feather\"", PlayerProcess.Line(lines, BuyBox + "txtname"));
            Assert.Contains("label \"3\"", PlayerProcess.Line(lines, BuyBox + "txtnum"));
            Assert.Contains("label \"150\"", PlayerProcess.Line(lines, BuyBox + "txtpurch"));
            Assert.Contains("label \"350\"", Last(lines, LabShop + "RT/integral/Label"));
            Assert.True(Hinted(lines, "Purchase successful!"));
            Assert.True(Hinted(lines, "Not enough lab points."));
            Assert.Equal(350, Info(dir).labpoint);
            Assert.Equal(3, ItemCount(dir, 4005));
            Assert.False(HasHero(dir, 3000016));
        }

        [Fact]
        public void LabPointsPayPerCountGrantTheRowsNumberEachAndRefuseACountBeyondThem()
        {
            string dir = LabSave(500);
            List<string> commands = new List<string>(ToLabShop);
            commands.AddRange(new[] { LabRow(1), "wait 1", "click " + BuyBox + "btnadd1", "click " + BuyBox + "btncontinue", "wait 1",
                LabRow(2), "wait 1", "click " + BuyBox + "btnadd1", "click " + BuyBox + "btncontinue", "wait 1", "show", "wait 2" });
            List<string> lines = InCity(dir, commands.ToArray());

            Assert.Contains("label \"300\"", Last(lines, LabShop + "RT/integral/Label"));
            Assert.True(Hinted(lines, "Not enough lab points."));
            Assert.Equal(300, Info(dir).labpoint);
            Assert.Equal(4, ItemCount(dir, 3102));
            Assert.Equal(0, ItemCount(dir, 2003));
        }
    }
}
