using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Tests
{
    /// <summary>Saves for tests: a new player's save made by the player itself, then changed through the game's own save calls.</summary>
    public static class Saves
    {
        public const string MainCity = "UI Root/uimaincity(Clone)/content/";
        public const string Coin = MainCity + "CT/content/golditems/txt";
        public const string Diamonds = MainCity + "CT/content/diamondsitems/txt";

        /// <summary>The commands that start the game on a save past the guide and close the notice of the first visit.</summary>
        public static readonly string[] ToMainCity = { "wait 3", "click " + PlayerProcess.Start, "wait 4", "click UI Root/noticeui(Clone)/content/CC/btnclose" };

        /// <summary>A save past the user guide (as the guided fights and the name screen leave it), with this money.</summary>
        public static string PastGuide(int coin = 2000, int diamonds = 0)
        {
            string dir = PlayerProcess.NewDataDir();
            PlayerProcess.Run(dir, "wait 3", "click " + PlayerProcess.Start, "wait 1");
            Change(dir, () =>
            {
                DBUserInfoManager.UpdateInfo("UserGuideStepTable", new[] { "ispass" }, new[] { "1" }, "ispass", "0", true);
                DBUserInfoManager.InsertInfo("UserNpcTable", new[] { "900001", "3000015", "1", "1", "1", "0", "0", "0" }, true);
                DBUserInfoManager.UpdateInfo("UserInfoTable", new[] { "username", "coin", "gold" }, new[] { "'Tester'", coin.ToString(), diamonds.ToString() }, "level", "1", true);
            });
            return dir;
        }

        /// <summary>Runs save calls on a save while the game is not running.</summary>
        public static void Change(string dir, System.Action change)
        {
            Engine.Reset(dir, "Start");
            DBUserInfoManager.OpenLocalDB();
            change();
            DBUserInfoManager.CloseLocalDB();
        }

        /// <summary>The player's row of the save.</summary>
        public static UserInfo Info(string dir)
        {
            UserInfo info = null;
            Change(dir, () => info = DBUserInfoManager.GetUserInfo(SystemInfo.deviceUniqueIdentifier));
            return info;
        }

        /// <summary>The item rows of the save.</summary>
        public static List<ItemObject> Items(string dir)
        {
            List<ItemObject> items = null;
            Change(dir, () => items = DBUserInfoManager.GetUserItems());
            return items;
        }

        /// <summary>How many of this item config id the save holds, over all its rows.</summary>
        public static int ItemCount(string dir, int itemId)
        {
            return Items(dir).Where(i => i.itemid == itemId).Sum(i => i.itemnum);
        }

        /// <summary>The hero rows of the save.</summary>
        public static List<NpcObject> Npcs(string dir)
        {
            List<NpcObject> npcs = null;
            Change(dir, () => npcs = DBUserInfoManager.GetUserNpcs());
            return npcs;
        }

        /// <summary>Sets columns of the player's row.</summary>
        public static void SetUser(string dir, string[] cols, string[] values)
        {
            Change(dir, () => DBUserInfoManager.UpdateInfo("UserInfoTable", cols, values, "level", "1", true));
        }

        /// <summary>Sets the first hero's level.</summary>
        public static void SetHeroLevel(string dir, int level)
        {
            Change(dir, () => DBUserInfoManager.UpdateInfo("UserNpcTable", new[] { "strengthlevel" }, new[] { level.ToString() }, "id", "900001", true));
        }

        /// <summary>Adds an item row (id, item config id, count) to the save.</summary>
        public static void AddItem(int id, int itemId, int num)
        {
            DBUserInfoManager.InsertInfo("UserItemTable", new[] { id.ToString(), itemId.ToString(), "0", "0", num.ToString(), "0", "0" }, true);
        }

        /// <summary>The commands to reach the main city, then these.</summary>
        public static List<string> InMainCity(string dir, params string[] commands)
        {
            List<string> all = new List<string>(ToMainCity);
            all.AddRange(commands);
            return PlayerProcess.Run(dir, all.ToArray());
        }
    }
}
