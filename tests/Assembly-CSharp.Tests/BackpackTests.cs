using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;
using static Tests.Saves;

namespace Tests
{
    /// <summary>The backpack, equipment growth, gems and compose, run in the player from the main city.</summary>
    public class BackpackTests
    {
        const string B = "UI Root/backpackui(Clone)/content/";
        const string Grid = B + "CC/content/ItemList/UIGrid/";
        const string E = "UI Root/equipgrowupui(Clone)/content/";
        const string C = "UI Root/composeui(Clone)/content/";
        const string Chooser = "UI Root/choosegemui(Clone)/content/CC/content/ItemList/UIGrid/";

        /// <summary>The save of these tests: item rows (row id, item id, count) beside a new player's props and Training Sword (row 1000005).</summary>
        static string Seeded(int coin, int diamonds, params int[][] rows)
        {
            string dir = Saves.PastGuide(coin, diamonds);
            Saves.Change(dir, () =>
            {
                foreach (int[] r in rows) Saves.AddItem(r[0], r[1], r[2]);
            });
            return dir;
        }

        /// <summary>The brief's save: two Rubies, an Emerald, Knight Sword (9004), Leather Vest (9005), Knight Sword + (9006), 10 Storm Archer shards, 5 Frost Mage shards, 10 Knight Sword fragments.</summary>
        static string Seeded(int coin, int diamonds)
        {
            return Seeded(coin, diamonds, new[] { 9001, 5001, 1 }, new[] { 9002, 5002, 1 }, new[] { 9003, 5001, 1 }, new[] { 9004, 2002, 1 },
                new[] { 9005, 2101, 1 }, new[] { 9006, 2003, 1 }, new[] { 9007, 3101, 10 }, new[] { 9008, 3102, 5 }, new[] { 9009, 3201, 10 });
        }

        static readonly string[] OpenBackpack = { "click " + Saves.MainCity + "LB/content/items01/pic", "wait 2" };
        static readonly string[] OpenCompose = { "click " + Saves.MainCity + "LB/content/items03/pic", "wait 2" };

        /// <summary>The backpack's equipment tab lists by item id, highest first: with the brief's save 0 Leather Vest, 1 Knight Sword +, 2 Knight Sword, 3 Training Sword.</summary>
        static string[] OpenEquipment(int index)
        {
            return OpenBackpack.Concat(new[] { "click " + B + "LB/content/tab/2/off", "wait 1", "click " + Grid + "equipment/" + index + "/content/btn", "wait 1" }).ToArray();
        }

        static string[] Then(string[] first, params string[] more)
        {
            return first.Concat(more).ToArray();
        }

        /// <summary>"show" after "scene" (which prints the scene's name): Shows splits a run's lines there.</summary>
        const string Show = "scene\nshow";

        /// <summary>Reaches the main city, runs the commands and returns the lines of each show.</summary>
        static List<List<string>> Play(string dir, params string[] commands)
        {
            return Shows(Saves.InMainCity(dir, Commands(commands)));
        }

        static string[] Commands(string[] commands)
        {
            return commands.SelectMany(c => c.Split('\n')).ToArray();
        }

        /// <summary>The lines of each show of a run, in order.</summary>
        static List<List<string>> Shows(List<string> lines)
        {
            List<List<string>> shows = new List<List<string>>();
            foreach (string l in lines)
            {
                if (l == "Main") shows.Add(new List<string>());
                else if (shows.Count > 0) shows[shows.Count - 1].Add(l);
            }
            return shows;
        }

        static string Path(string line)
        {
            return line.Substring(0, line.IndexOf("  "));
        }

        static string Text(string line)
        {
            int start = line.IndexOf("label \"") + 7;
            return line.Substring(start, line.LastIndexOf('"') - start);
        }

        static string Label(List<string> lines, string path)
        {
            string line = PlayerProcess.Line(lines, path);
            Assert.True(line != null, "no line for " + path);
            return Text(line);
        }

        /// <summary>The labels of the objects whose path starts with prefix and ends with suffix, in show order.</summary>
        static List<string> Labels(List<string> lines, string prefix, string suffix)
        {
            return lines.Where(l => l.StartsWith(prefix) && Path(l).EndsWith(suffix) && l.Contains("label \"")).Select(Text).ToList();
        }

        static List<string> Hints(List<string> lines)
        {
            return Labels(lines, "UI Root/hintui(Clone)", "/label");
        }

