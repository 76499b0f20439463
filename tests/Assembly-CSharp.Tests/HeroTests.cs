/*
 * Hero and team-screen tests built on saves from TeamSave. Each test writes rows into a fresh save
 * directory and runs a list of click, wait, show and scene commands through Saves.InMainCity. It
 * then checks the printed lines of the shown objects and reads the save back through Npcs, Items
 * and Info. A run with two shows puts Then between them, so Last looks only at the second show
 * while PlayerProcess.Line searches the whole output. Some tests start a second run on the same
 * directory to check that a change outlasts a restart.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Tests.Saves;

namespace Tests
{
    public class HeroTests
    {
        /// <summary>
        /// The team screen this click opens is the root F of the paths below; each path is matched
        /// against the printed line of one object.
        /// </summary>
        const string OpenTeam = "click " + Saves.MainCity + "LB/content/items02/pic";
        const string Power = Saves.MainCity + "LT/content/hero/herofighting/label";
        const string F = "UI Root/uiteamfomation(Clone)/content/";
        /// <summary>
        /// These are the team screen's own balance labels, read to check what a level-up took.
        /// </summary>
        const string Coin = F + "RT/coin/Label";
        const string Diamonds = F + "RT/gold/Label";
        const string Card = F + "LC/leftcontent/heroitem/";
        const string H = F + "RC/rightcibtetb/heroInfo/";
        const string List = F + "CC/content/scroll/scrollview/";
        const string Offer = "UI Root/upgrade(Clone)/content/CC/content/";
        const string UpStar = "UI Root/upstar(Clone)/content/CC/content/";
        const string Gift = "UI Root/upgradereward(Clone)/content/CC/content1/";

        /// <summary>Opens the team, clicks level-up (the first click opens the paid max-level offer, closed here), then levels up once.</summary>
        static readonly string[] LevelUpOnce = { OpenTeam, "wait 2", "click " + H + "btn", "wait 1", "click " + Offer + "closebtn", "wait 1", "click " + H + "btn", "wait 2" };

        /// <summary>A save past the guide: the Ash Knight (900001, 3 stars, in slot 1) at this level, the Storm Archer (2 stars) and
        /// the Frost Mage on the bench, the weapons 2002 and 2004 and the armours 2101 and 2102 besides the Training Sword, 5 shards.</summary>
        static string TeamSave(int coin, int diamonds = 0, int level = 1)
        {
            // The balances go into the save PastGuide makes, and every row below is written into
            // that same directory.
            string dir = Saves.PastGuide(coin, diamonds);
            Saves.Change(dir, () =>
            {
                // The hero's level is the strengthlevel column, which SavedHero(...).level reads
                // back; for example, TeamSave(5000, 12, 6) starts the Ash Knight at level 6.
                DBUserInfoManager.UpdateInfo("UserNpcTable", new[] { "strengthlevel" }, new[] { level.ToString() }, "id", "900001", true);
                // The second value is the npc id the game shows: 3000016 gives the Storm Archer's
                // icon, and 3000019 is the id the lottery tests check for the Frost Mage.
                DBUserInfoManager.InsertInfo("UserNpcTable", new[] { "900002", "3000016", "1", "0", "0", "0", "0", "0" }, true);
                DBUserInfoManager.InsertInfo("UserNpcTable", new[] { "900003", "3000019", "1", "0", "0", "0", "0", "0" }, true);
                // AddItem takes the row id, the item id and the count. The tests later update or
                // look up these row ids; for example, 800002 is the 2004 weapon in the weapon
                // test.
                Saves.AddItem(800001, 2002, 1);
                Saves.AddItem(800002, 2004, 1);
                Saves.AddItem(800003, 2101, 1);
                Saves.AddItem(800004, 2102, 1);
                Saves.AddItem(800005, 3101, 5);
            });
            return dir;
        }

        /// <summary>Between two shows of a run: "scene" prints the scene's name, which ends the first show.</summary>
        const string Then = "scene";

        /// <summary>The line of this object in what the run printed after its last "scene".</summary>
        static string Last(List<string> lines, string path)
        {
            // LastIndexOf gives -1 when no "Main" line was printed, so the skip is 0 and the whole
            // output is searched.
            return PlayerProcess.Line(lines.Skip(lines.LastIndexOf("Main") + 1).ToList(), path);
        }

        static string Label(string text)
        {
            // The closing quote makes the match exact: Label("120") matches a line with label
            // "120" but not one with label "1200".
            return "label \"" + text + "\"";
        }

        static NpcObject SavedHero(string dir, int id)
        {
            // Single throws when no saved hero, or more than one, has this id, so the test fails
            // instead of reading a default.
            return Npcs(dir).Single(n => n.id == id);
        }

        [Fact]
        public void PickingABenchedHeroMakesItTheFightingHeroAndIsKeptAfterARestart()
        {
            string dir = TeamSave(2000);

            // herolist/0 is the first benched hero, the Storm Archer. The first show catches the
            // team screen, the return button closes it, and the show after Then catches the main
            // city.
            List<string> lines = Saves.InMainCity(dir, OpenTeam, "wait 2", "click " + Card + "btn", "wait 2",
                "click " + List + "herolist/0/btn", "wait 2", "show", "click " + F + "LT/topcommes/close/returnbtn", "wait 2", Then, "show");

            // The picked hero takes slot 1's portrait and the card, and the star-up button btn3 is
            // not shown for it.
            Assert.Contains("texture force/icons/role/3000016", PlayerProcess.Line(lines, F + "LC/leftcontent/heros/1/pic"));
            Assert.Contains(Label("Storm Archer"), PlayerProcess.Line(lines, Card + "name"));
            Assert.Null(PlayerProcess.Line(lines, H + "btn3"));
            // Only the second show is searched here; 2100 is the main city's power with the Storm
            // Archer fighting.
            Assert.Contains(Label("2100"), Last(lines, Power));
            // isFormation moves from the Ash Knight to the Storm Archer in the save itself, not
            // only on screen.
            Assert.Equal(1, SavedHero(dir, 900002).isFormation);
            Assert.Equal(0, SavedHero(dir, 900001).isFormation);

            // A fresh run with only a show checks that the city opens with the picked hero after
            // the restart.
            lines = Saves.InMainCity(dir, "show");

            Assert.Contains(Label("2100"), PlayerProcess.Line(lines, Power));
            Assert.Contains("texture force/icons/role/3000016", PlayerProcess.Line(lines, Saves.MainCity + "LT/content/hero/rolepic"));
        }

        [Fact]
        public void AWeaponPutOnShowsOnTheCardAndAddsItsAttackUntilItIsTakenOff()
        {
            string dir = TeamSave(2000);

            // weaponlist/0 is the 2004 weapon (row 800002), as the icon check on the card
            // confirms.
            List<string> lines = Saves.InMainCity(dir, OpenTeam, "wait 2", "click " + Card + "weapon", "wait 2", "click " + List + "weaponlist/0/btn", "wait 2", "show");

            Assert.Contains("texture force/icons/item/2004", PlayerProcess.Line(lines, Card + "weapon/pic"));
            // Attack goes from the base 120 to 440, so the 2004 weapon as added contributes 320.
            Assert.Contains(Label("440"), PlayerProcess.Line(lines, H + "prop/attack/num"));
            Assert.Equal(900001, Items(dir).Single(i => i.id == 800002).equipheroid);

            // The first show still sees the weapon on. The unload button on the equipment detail
            // screen removes it, and Last then reads the show after Then.
            lines = Saves.InMainCity(dir, OpenTeam, "wait 2", "show", "click " + Card + "weapon", "wait 1",
                "click UI Root/equipmentdetailui(Clone)/content/CC/content/btn/unload", "wait 2", Then, "show");

            // This search is not limited to the second show, which has the empty slot's addpic
            // instead.
            Assert.Contains("texture force/icons/item/2004", PlayerProcess.Line(lines, Card + "weapon/pic"));
            Assert.NotNull(Last(lines, Card + "weapon/addpic"));
            Assert.Contains(Label("120"), Last(lines, H + "prop/attack/num"));
            // equipheroid 0 is the unequipped state in the save.
            Assert.Equal(0, Items(dir).Single(i => i.id == 800002).equipheroid);
        }

        [Fact]
        public void GearAddsItsLevelledAttackOrHpAndPowerIsTenTimesAttackPlusHp()
        {
            string dir = TeamSave(2000);
            Saves.Change(dir, () =>
            {
                // This equips the 2002 weapon at addlevel 2 and the 2102 armour at addlevel 1 on
                // the Ash Knight directly in the save, so no clicks are needed.
                DBUserInfoManager.UpdateInfo("UserItemTable", new[] { "addlevel", "equipheroid" }, new[] { "2", "900001" }, "id", "800001", true);
                DBUserInfoManager.UpdateInfo("UserItemTable", new[] { "addlevel", "equipheroid" }, new[] { "1", "900001" }, "id", "800004", true);
            });

            // The first show catches the main city's power label and the second catches the team
            // screen.
            List<string> lines = Saves.InMainCity(dir, "show", OpenTeam, "wait 2", "show");

            // Knight Sword 120 + 2 levels of 20 attack, Chain Mail 800 + 1 level of 120 hp: 10 * 280 + 2420
            Assert.Contains(Label("280"), PlayerProcess.Line(lines, H + "prop/attack/num"));
            Assert.Contains(Label("2420"), PlayerProcess.Line(lines, H + "prop/hp/num"));
            Assert.Contains(Label("5220"), PlayerProcess.Line(lines, Power));
            // The power is also drawn as digit sprites, checked here at two positions.
            Assert.Contains("sprite gj5", PlayerProcess.Line(lines, Card + "power/num/2"));
            Assert.Contains("sprite gj2", PlayerProcess.Line(lines, Card + "power/num/3"));
        }

        [Fact]
        public void LevellingUpSpendsTheLevelsCostRaisesAttackAndIsKeptAfterARestart()
        {
            string dir = TeamSave(2000);

            // The first level-up click opens the max-level offer, which is shown. Its close button
            // comes before the second click, which levels the hero.
            List<string> lines = Saves.InMainCity(dir, OpenTeam, "wait 2", "click " + H + "btn", "wait 1", "show",
                "click " + Offer + "closebtn", "wait 1", "click " + H + "btn", "wait 2", Then, "show");

            // Lv.1 on the offer shows it opened for the current level; the 300 cost is read while
            // the offer is up.
            Assert.Contains(Label("Lv.1"), PlayerProcess.Line(lines, Offer + "L/lv"));
            Assert.Contains(Label("300"), PlayerProcess.Line(lines, H + "cost/money/num"));
            // Traced: 2000 coins - 300 = 1700, attack 120 + 12 = 132, and the next level's cost
            // doubles to 600.
            Assert.Contains(Label("1700"), Last(lines, Coin));
            Assert.Contains(Label("Lv.2/60"), Last(lines, H + "level/num"));
            Assert.Contains(Label("132"), Last(lines, H + "prop/attack/num"));
            Assert.Contains(Label("600"), Last(lines, H + "cost/money/num"));
            Assert.Equal(2, SavedHero(dir, 900001).level);
            Assert.Equal(1700, Info(dir).coin);

            lines = Saves.InMainCity(dir, OpenTeam, "wait 2", "show");

            Assert.Contains(Label("Lv.2/60"), PlayerProcess.Line(lines, H + "level/num"));
            Assert.Contains(Label("1700"), PlayerProcess.Line(lines, Coin));
        }

        [Fact]
        public void LevellingUpWithoutEnoughCoinIsRefusedWithTheHintAndTakesNothing()
        {
            // 200 coins is below the 300 that the first level costs.
            string dir = TeamSave(200);

            List<string> lines = Saves.InMainCity(dir, LevelUpOnce.Concat(new[] { "show" }).ToArray());

            // The hint appears, and the level, the coin label and the saved values all stay as
            // they were.
            Assert.Contains(Label("Not enough coins. Get more?"), PlayerProcess.Line(lines, "UI Root/hintui(Clone)/label"));
            Assert.Contains(Label("Lv.1/60"), PlayerProcess.Line(lines, H + "level/num"));
            Assert.Contains(Label("200"), PlayerProcess.Line(lines, Coin));
            Assert.Equal(1, SavedHero(dir, 900001).level);
            Assert.Equal(200, Info(dir).coin);
        }

        [Fact]
        public void FromLevelSixALevelAlsoCostsDiamondsAndWithoutThemNothingIsTaken()
        {
            // The hero is at level 6 with 5000 coins and 12 diamonds. Going to level 7 takes 1800
            // coins and all 12 diamonds, leaving 3200 and 0.
            string dir = TeamSave(5000, 12, 6);

            // After the first level-up comes a show, then a second level-up click with no diamonds
            // left, then Then and a show for the refusal.
            List<string> lines = Saves.InMainCity(dir, LevelUpOnce.Concat(new[] { "show", "click " + H + "btn", "wait 2", Then, "show" }).ToArray());

            Assert.Contains(Label("Lv.7/60"), PlayerProcess.Line(lines, H + "level/num"));
            Assert.Contains(Label("3200"), PlayerProcess.Line(lines, Coin));
            Assert.Contains(Label("0"), PlayerProcess.Line(lines, Diamonds));
            // The next level's diamond cost is 14, above the 0 left, so the second click must be
            // refused.
            Assert.Contains(Label("14"), PlayerProcess.Line(lines, H + "cost/demo/num"));
            // Last limits these checks to the second show: the hint is there, and level 7 and 3200
            // coins are unchanged.
            Assert.Contains(Label("Not enough diamonds. Get more?"), Last(lines, "UI Root/hintui(Clone)/label"));
            Assert.Contains(Label("Lv.7/60"), Last(lines, H + "level/num"));
            Assert.Contains(Label("3200"), Last(lines, Coin));
            Assert.Equal(7, SavedHero(dir, 900001).level);
            Assert.Equal(3200, Info(dir).coin);
        }

        [Fact]
        public void AtTheHerosLevelCapTheLevelUpButtonsAndCostGo()
        {
            // From level 59 one level-up reaches the cap of 60, taking 17700 coins (20000 to 2300)
            // and 118 diamonds (200 to 82).
            string dir = TeamSave(20000, 200, 59);

            List<string> lines = Saves.InMainCity(dir, LevelUpOnce.Concat(new[] { "show" }).ToArray());

            Assert.Contains(Label("Lv.60/60"), PlayerProcess.Line(lines, H + "level/num"));
            Assert.Contains(Label("2300"), PlayerProcess.Line(lines, Coin));
            Assert.Contains(Label("82"), PlayerProcess.Line(lines, Diamonds));
            // At the cap both level-up buttons and the coin cost are gone, and a hint object is
            // shown instead.
            Assert.Null(PlayerProcess.Line(lines, H + "btn"));
            Assert.Null(PlayerProcess.Line(lines, H + "btn2"));
            Assert.Null(PlayerProcess.Line(lines, H + "cost/money/num"));
            Assert.NotNull(PlayerProcess.Line(lines, H + "hint"));
            Assert.Equal(60, SavedHero(dir, 900001).level);
        }

        [Fact]
        public void StarUpShowsTheNextFormAndGoesToBillingWhereUnpaidTheHeroStaysTheSame()
        {
            string dir = TeamSave(2000);

            // btn3 opens the star-up screen. Its button leads to billing, which the run never
            // completes.
            List<string> lines = Saves.InMainCity(dir, OpenTeam, "wait 2", "click " + H + "btn3", "wait 1", "show",
                "click " + UpStar + "btn", "wait 2", Then, "show");

            // the Ash Knight (3 stars, 10 * 120 + 1500) becomes the Ash Knight Captain (4 stars, 10 * 180 + 2200)
            Assert.NotNull(PlayerProcess.Line(lines, UpStar + "L/stars/2"));
            // Stars are indexed from 0: the left side has indices 0 to 2 for 3 stars, and the
            // right side has index 3 for 4 stars.
            Assert.Null(PlayerProcess.Line(lines, UpStar + "L/stars/3"));
            Assert.NotNull(PlayerProcess.Line(lines, UpStar + "R/stars/3"));
            Assert.Contains(Label("2700"), PlayerProcess.Line(lines, UpStar + "L/power/num"));
            Assert.Contains(Label("4000"), PlayerProcess.Line(lines, UpStar + "R/power/num"));
            // Without payment the card keeps the old name and star count, and the saved npc id
            // stays 3000015.
            Assert.Contains(Label("Ash Knight"), Last(lines, Card + "name"));
            Assert.Null(Last(lines, Card + "stars/4"));
            Assert.Equal(3000015, SavedHero(dir, 900001).npcId);
        }

        [Fact]
        public void TheMaxLevelOfferShowsThePowerAtTheHerosLevelCap()
        {
            string dir = TeamSave(2000);

            // Only the first level-up click is made, so the offer is still open when the show
            // runs.
            List<string> lines = Saves.InMainCity(dir, OpenTeam, "wait 2", "click " + H + "btn", "wait 1", "show");

            // the Ash Knight at level 60: 10 * (120 + 59 * 12) + 1500 + 59 * 150
            Assert.Contains(Label("18630"), PlayerProcess.Line(lines, Offer + "R/num"));
        }

        [Fact]
        public void TheHeroCardOpensTheHerosDetails()
        {
            string dir = TeamSave(2000);

            // Clicking the card itself, not a button on it, opens the details screen with the
            // level-1 Ash Knight's base 120 attack and 1500 hp.
            List<string> lines = Saves.InMainCity(dir, OpenTeam, "wait 2", "click " + F + "LC/leftcontent/heroitem", "wait 1", "show");

            const string D = "UI Root/herodetailui(Clone)/content/CC/content/";
            Assert.Contains(Label("Ash Knight"), PlayerProcess.Line(lines, D + "carditem/name"));
            Assert.Contains(Label("Lv.1/60"), PlayerProcess.Line(lines, D + "level/num"));
            Assert.Contains(Label("120"), PlayerProcess.Line(lines, D + "prop/attack/num"));
            Assert.Contains(Label("1500"), PlayerProcess.Line(lines, D + "prop/hp/num"));
        }

        [Fact]
        public void PartnerDetailsShowThePartnersCardSkillAndStory()
        {
            Debug.Quiet = true;
            // The game runs in this process on a fresh data directory instead of through
            // Saves.InMainCity, so the controller can be driven directly.
            Player.Runner runner = new Player.Runner(PlayerProcess.NewDataDir());
            runner.Start();
            runner.Wait(3);

            // SetData picks the partner by id before InitUi builds the screen, and one frame lets
            // it appear before Show prints it.
            PartnerDetailController.getInstance().SetData(4000007);
            PartnerDetailController.getInstance().InitUi();
            runner.Frames(1);
            List<string> lines = runner.Show();
            runner.Click("UI Root/parnterdetailui(Clone)/content/CC/content/btn/close");
            // Find returning null after the close click means the screen was removed.
            bool closed = runner.Find("UI Root/parnterdetailui(Clone)") == null;
            // Quit runs before the asserts, so the runner is stopped even when one of them fails.
            runner.Quit();

            const string D = "UI Root/parnterdetailui(Clone)/content/CC/content/";
            Assert.Contains(Label("Moon Priestess"), PlayerProcess.Line(lines, D + "carditem/name"));
            // stars/4 is present and stars/5 absent: five stars, indices 0 to 4.
            Assert.NotNull(PlayerProcess.Line(lines, D + "carditem/stars/4"));
            Assert.Null(PlayerProcess.Line(lines, D + "carditem/stars/5"));
            Assert.Contains(Label("Moonbeam"), PlayerProcess.Line(lines, D + "panel/skill/name"));
            Assert.Contains(Label("She heals the wounded under the light of the moon."), PlayerProcess.Line(lines, D + "panel/info"));
            Assert.True(closed);
        }

        [Fact]
        public void ReachingLevelThreeOffersTheLevelGiftWhoseItemsHaveDetailsAndWhichPays()
        {
            string dir = TeamSave(2000);
            // The item count before the run is kept to show that the gift adds exactly one row.
            int items = Items(dir).Count;

            // LevelUpOnce reaches level 2 and one more click reaches level 3, which opens the
            // gift. Item 0's details are then shown, and the gift button claims it.
            List<string> lines = Saves.InMainCity(dir, LevelUpOnce.Concat(new[] { "click " + H + "btn", "wait 2", "show",
                "click " + Gift + "0", "wait 1", "show", "click " + Gift + "btn", "wait 2", Then, "show" }).ToArray());

            Assert.Contains(Label("Lv.3/60"), PlayerProcess.Line(lines, H + "level/num"));
            // 2000 - 300 - 600 = 1100 coins before the gift; the gift's 10000 coins and 20
            // diamonds give 11100 and 20.
            Assert.Contains(Label("1100"), PlayerProcess.Line(lines, Coin));
            Assert.Contains(Label("Coins10000"), PlayerProcess.Line(lines, Gift + "0/num"));
            Assert.Contains(Label("Diamonds20"), PlayerProcess.Line(lines, Gift + "2/num"));
            Assert.Contains(Label("10000 Coins"), PlayerProcess.Line(lines, "UI Root/itemdetailui(Clone)/content/CC/name"));
            Assert.Contains(Label("11100"), Last(lines, Coin));
            Assert.Contains(Label("20"), Last(lines, Diamonds));
            // Once claimed, the gift button is gone, and heroawardlevel 3 records that level's
            // gift as given.
            Assert.Null(Last(lines, Gift + "btn"));
            UserInfo info = Info(dir);
            Assert.Equal(11100, info.coin);
            Assert.Equal(20, info.gold);
            Assert.Equal(3, info.heroawardlevel);
            Assert.Equal(items + 1, Items(dir).Count);
        }

        [Fact]
        public void ALevelGiftAlreadyGivenIsNotOfferedAgain()
        {
            string dir = TeamSave(2000);
            // heroawardlevel 3 marks level 3's gift as given before the hero reaches that level.
            SetUser(dir, new[] { "heroawardlevel" }, new[] { "3" });

            List<string> lines = Saves.InMainCity(dir, LevelUpOnce.Concat(new[] { "click " + H + "btn", "wait 2", "show" }).ToArray());

            Assert.Contains(Label("Lv.3/60"), PlayerProcess.Line(lines, H + "level/num"));
            // There is no gift button, and coins and diamonds are only what two levels left: 1100
            // and 0.
            Assert.Null(PlayerProcess.Line(lines, Gift + "btn"));
            UserInfo info = Info(dir);
            Assert.Equal(1100, info.coin);
            Assert.Equal(0, info.gold);
        }
    }
}