        /// <summary>A config file as the game ships it.</summary>
        static XDocument Config(string name)
        {
            return XDocument.Load(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Assets/Resources/force/config", name));
        }

        /// <summary>The level cap of an equipment (item_conf level_max).</summary>
        static int LevelMax(int itemId)
        {
            return (int)Config("item_conf.xml").Descendants("field").First(f => (string)f.Attribute("id") == itemId.ToString()).Attribute("level_max");
        }

        /// <summary>Coins and diamonds to take an equipment up from this level (upgrade_conf eqpt).</summary>
        static int[] LevelUpCost(int level)
        {
            XElement row = Config("upgrade_conf.xml").Root.Element("eqpt").Elements("field").First(f => (int)f.Attribute("Level") == level);
            return new[] { (int)row.Attribute("gold"), (int)row.Attribute("diamond") };
        }

        static ItemObject Row(List<ItemObject> items, int id)
        {
            return items.FirstOrDefault(i => i.id == id);
        }

        // ---- the jobs ----

        [Fact]
        public void TheBackpackTabsListTheSavedHeroesEquipmentGemsPropsAndPieces()
        {
            string dir = Seeded(2000, 100);
            List<string> commands = new List<string>(OpenBackpack);
            commands.Add(Show);
            for (int t = 2; t <= 5; t++) commands.AddRange(new[] { "click " + B + "LB/content/tab/" + t + "/off", "wait 1", Show });

            List<List<string>> tabs = Play(dir, commands.ToArray());

            Assert.Equal(new[] { "Ash Knight" }, Labels(tabs[0], Grid + "hero/", "/content/name"));
            Assert.Equal(new[] { "Leather Vest", "Knight Sword +", "Knight Sword", "Training Sword" }, Labels(tabs[1], Grid + "equipment/", "/content/name"));
            Assert.Equal("Not equipped", Label(tabs[1], Grid + "equipment/2/content/hint"));
            Assert.Equal(new[] { "Emerald", "Ruby", "Ruby" }, Labels(tabs[2], Grid + "gem/", "/content/name"));
            Assert.Equal(new[] { "Element Boost", "Thunder Charm", "Mana Potion", "Health Potion" }, Labels(tabs[3], Grid + "prop/", "/content/name"));
            Assert.Equal("2", Label(tabs[3], Grid + "prop/3/content/head/num/num"));
            Assert.Equal(new[] { "Storm Archer Shard", "Frost Mage Shard", "Knight Sword Fragment" }, Labels(tabs[4], Grid + "patch/", "/content/name"));
            Assert.Equal("10/10", Label(tabs[4], Grid + "patch/0/content/prop/num/num"));
            Assert.Equal("5/20 (not enough)", Label(tabs[4], Grid + "patch/1/content/prop/num/num"));
        }

        [Fact]
        public void LevellingAnEquipmentUpTakesTheCoinsOfItsLevelAndIsSaved()
        {
            string dir = Seeded(2000, 100);
            int max = LevelMax(2002);

            List<List<string>> shows = Play(dir, Then(OpenEquipment(2), Show, "click " + E + "CC/content/upgrade/btn", "wait 1", Show, "wait 2"));

            Assert.Equal("Knight Sword", Label(shows[0], E + "CC/content/equipment/name"));
            Assert.Equal("Lv.1/" + max, Label(shows[0], E + "CC/content/upgrade/level/num"));
            Assert.Equal("200", Label(shows[0], E + "CC/content/upgrade/cost/coin/num"));
            Assert.Equal("0", Label(shows[0], E + "CC/content/upgrade/cost/demo/num"));
            Assert.Equal("120", Label(shows[0], E + "CC/content/upgrade/attack/num"));
            Assert.Equal("Lv.2/" + max, Label(shows[1], E + "CC/content/upgrade/level/num"));
            Assert.Equal("140", Label(shows[1], E + "CC/content/upgrade/attack/num"));
            Assert.Equal("1800", Label(shows[1], E + "RT/coin/Label"));
            Assert.Equal("100", Label(shows[1], E + "RT/gold/Label"));

            Assert.Equal(1, Row(Items(dir), 9004).addlevel);
            UserInfo info = Info(dir);
            Assert.Equal(1800, info.coin);
            Assert.Equal(100, info.gold);
        }

        [Fact]
        public void TheStarUpScreenShowsBothSidesAndItsPriceAndTheEquipmentRisesOnlyOnItsPayCallback()
        {
            string dir = Seeded(2000, 100, new[] { 9004, 2002, 1 });
            const string U = "UI Root/upstar(Clone)/content/CC/content/";

            List<List<string>> shows = Play(dir, Then(OpenEquipment(0), "click " + E + "CC/content/upgrade/btn3", "wait 1", Show, "click " + U + "btn", "click " + U + "closebtn", "wait 1", Show));

            Assert.Equal(3, shows[0].Count(l => l.StartsWith(U + "L/stars/")));
            Assert.Equal("120", Label(shows[0], U + "L/power/num"));
            Assert.Equal(4, shows[0].Count(l => l.StartsWith(U + "R/stars/")));
            Assert.Equal("200", Label(shows[0], U + "R/power/num"));
            Assert.Equal("Only ¥4", Label(shows[0], U + "bbg/Sprite/num"));
            Assert.DoesNotContain(shows[1], l => l.StartsWith("UI Root/upstar"));
            Assert.Equal(2002, Row(Items(dir), 9004).itemid);

            ShopTests.InProcess(dir, (runner, role) =>
            {
                EquipmentInfoController.getInstance().SetEquipment(role.GetItem(2002), 1);
                EquipmentInfoController.getInstance().InitUI();
                runner.Wait(1);
                runner.Click(E + "CC/content/upgrade/btn3");
                runner.Wait(1);
                runner.Click(U + "btn");
                SdkMessage.Send("PlayCallBack", "Equip_Evo4");
            });
            Assert.Equal(2003, Row(Items(dir), 9004).itemid);
        }

        [Fact]
        public void AGemSetInAnEquipmentIsSavedAndTakenOutAgain()
        {
            string dir = Seeded(2000, 100);
            string[] inlayTab = Then(OpenEquipment(2), "click " + E + "LB/content/tab/2/off");

            List<List<string>> set = Play(dir, Then(inlayTab, "click " + E + "CC/content/inlay/icon/0/btn", "wait 1", Show,
                "click " + Chooser + "0/content/btn", "wait 1", Show, "wait 2"));

            Assert.Equal("Emerald", Label(set[0], Chooser + "0/content/head/name"));
            Assert.Contains("sprite r03", PlayerProcess.Line(set[1], E + "CC/content/inlay/icon/0/pic"));
            Assert.Equal("300", Label(set[1], E + "CC/content/inlay/gems/0/prop/hp/num"));
            Assert.Equal(9004, Row(Items(dir), 9002).equipitemid);

            List<List<string>> removed = Play(dir, Then(inlayTab, Show, "click " + E + "CC/content/inlay/gems/0/0", Show, "wait 2"));

            Assert.NotNull(PlayerProcess.Line(removed[0], E + "CC/content/inlay/icon/0/pic"));
            Assert.Null(PlayerProcess.Line(removed[1], E + "CC/content/inlay/icon/0/pic"));
            Assert.Null(PlayerProcess.Line(removed[1], E + "CC/content/inlay/gems/0/0"));
            Assert.Equal(0, Row(Items(dir), 9002).equipitemid);
        }

        [Fact]
        public void PiecesMakeAHeroOnlyWhenThereAreEnough()
        {
            string dir = Seeded(2000, 100);
            string patch = Grid + "patch/";

            List<List<string>> shows = Play(dir, Then(OpenBackpack, "click " + B + "LB/content/tab/5/off", "wait 1",
                "click " + patch + "1/content/btn2", Show, "wait 3", "click " + patch + "0/content/btn", "wait 1.5", Show, "wait 3",
                "click " + B + "LB/content/tab/1/off", "wait 1", Show, "wait 2"));

            Assert.Equal(new[] { "Not enough pieces to combine." }, Hints(shows[0]));
            Assert.Equal(new[] { "Combined into Storm Archer!" }, Hints(shows[1]));
            Assert.Equal(new[] { "Ash Knight", "Storm Archer" }, Labels(shows[2], Grid + "hero/", "/content/name"));

            List<ItemObject> items = Items(dir);
            Assert.Null(Row(items, 9007));
            Assert.Equal(5, Row(items, 9008).itemnum);
            Assert.Equal(new[] { 3000015, 3000016 }, Npcs(dir).Select(n => n.npcId).ToArray());
        }

        [Fact]
        public void ComposingEquipmentTakesTheStuffAndSavesTheNewPiece()
        {
            string dir = Seeded(2000, 100);

            List<List<string>> shows = Play(dir, Then(OpenCompose, "click " + C + "CB/bottom/btns/btn02",
                "click " + C + "CT/compose/scrollview/equitparent/1", Show, "click " + C + "CC/equitpanel/btn", "wait 3", Show, "wait 2"));

            Assert.Equal(new[] { "Leather Vest", "Training Sword" }, Labels(shows[0], C + "CC/equitpanel/stuffcards/itemcard", "/name"));
            Assert.Equal("Chain Mail", Label(shows[1], C + "CC/getcomposepanel/card2/name"));

            List<ItemObject> items = Items(dir);
            Assert.Null(Row(items, 9005));
            Assert.Null(Row(items, 1000005));
            Assert.Single(items, i => i.itemid == 2102);
        }

        [Fact]
        public void AGoGetItLinkClosesComposeAndOpensTheLottery()
        {
            string dir = Seeded(2000, 100);

            List<List<string>> shows = Play(dir, Then(OpenCompose, Show, "click " + C + "CC/heropanel/stuffcards/graycard1", "wait 1", Show));

            Assert.Equal("Storm Archer", Label(shows[0], C + "CC/heropanel/stuffcards/graycard1/name"));
            Assert.False(Fights.Screen(shows[1], "composeui(Clone)"));
            Assert.True(Fights.Screen(shows[1], "lotteryui(Clone)"));
        }

        [Fact]
        public void LevelsComposedHeroesAndComposedEquipmentAreStillThereAfterARestart()
        {
            string dir = Seeded(2000, 100);
            Play(dir, Then(OpenEquipment(2), "click " + E + "CC/content/upgrade/btn", "wait 1", "click " + E + "LT/topcommes/close/returnbtn",
                "click " + B + "LB/content/tab/5/off", "wait 1", "click " + Grid + "patch/0/content/btn", "wait 3", "click " + B + "LT/topcommes/close/returnbtn", "wait 1",
                "click " + Saves.MainCity + "LB/content/items03/pic", "wait 2", "click " + C + "CB/bottom/btns/btn02", "click " + C + "CT/compose/scrollview/equitparent/1",
                "click " + C + "CC/equitpanel/btn", "wait 5"));

            List<List<string>> tabs = Play(dir, Then(OpenBackpack, Show, "click " + B + "LB/content/tab/2/off", "wait 1", Show,
                "click " + B + "LB/content/tab/5/off", "wait 1", Show));

            Assert.Equal("1800", Label(tabs[0], B + "RT/coin/Label"));
            Assert.Equal(new[] { "Ash Knight", "Storm Archer" }, Labels(tabs[0], Grid + "hero/", "/content/name"));
            Assert.Equal(new[] { "Chain Mail", "Knight Sword +", "Knight Sword" }, Labels(tabs[1], Grid + "equipment/", "/content/name"));
            Assert.Equal("2", Label(tabs[1], Grid + "equipment/2/content/head/level/num"));
            Assert.Equal(new[] { "Frost Mage Shard", "Knight Sword Fragment" }, Labels(tabs[2], Grid + "patch/", "/content/name"));
        }

        // ---- the rules ----

        static void SetItem(string dir, int id, string column, int value)
        {
            Saves.Change(dir, () => DBUserInfoManager.UpdateInfo("UserItemTable", new[] { column }, new[] { value.ToString() }, "id", id.ToString(), true));
        }

        [Fact]
        public void LevelUpIsRefusedWithoutTheCoinsOrTheDiamondsOfThatLevel()
        {
            string dir = Seeded(1500, 5);
            int max = LevelMax(2002);
            SetItem(dir, 9004, "addlevel", 5);
            SetItem(dir, 9005, "addlevel", 8);
            string[] levelUp = { "click " + E + "CC/content/upgrade/btn", Show, "wait 2" };

            List<string> sword = Play(dir, Then(OpenEquipment(2), levelUp))[0];
            List<string> vest = Play(dir, Then(OpenEquipment(0), levelUp))[0];

            Assert.Equal("6", Label(sword, E + "CC/content/upgrade/cost/demo/num"));
            Assert.Equal(new[] { "Not enough diamonds. Get more?" }, Hints(sword));
            Assert.Equal("Lv.6/" + max, Label(sword, E + "CC/content/upgrade/level/num"));
            Assert.Equal("1800", Label(vest, E + "CC/content/upgrade/cost/coin/num"));
            Assert.Equal(new[] { "Not enough coins. Get more?" }, Hints(vest));
            Assert.Equal("Lv.9/" + max, Label(vest, E + "CC/content/upgrade/level/num"));
            List<ItemObject> items = Items(dir);
            Assert.Equal(5, Row(items, 9004).addlevel);
            Assert.Equal(8, Row(items, 9005).addlevel);
            UserInfo info = Info(dir);
            Assert.Equal(1500, info.coin);
            Assert.Equal(5, info.gold);
        }

        [Fact]
        public void AnEquipmentStopsAtItsLevelCapAndTheLastLevelCostsCoinsAndDiamonds()
        {
            int max = LevelMax(2002);
            int[] cost = LevelUpCost(max - 1);
            string dir = Seeded(cost[0] + 100, cost[1] + 10);
            SetItem(dir, 9004, "addlevel", max - 2);

            List<string> lines = Saves.InMainCity(dir, Commands(Then(OpenEquipment(2), Show, "click " + E + "CC/content/upgrade/btn", "wait 1", Show,
                "click " + E + "CC/content/upgrade/btn", "wait 2")));
            List<List<string>> shows = Shows(lines);

            Assert.Equal("Lv." + (max - 1) + "/" + max, Label(shows[0], E + "CC/content/upgrade/level/num"));
            Assert.Equal(cost[0].ToString(), Label(shows[0], E + "CC/content/upgrade/cost/coin/num"));
            Assert.Equal(cost[1].ToString(), Label(shows[0], E + "CC/content/upgrade/cost/demo/num"));
            Assert.Equal((120 + 20 * (max - 1)).ToString(), Label(shows[1], E + "CC/content/upgrade/attack/num"));
            Assert.Null(PlayerProcess.Line(shows[1], E + "CC/content/upgrade/cost/coin/num"));
            Assert.Null(PlayerProcess.Line(shows[1], E + "CC/content/upgrade/btn"));
            Assert.Equal("100", Label(shows[1], E + "RT/coin/Label"));
            Assert.Equal("10", Label(shows[1], E + "RT/gold/Label"));
            Assert.Contains("no active object " + E + "CC/content/upgrade/btn", lines);
            Assert.Equal(max - 1, Row(Items(dir), 9004).addlevel);
            UserInfo info = Info(dir);
            Assert.Equal(100, info.coin);
            Assert.Equal(10, info.gold);
        }

        [Fact]
        public void AnEquipmentHoldsThreeGemsAtMostAndTheyAddToItsAttack()
        {
            string dir = Seeded(2000, 0, new[] { 9004, 2002, 1 }, new[] { 9011, 5001, 1 }, new[] { 9012, 5001, 1 }, new[] { 9013, 5001, 1 }, new[] { 9014, 5001, 1 });
            List<string> commands = new List<string>(OpenEquipment(0));
            commands.Add("click " + E + "LB/content/tab/2/off");
            for (int k = 0; k < 4; k++)
                commands.AddRange(new[] { "click " + E + "CC/content/inlay/icon/" + System.Math.Min(k, 2) + "/btn", "wait 1", "click " + Chooser + "0/content/btn", "wait 1" });
            commands.AddRange(new[] { Show, "click " + E + "LB/content/tab/1/off", Show, "wait 2" });

            List<List<string>> shows = Play(dir, commands.ToArray());

            Assert.Equal(new[] { "50", "50", "50" }, Labels(shows[0], E + "CC/content/inlay/gems/", "/prop/attack/num"));
            Assert.Equal("Knight Sword", Label(shows[1], E + "CC/content/equipment/name"));
            Assert.Equal("270", Label(shows[1], E + "CC/content/upgrade/attack/num"));
            List<ItemObject> gems = Items(dir).Where(i => i.itemid == 5001).ToList();
            Assert.Equal(3, gems.Count(g => g.equipitemid == 9004));
            Assert.Equal(1, gems.Count(g => g.equipitemid == 0));
        }

        [Fact]
        public void PiecesBeyondTheRecipeCountAreKeptAndEquipmentPiecesMakeEquipment()
        {
            string dir = Seeded(2000, 0, new[] { 9007, 3101, 13 }, new[] { 9009, 3201, 10 });
            string patch = Grid + "patch/";

            List<List<string>> shows = Play(dir, Then(OpenBackpack, "click " + B + "LB/content/tab/5/off", "wait 1",
                "click " + patch + "0/content/btn", "wait 1.5", Show, "wait 3", "click " + patch + "1/content/btn", "wait 1.5", Show, "wait 3"));

            Assert.Equal("3/10 (not enough)", Label(shows[0], patch + "0/content/prop/num/num"));
            Assert.Equal("Knight Sword Fragment", Label(shows[0], patch + "1/content/name"));
            Assert.Equal(new[] { "Combined into Knight Sword!" }, Hints(shows[1]));
            List<ItemObject> items = Items(dir);
            Assert.Equal(3, Row(items, 9007).itemnum);
            Assert.Null(Row(items, 9009));
            Assert.Single(items, i => i.itemid == 2002);
            Assert.Contains(Npcs(dir), n => n.npcId == 3000016);
        }

        static readonly string[] ComposeChainMail = Then(OpenCompose, "click " + C + "CB/bottom/btns/btn02", "click " + C + "CT/compose/scrollview/equitparent/1",
            "click " + C + "CC/equitpanel/btn", Show, "wait 3", Show, "wait 2");

        [Fact]
        public void ComposingEquipmentIsRefusedWhenAStuffIsMissingOrEquipped()
        {
            string missing = Seeded(2000, 0, new[] { 9004, 2002, 1 });
            string equipped = Seeded(2000, 100);
            SetItem(equipped, 1000005, "equipheroid", 900001);

            List<List<string>> withoutVest = Play(missing, ComposeChainMail);
            List<List<string>> withSwordOn = Play(equipped, ComposeChainMail);

            Assert.Equal("Leather Vest", Label(withoutVest[0], C + "CC/equitpanel/stuffcards/graycard0/name"));
            Assert.Null(PlayerProcess.Line(withoutVest[1], C + "CC/getcomposepanel/card2/name"));
            Assert.NotNull(Row(Items(missing), 1000005));
            Assert.Contains(Hints(withSwordOn[0]), h => h.EndsWith(" is equipped. Unequip it first."));
            Assert.Null(PlayerProcess.Line(withSwordOn[1], C + "CC/getcomposepanel/card2/name"));
            List<ItemObject> items = Items(equipped);
            Assert.NotNull(Row(items, 9005));
            Assert.Equal(900001, Row(items, 1000005).equipheroid);
            Assert.DoesNotContain(items, i => i.itemid == 2102);
        }

        [Fact]
        public void ComposingAHeroTakesTheStuffHeroesButNotOneInTheTeam()
        {
            string dir = Saves.PastGuide(2000, 0);
            Saves.Change(dir, () => DBUserInfoManager.InsertInfo("UserNpcTable", new[] { "900003", "3000016", "1", "0", "0", "0", "0", "0" }, true));
            string[] composeFrostMage = Then(OpenCompose, "click " + C + "CT/compose/scrollview/heroparent/1", "click " + C + "CC/heropanel/btn", Show, "wait 3", Show, "wait 2");

            List<List<string>> refused = Play(dir, composeFrostMage);
            Assert.Equal(new[] { "Ash Knight is in your team. Remove it from the team first." }, Hints(refused[0]));
            Assert.Equal(new[] { 900001, 900003 }, Npcs(dir).Select(n => n.id).ToArray());

            Saves.Change(dir, () => DBUserInfoManager.InsertInfo("UserNpcTable", new[] { "900002", "3000015", "1", "0", "0", "0", "0", "0" }, true));
            List<List<string>> composed = Play(dir, composeFrostMage);

            Assert.Equal("Frost Mage", Label(composed[1], C + "CC/getcomposepanel/card/name"));
            List<NpcObject> npcs = Npcs(dir);
            Assert.Equal(new[] { 3000015, 3000019 }, npcs.Select(n => n.npcId).ToArray());
            Assert.Equal(900001, npcs[0].id);
        }

        [Fact]
        public void TheEquippedStuffHintNamesThePiece()
        {
            string swordOn = Seeded(2000, 100);
            SetItem(swordOn, 1000005, "equipheroid", 900001);

            Assert.Equal(new[] { "Training Sword is equipped. Unequip it first." }, Hints(Play(swordOn, ComposeChainMail)[0]));
        }
    }
}
