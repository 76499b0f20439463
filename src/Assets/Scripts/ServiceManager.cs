/*
 * Builds the local player's profile at startup and mirrors later changes into a local SQL
 * database. InitService starts the scene service, opens the database and looks up a row keyed by
 * the device identifier. With no row it fills the main role with starter data and inserts it
 * (SetFirstData); with a row it rebuilds the role from the stored columns (GetData). The static
 * ServiceScene field is the shared state: every other method reaches the main role through it, so
 * InitService must run first. The Insert, Update and Delete helpers copy values from the role or
 * from passed objects into single tables, and the Check methods mark configured tasks done when
 * the role meets their conditions.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Static façade over the main role and the user database; it holds no state of its own beyond
/// ServiceScene.
/// </summary>
public static class ServiceManager
{
    /// <summary>
    /// Stays null until InitService runs; every other method calls ServiceScene.GetMainRole(), so
    /// any call made before InitService throws NullReferenceException.
    /// </summary>
    public static SceneService ServiceScene = null;

    public static void Init()
    {
    }

    public static void Destroy()
    {
    }

    /// <summary>
    /// 初始化服务
    /// </summary>
    public static void InitService()
    {
        // The scene service is created and started before anything else because both setup
        // branches below fill its main role in place.
        ServiceScene = new SceneService();
        ServiceScene.Start();

        // The database has to be open before GetUserInfo, and before the inserts in SetFirstData
        // or the updates in GetData.
        DBUserInfoManager.OpenLocalDB();

        // The device's unique identifier is the userid key, so each device holds one profile and
        // reinstalling on the same device finds the same row.
        string userid = SystemInfo.deviceUniqueIdentifier;
        // A null result means no stored row exists, which is how a first launch is detected below.
        UserInfo ui = DBUserInfoManager.GetUserInfo(userid);

        CSharpRoot.Instance.ProfileSignIn(userid);
        FA.Instance.Login();

        // Exactly one branch runs: a new profile is created and inserted, or the stored one is
        // loaded into the role.
        if (null == ui)
        {
            SetFirstData();
        }
        else
        {
            GetData(userid);
        }
    }

    /// <summary>
    /// 获取玩家信息
    /// </summary>
    /// <param name="userid"></param>
    public static void GetData(string userid)
    {
        // Fills the existing main role object rather than creating one, so ServiceScene must
        // already be started.
        RoleObject role = ServiceScene.GetMainRole();
        role.userid = userid;
        // Precondition: a row for userid must exist, since every field of ui is read without a
        // null check.
        UserInfo ui = DBUserInfoManager.GetUserInfo(userid);

        string occs = ui.occs;
        // occs is a comma-separated list of ids; a value such as "4000013,4000020," gives a
        // trailing empty segment, which is skipped, and each remaining part goes through
        // int.Parse, which throws on non-numeric text.
        string[] list = occs.Split(',');
        for (int i = 0; i < list.Length; i++)
        {
            if (list[i] == string.Empty)
                continue;

            role.AddOcc(int.Parse(list[i]));
        }
        // The current occ is set after the owned list has been filled from occs.
        int occ = ui.occ;

        role.SetOcc(occ);
        role.SetContinueSign(ui.continuesign);
        // The role id is always 0 for a loaded profile, the same as in SetFirstData.
        int id = 0;
        string name = ui.username;
        int lv = ui.level;
        int coin = ui.coin;
        int gold = ui.gold;
        int labpoint = ui.labpoint;
        int labcount = ui.labcount;
        int vip = ui.vip;
        string sign = ui.sign;
        string astrictshops = ui.astrictshop;
        string firstsign = ui.firstsign;
        string lastsign = ui.lastsign;
        int passNum = ui.passnum;
        int passTime = ui.passtime;
        int lotteryCount = ui.lotterycount;

        // When sign is empty, SetSignData is not called at all, so the role keeps whatever sign
        // data it already had; otherwise empty segments from doubled or trailing commas are
        // dropped.
        if (!sign.Equals(string.Empty))
        {
            string[] signs = sign.Split(',');
            List<string> signslist = new List<string>();
            for (int i = 0; i < signs.Length; i++)
            {
                if (signs[i] == string.Empty)
                    continue;

                signslist.Add(signs[i]);
            }
            role.SetSignData(signslist);
        }

        // Same parsing as the sign list: an empty column skips SetAstrictshopsData, and a
        // non-empty one drops empty segments before passing the strings on unparsed.
        if (!astrictshops.Equals(string.Empty))
        {
            string[] astrictshopsArray = astrictshops.Split(',');
            List<string> astrictshopslist = new List<string>();
            for (int i = 0; i < astrictshopsArray.Length; i++)
            {
                if (astrictshopsArray[i] == string.Empty)
                    continue;

                astrictshopslist.Add(astrictshopsArray[i]);
            }
            role.SetAstrictshopsData(astrictshopslist);
        }
        role.SetFirstSign(firstsign);
        role.SetLastSign(lastsign);

        int combo = ui.combo;
        role.SetCombo(combo);
        string lastLogin = ui.lastlogin;
        role.SetLastLogin(lastLogin);
        role.id = id;
        role.SetName(name);
        role.level = lv;
        role.SetPassNum(passNum);
        role.SetPassTime(passTime);        
        // Coin, gold and lab points go through the Add methods rather than setters, so the stored
        // amounts are added to whatever the role holds at this point.
        role.AddCoin(coin);
        role.AddGold(gold);
        role.SetVip(vip);
        role.AddLabPoint(labpoint);
        role.SetLotteryCount(lotteryCount);
        // A null result leaves the role's hero list unset and the max hero level untouched.
        List<NpcObject> npcs = DBUserInfoManager.GetUserNpcs();

        if (npcs != null)
        {
            role.SetNpcs(npcs);
            // Starts at 1, so heroes at level 0, or no heroes at all, still give a max level of 1;
            // with heroes at levels 3, 7 and 5 the loop ends at 7.
            int maxHeroLevel = 1;
            for (int i = 0; i < npcs.Count; i++)
            {
                if (npcs[i].level > maxHeroLevel)
                    maxHeroLevel = npcs[i].level;

                // Each stored row id is passed to the scene service, the same service that AddNPC,
                // BuyAddNPC and AddBaby later ask for new ids through GetRandomNpcId.
                ServiceScene.AddRandomNpcId(npcs[i].id);
            }
            role.SetHeroMaxLevel(maxHeroLevel);
        }

        List<ItemObject> items = DBUserInfoManager.GetUserItems();
        if (items != null)
        {
            role.SetItems(items);
            for (int i = 0; i < items.Count; i++)
            {
                // Stored item ids are registered the same way as hero ids, with the service that
                // GetRandomItemId draws from.
                ServiceScene.AddRandomItemId(items[i].id);
            }
        }

        List<BabyHangupObj> allBabyHangUp = DBUserInfoManager.GetAllBabyHangUp();
        if(allBabyHangUp != null)
            role.SetBabyHangups(allBabyHangUp);

        // The mission column holds records separated by ';'; in each record the parts separated by
        // '|' begin with "chapter,type,award" and continue with "section,star" pairs. For example
        // "1,0,0|1,3|2,2;" gives chapter 1, type 0, award "0", section 1 with 3 stars and section
        // 2 with 2 stars.
        string userMission = ui.mission;
        if (userMission != string.Empty)
        {
            string[] missions = userMission.Split(';');
            for (int i = 0; i < missions.Length; i++)
            {
                if (missions[i] == string.Empty)
                    continue;

                // A record with fewer than three comma fields in its first part, or a non-numeric
                // value, makes the indexing or int.Parse below throw and stops the load.
                string[] missSections = missions[i].Split('|');                
                string chapterbasic = missSections[0];
                string[] chapterarray = chapterbasic.Split(',');
                UserMission mission = new UserMission();
                mission.chapter = int.Parse(chapterarray[0]);
                mission.type = int.Parse(chapterarray[1]);
                // The award flag is kept as the raw string, not parsed.
                mission.award_geted = chapterarray[2];
                List<UserMissionStar> list2 = new List<UserMissionStar>();
                // Starts at 1 because part 0 is the chapter header; empty parts left by a trailing
                // '|' are skipped.
                for (int j = 1; j < missSections.Length; j++)
                {
                    if (missSections[j] == string.Empty)
                        continue;

                    UserMissionStar star = new UserMissionStar();
                    string[] sectionstarstr = missSections[j].Split(',');
                    star.section = int.Parse(sectionstarstr[0]);
                    star.star = int.Parse(sectionstarstr[1]);
                    list2.Add(star);
                }
                mission.sections = list2;
                role.AddMission(mission);
             }
        }

        // Tasks and guides are passed to the role as returned, with no null check, unlike heroes
        // and items above.
        List<UserTaskInfo> tasks = DBUserInfoManager.GetUserTasks();
        role.SetUserTasks(tasks);

        List<UserGuidesInfo> guides = DBUserInfoManager.GetUserGuides();
        role.SetUserGuides(guides);

        // Local time is used for both the daily reset and the weekly check below.
        DateTime dt = System.DateTime.Now;

        // The date string has no zero padding, so single-digit months and days stay one character
        // long; it is compared as text with lastlogin, which SetFirstData and this method write in
        // the same format.
        string mydt = dt.Year + "-" + dt.Month +  "-" + dt.Day;
        
        // First load on a new calendar day: the baby count is refilled from config, the lab count
        // drops to 0, and each value is written to the role before its Update call, because those
        // methods read the value back from the role.
        if(ui.lastlogin == string.Empty || mydt != ui.lastlogin)
        {
            int baby = ConfigManager.Instance.GameConfigClass.GetBabyNum();
            role.SetBabyNum(baby);
            role.SetLastLogin(mydt);
            UpdateUserLastLogin();
            UpdateUserBabyNum();

            role.SetLabCount(0);
            UpdateUserLabCount();
        }
        else
        {
            // Same-day load: the stored baby count and lab count are restored unchanged.
            role.SetBabyNum(ui.babynum);
            role.SetLabCount(labcount);
        }

        role.SetEquipAwardLevel(ui.equipawardlevel);
        role.SetHeroAwardLevel(ui.heroawardlevel);
        // Called after all role fields are set, which matches SetFirstData, where SetReady also
        // follows the full setup.
        role.SetReady();

        // The weekday number and date string of the last recorded login for this mode are read
        // from the role; SetFirstData sets them on a first launch.
        int drakelogintime = ServiceManager.ServiceScene.GetMainRole().GetDrakeLoginTime();
        string drakeriqi = ServiceManager.ServiceScene.GetMainRole().GetDrakeLoginRiqi();

        // Maps the weekday to 1..7 with Monday as 1 and Sunday as 7. Enum names do not depend on
        // culture, so all seven cases match and -1 never survives the switch.
        int mytimetype = -1;
        string myDayType = dt.DayOfWeek.ToString();
        string todayriqi = dt.Year + "-" + dt.Month + "-" + dt.Day;

        switch (myDayType)
        {
            case "Monday":
                mytimetype = 1;
                break;
            case "Tuesday":
                mytimetype = 2;
                break;
            case "Wednesday":
                mytimetype = 3;
                break;
            case "Thursday":
                mytimetype = 4;
                break;
            case "Friday":
                mytimetype = 5;
                break;
            case "Saturday":
                mytimetype = 6;
                break;
            case "Sunday":
                mytimetype = 7;
                break;
        }

        // A login on the same date keeps this week's data and clears the flag.
        if (drakeriqi == todayriqi)
        {
            Debug.Log("日期相同");
            DrakesfightController.getInstance().IsXXQ = false;
        }
        else
        {            
            // a is today's weekday number minus the stored one. On a different date, a < 0 (for
            // example stored Friday 5, today Tuesday 2, so a = -3) or a == 0 (same weekday, at
            // least seven days later) means a Monday has passed, so the data is reset and the flag
            // set.
            int a = mytimetype - drakelogintime;            
            if (a < 0)
            {                
                ServiceManager.ServiceScene.GetMainRole().ReSetAllData();
                DrakesfightController.getInstance().IsXXQ = true;
            }
            else if (a == 0)
            {                
                ServiceManager.ServiceScene.GetMainRole().ReSetAllData();
                DrakesfightController.getInstance().IsXXQ = true;
            }
            else
            {
                // The stored date must be in "year-month-day" form here, since each part goes
                // through int.Parse and the DateTime constructor.
                string[] riqi = drakeriqi.Split('-');
                DateTime dt1 = new DateTime(int.Parse(riqi[0]), int.Parse(riqi[1]), int.Parse(riqi[2]));
                DateTime dt2 = dt;
                // dt1 is midnight and dt2 includes the current time, so .Days counts whole days
                // elapsed; stored Monday and today Wednesday two days later gives days = 2, which
                // counts as the same week.
                int days = dt2.Subtract(dt1).Days;

                // A later weekday can still fall in a following week, for example stored Monday
                // and today Wednesday nine days later, so more than 7 elapsed days also triggers
                // the reset.
                if (days > 7)
                {                    
                    ServiceManager.ServiceScene.GetMainRole().ReSetAllData();
                    DrakesfightController.getInstance().IsXXQ = true;
                }else
                {
                    Debug.Log("在同一个星期");
                    DrakesfightController.getInstance().IsXXQ = false;
                }
            }
        }
    }

    /// <summary>
    /// 设置初始数据
    /// </summary>
    private static void SetFirstData()
    {
        // Uses the same device identifier as InitService, so the row inserted here is the one
        // GetUserInfo finds on the next launch.
        string userid = SystemInfo.deviceUniqueIdentifier;
        int id = 0;
        RoleObject role = ServiceScene.GetMainRole();
        role.userid = userid;
        role.id = id;
        // The starting occ is both set as current and added to the owned list, so GetOccStr
        // returns it when InsertUserInfo saves the occs column.
        role.SetOcc(4000013);
        role.level = 1;
        role.AddOcc(4000013);
        role.SetVip(0);
        // SetCoin rather than AddCoin, so the new profile starts at exactly 2000 coins.
        role.SetCoin(2000);

        // The starting baby hangup is written to its own table at once, while heroes, items and
        // guides wait for InsertUserInfo.
        BabyHangupObj babyOB = new BabyHangupObj(100011, 1, 0, 0, 0, 0);
        role.AddBabyHangUp(babyOB);
        InsertUserBabyHangupInfo(babyOB);

        // Starter items only go into the role here; InsertUserInfo writes every role item to
        // UserItemTable later, so no InsertItemInfo call is made for them.
        ItemObject weapon1 = new ItemObject();
        weapon1.id = ServiceScene.GetRandomItemId();
        weapon1.itemid = 4001;
        weapon1.strengthlevel = 0;
        weapon1.addlevel = 0;
        weapon1.equipheroid = 0;
        weapon1.equipitemid = 0;
        // The first four starter items have a count of 2 and the last one a count of 1.
        weapon1.itemnum = 2;
        role.AddItem(weapon1);

        ItemObject weapon2 = new ItemObject();
        weapon2.id = ServiceScene.GetRandomItemId();
        weapon2.itemid = 4002;
        weapon2.strengthlevel = 0;
        weapon2.addlevel = 0;
        weapon2.equipheroid = 0;
        weapon2.equipitemid = 0;
        weapon2.itemnum = 2;
        role.AddItem(weapon2);

        ItemObject weapon3 = new ItemObject();
        weapon3.id = ServiceScene.GetRandomItemId();
        weapon3.itemid = 4003;
        weapon3.strengthlevel = 0;
        weapon3.addlevel = 0;
        weapon3.equipheroid = 0;
        weapon3.equipitemid = 0;
        weapon3.itemnum = 2;
        role.AddItem(weapon3);

        ItemObject weapon4 = new ItemObject();
        weapon4.id = ServiceScene.GetRandomItemId();
        weapon4.itemid = 4006;
        weapon4.strengthlevel = 0;
        weapon4.addlevel = 0;
        weapon4.equipheroid = 0;
        weapon4.equipitemid = 0;
        weapon4.itemnum = 2;
        role.AddItem(weapon4);

        ItemObject weapon5 = new ItemObject();
        weapon5.id = ServiceScene.GetRandomItemId();
        weapon5.itemid = 2001;
        weapon5.strengthlevel = 0;
        weapon5.addlevel = 0;
        weapon5.equipheroid = 0;
        weapon5.equipitemid = 0;
        weapon5.itemnum = 1;
        role.AddItem(weapon5);

        DateTime dt = System.DateTime.Now;
        string mydt = dt.Year + "-" + dt.Month + "-" + dt.Day;

        // Today's date is stored as the last login, so a second launch on the same day takes
        // GetData's no-reset branch.
        role.SetLastLogin(mydt);

        // A fixed starting count of 3, unlike GetData's daily refill, which reads the count from
        // config.
        role.SetBabyNum(3);

        role.SetEquipAwardLevel(0);
        role.SetHeroAwardLevel(0);

        // One guide record per configured guide, not passed, with every step marked 0; steps with
        // indexes 1, 2 and 3 produce the state string "1,0|2,0|3,0|".
        List<UserGuidesInfo> uguides = new List<UserGuidesInfo>();
        Dictionary<int, StepDataDic> steps = ConfigManager.Instance.UserGuideClasee.GetAllSteps();

        foreach (StepDataDic item in steps.Values)
        {
            UserGuidesInfo uguide = new UserGuidesInfo();
            uguide.id = item.id;
            uguide.ispass = 0;
            string guconfigsteps = string.Empty;
            for (int i = 0; i < item.mUserSteps.Count; i++)
            {
                guconfigsteps = guconfigsteps + item.mUserSteps[i].index + ",0|";
            }

            uguide.stepstate = guconfigsteps;
            uguides.Add(uguide);
        }

        role.SetUserGuides(uguides);

        // Must follow all the role setup above, because InsertUserInfo reads every column, hero,
        // item and guide from the role.
        InsertUserInfo();

        // Marks the role ready only after the database rows exist.
        role.SetReady();

        role.SetDengjiData("1_3_1");

        // Records the first login for the weekly check that GetData runs on later launches.
        role.SetDrakeLoginTime();        
    }


    /// <summary>
    /// 添加Npc
    /// </summary>
    /// <param name="npcid"></param>
    public static NpcObject AddNPC(int npcid)
    {
        // Creates a level-1 hero with a new id from the scene service, adds it to the role and
        // inserts its row, so the role and UserNpcTable stay in step.
        RoleObject role = ServiceScene.GetMainRole();
        NpcObject npc = new NpcObject();
        npc.id = ServiceScene.GetRandomNpcId();;
        npc.isFight = 0;
        npc.isFormation = 0;
        npc.npcId = npcid;
        npc.level = 1;
        npc.isDrakeFormation = 0;
        // Only this method sets isLock; BuyAddNPC and AddBaby leave it at its default.
        npc.isLock = 1;

        // isBaby comes from the hero config entry, and a missing entry is logged with its npcid.
        HeroData heroData = ConfigManager.Instance.HeroConfigClass.GetHeroData(npcid);
        if(null == heroData)
        {
            Debug.LogError(npcid);
        }

        npc.isBaby = heroData.isbaby;
        role.AddNpcs(npc);
        InsertNpcInfo(npc);
        
        return npc;
    }

    /// <summary>
    /// 购买英雄
    /// </summary>
    /// <param name="npcid"></param>
    /// <param name="misBuy">1为不能标记为新英雄,0为标记新英雄</param>
    public static NpcObject BuyAddNPC(int npcid,int misBuy)
    {
        // Same as AddNPC except that the caller's misBuy flag is stored in isBuy and isLock is not
        // set.
        RoleObject role = ServiceScene.GetMainRole();
        NpcObject npc = new NpcObject();
        npc.id = ServiceScene.GetRandomNpcId(); ;
        npc.isFight = 0;
        npc.isFormation = 0;
        npc.npcId = npcid;
        npc.level = 1;
        npc.isDrakeFormation = 0;
        npc.isBuy = misBuy;

        HeroData heroData = ConfigManager.Instance.HeroConfigClass.GetHeroData(npcid);
        if(null == heroData)
        {
            Debug.LogError(npcid);
        }
        npc.isBaby = heroData.isbaby;
        role.AddNpcs(npc);
        InsertNpcInfo(npc);
        return npc;
    }

    /// <summary>
    /// Adds the occ to the role, then writes the full owned list back as one string column.
    /// </summary>
    public static void AddOcc(int occId)
    {
        RoleObject role = ServiceScene.GetMainRole();
        role.AddOcc(occId);
        UpdateUserOccs();
    }


    /// <summary>
    /// Add Baby Npc
    /// </summary>
    /// <param name="npcid"></param>
    /// <returns></returns>
    public static NpcObject AddBaby(int npcid)
    {
        // Creates a hero that is always flagged as a baby with no config lookup; isDrakeFormation
        // and isBuy keep their defaults.
        RoleObject role = ServiceScene.GetMainRole();
        NpcObject npc = new NpcObject();
        npc.id = ServiceScene.GetRandomNpcId(); ;
        npc.isFight = 0;
        npc.isFormation = 0;
        npc.npcId = npcid;
        npc.level = 1;
        npc.isBaby = 1;
        role.AddNpcs(npc);
        InsertNpcInfo(npc);

        return npc;
    }

    /// <summary>
    /// 添加金币
    /// </summary>
    /// <param name="money"></param>
    public static void AddCoin(int money)
    {
        // Caps a single grant at 987654321, so passing 1,000,000,000 adds 987654321; negative
        // amounts pass through unchanged. Nothing is written to the database here; UpdateUserCoin
        // saves the role's current total.
        int max = Mathf.Min(money, 987654321);
        RoleObject role = ServiceScene.GetMainRole();
        role.AddCoin(max);
    }

    /// <summary>
    /// 添加钻石
    /// </summary>
    /// <param name="money"></param>
    public static void AddGold(int money)
    {
        // Same per-call cap as AddCoin; UpdateUserGold saves the result.
        int max = Mathf.Min(money, 987654321);
        RoleObject role = ServiceScene.GetMainRole();
        role.AddGold(max);
    }

    /// <summary>
    /// 镶嵌宝石
    /// </summary>
    /// <param name="itemid"></param>
    public static ItemObject InlayGem(int itemid, int id)
    {
        // Looks up the item by itemid and the diamonds attached to the equipment id, then adds the
        // item back to the role only when that diamond list is empty; nothing is written to the
        // database.
        RoleObject role = ServiceScene.GetMainRole();
        ItemObject item = role.HasItem(itemid);
        List<ItemObject> diamond = role.GetDiamondByEquipid(id);
        if (diamond.Count == 0)
        {
            role.AddItem(item);
        }

        return null;
    }

    /// <summary>
    /// 添加道具
    /// </summary>
    /// <param name="itemid"></param>
    /// <param name="num"></param>
    /// <returns></returns>
    public static ItemObject AddItem(int itemid, int num)
    {
        RoleObject role = ServiceScene.GetMainRole();
        ItemObject item = role.HasItem(itemid);
        // The config's maxnum decides between separate rows per unit (maxnum 1) and one stacked
        // row.
        ItemsData itemdata = ConfigManager.Instance.ItemsConfigClass.GetItemData(itemid);
        if(itemdata.maxnum == 1)
        {
            // Non-stackable items: num = 3 creates three objects, each with its own id, a count of
            // 1 and its own inserted row. With num = 0 nothing is created and item keeps the
            // HasItem result.
            for (int i = 0; i < num; i++)
            {
                item = new ItemObject();
                item.id = ServiceScene.GetRandomItemId();
                item.itemid = itemid;
                item.itemnum = 1;
                item.strengthlevel = 0;
                item.addlevel = 0;
                item.equipheroid = 0;
                item.equipitemid = 0;
                role.AddItem(item);
                InsertItemInfo(item);
            }
        }
        else if (item == null)
        {
            item = new ItemObject();
            item.id = ServiceScene.GetRandomItemId(); ;
            item.itemid = itemid;
            item.itemnum = num;
            item.strengthlevel = 0;
            item.addlevel = 0;
            item.equipheroid = 0;
            item.equipitemid = 0;
            role.AddItem(item);
            InsertItemInfo(item);
        }
        else
        {
            // Already held: the role adds num to the stack, and the row is then updated with
            // item.itemnum as read after that call.
            role.AddItem(itemid, num);
            UpdateItemInfo(item.id,item.itemnum);
        }

        // For non-stackable items this returns the last created object.
        return item;
    }

    /// <summary>
    /// 插入用户表
    /// </summary>
    private static void InsertUserInfo()
    {
        RoleObject role = ServiceScene.GetMainRole();
        //插入用户信息
        string userid = role.userid;
        string username = role.GetName();
        int level = role.level;
        // The occ column is filled from GetOcc, so the current occ is stored under the variable
        // gender.
        int gender = role.GetOcc();
        string occs = role.GetOccStr();
        int coin = role.GetCoin();
        int gold = role.GetGold();
        int labpoint = role.GetLabPoint();
        int labcount = role.GetLabCount();
        int vip = role.GetVip();
        // Items, heroes, missions and signs are stored as empty strings in the user row; heroes,
        // items and guide steps get their own table rows below, and missions and signs are written
        // later by UpdateUserMission and UpdateUserSign.
        string items = string.Empty;
        string npcs = string.Empty;
        string mission = string.Empty;
        string signs = string.Empty;
        int signnum = 0;
        int combolvel = 0; ;
        string lastLogin = role.GetLastLogin();
        int babynum = role.GetBabyNum();
        int heroawardlevel = role.GetHeroAwardLevel();
        int equipawardlevel = role.GetEquipAwardLevel();
        string astrictshop = string.Empty;
        int passNum = role.GetPassNum();
        int passTime = role.GetPassTime();
        int lotteryCount = role.GetLotteryCount();
        // Values are positional and must follow the column order of UserInfoTable. Strings go
        // through SqlText, the empty fields are quoted directly, and passNum and passTime are
        // quoted even though they are integers.
        DBUserInfoManager.InsertInfo("UserInfoTable", new string[] { SqlText(userid), SqlText(username), level.ToString(), gender.ToString(), SqlText(occs), coin.ToString(), gold.ToString(), vip.ToString(), "'" + items + "'", "'" + npcs + "'", "'" + mission + "'", "'" + signs + "'", signnum.ToString(), combolvel.ToString(), SqlText(lastLogin), babynum.ToString(), heroawardlevel.ToString(), equipawardlevel.ToString(), labpoint.ToString(), labcount.ToString(), "'" + astrictshop + "'", "'" + passNum + "'", "'" + passTime + "'", lotteryCount.ToString() }, true);

        List<NpcObject> lsitnpc = role.GetNpcs();
        for (int i = 0; i < lsitnpc.Count; i++)
        {
            // One row per hero, with values in the same order InsertNpcInfo uses.
            DBUserInfoManager.InsertInfo("UserNpcTable", new string[] { lsitnpc[i].id.ToString(), lsitnpc[i].npcId.ToString(), lsitnpc[i].level.ToString(), lsitnpc[i].isFight.ToString(), lsitnpc[i].isFormation.ToString(), lsitnpc[i].isBaby.ToString(), lsitnpc[i].isDrakeFormation.ToString(), lsitnpc[i].isBuy.ToString() }, true);
        }
         

        List<ItemObject> lsitem = role.GetItems();
        for (int i = 0; i < lsitem.Count; i++)
        {
            // One row per item, with values in the same order InsertItemInfo uses.
            DBUserInfoManager.InsertInfo("UserItemTable", new string[] { lsitem[i].id.ToString(), lsitem[i].itemid.ToString(), lsitem[i].strengthlevel.ToString(), lsitem[i].addlevel.ToString(), lsitem[i].itemnum.ToString(), lsitem[i].equipheroid.ToString(), lsitem[i].equipitemid.ToString() }, true);            
        }

        List<UserGuidesInfo> stepList = role.GetUserAllGuideSteps();

        for (int i = 0; i < stepList.Count; i++)
        {
            int id = stepList[i].id;
            int ispass = stepList[i].ispass;
            string ustep = stepList[i].stepstate;
            // The step state goes through SqlText because it is free text such as "1,0|2,0|".
            DBUserInfoManager.InsertInfo("UserGuideStepTable", new string[] { id.ToString(), ispass.ToString(), SqlText(ustep) }, true);
        }
    }

    /// <summary>
    /// 转义SQL字符串值
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    private static string SqlText(string value)
    {
        // Wraps the value in single quotes and doubles any embedded quote, so it's becomes
        // 'it''s'; null is written as ''.
        return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
    }

    //# Sqlite Database Code Below

    #region 更新数据表(用户信息)
    public static void UpdateUserName()
    {
        // Each Update method below reads one current value from the role and writes it to one
        // column of the row whose userid matches, so the role has to be changed before the call.
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;        
        string username = role.name;
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "username" }, new string[] { SqlText(username) }, "userid", SqlText(userid), false);
    }

    public static void UpdateUserLevel()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        int level = role.level;
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "level" }, new string[] { level.ToString() }, "userid", SqlText(userid), false);
    }

    public static void UpdateUserPassnum()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        int passnum = role.GetPassNum();
        // passnum is written as a quoted literal instead of a bare number.
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "passnum" }, new string[] { "'"+passnum+"'" }, "userid", SqlText(userid), false);
    }

    public static void UpdateUserPasstime()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        int passtime = role.GetPassTime();
        // passtime is quoted the same way as passnum.
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "passtime" }, new string[] { "'" + passtime + "'" }, "userid", SqlText(userid), false);
    }

    public static void UpdateUserLotteryCount()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        int lotterycount = role.GetLotteryCount();
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "lotterycount" }, new string[] { lotterycount.ToString() }, "userid", SqlText(userid), false);
    }

    public static void UpdateUserCombo()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        int combo = role.GetCombo();
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "combo" }, new string[] { combo.ToString() }, "userid", SqlText(userid), false);
    }

    public static void UpdateUserOcc()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        // The value comes from GetOcc and goes to the occ column.
        int gender = role.GetOcc();
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "occ" }, new string[] { gender.ToString() }, "userid", SqlText(userid), false);
    }

    public static void UpdateUserOccs()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        // Saves the whole owned-occ list as one string, which GetData splits on commas.
        string occs = role.GetOccStr();
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "occs" }, new string[] { SqlText(occs) }, "userid", SqlText(userid), false);
    }


    public static void UpdateUserCoin()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        // Saves the role's current coin total, for example after AddCoin.
        int coin = role.GetCoin();
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "coin" }, new string[] { coin.ToString() }, "userid", SqlText(userid), false);
    }

    public static void UpdateUserGold()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        int gold = role.GetGold();
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "gold" }, new string[] { gold.ToString() }, "userid", SqlText(userid), false);
    }

    public static void UpdateUserLabPoint()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        int labpoint = role.GetLabPoint();
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "labpoint" }, new string[] { labpoint.ToString() }, "userid", SqlText(userid), false);
    }

    public static void UpdateUserLabCount()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        int labcount = role.GetLabCount();
        // GetData sets this column to 0 on the first load of each day.
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "labcount" }, new string[] { labcount.ToString() }, "userid", SqlText(userid), false);
    }


    public static void UpdateUserVip()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        int vip = role.GetVip();
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "vip" }, new string[] { vip.ToString() }, "userid", SqlText(userid), true);
    }

    public static void UpdateUserMission()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        string mission = role.GetMissionStr();
        // The string from GetMissionStr is what GetData later splits on ';', '|' and ','.
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "mission" }, new string[] { SqlText(mission) }, "userid", SqlText(userid), true);
    }

    public static void UpdateUserLastLogin()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        // The stored date string is compared with today in GetData to decide the daily reset.
        string lastLogin = role.GetLastLogin();
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "lastlogin" }, new string[] { SqlText(lastLogin) }, "userid", SqlText(userid), false);
    }

    public static void UpdateUserBabyNum()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        // Written by GetData on a new day, after the config value has been set on the role.
        int babyNum = role.GetBabyNum();
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "babynum" }, new string[] { babyNum.ToString() }, "userid", SqlText(userid), false);
    }

    public static void UpdateUserHeroAwardLevel()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        int heroAwardLevel = role.GetHeroAwardLevel();
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "heroawardlevel" }, new string[] { heroAwardLevel.ToString() }, "userid", SqlText(userid), false);
    }

    public static void UpdateUserEquipAwardLevel()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        int equipAwardLevel = role.GetEquipAwardLevel();
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "equipawardlevel" }, new string[] { equipAwardLevel.ToString() }, "userid", SqlText(userid), false);
    }

    public static void UpdateAstrictshop()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        string astrictshops = role.GetAstrictshop();
        // The list is stored as one string that GetData splits on commas.
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "astrictshop" }, new string[] { SqlText(astrictshops) }, "userid", SqlText(userid), false);
    }

    public static void UpdateUserSign()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        string signstr = role.GetSignStr();
        string firstSign = role.GetFirstSign();
        string lastSign = role.GetLastSign();
        int continuesign = role.GetContinueSign();
        // Four columns are updated in one call so the sign list, first and last sign, and streak
        // count stay consistent; continuesign is written as a quoted literal.
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "sign", "firstsign", "lastsign", "continuesign" }, new string[] { SqlText(signstr), SqlText(firstSign), SqlText(lastSign), "'" + continuesign + "'" }, "userid", SqlText(userid), false);
    }

    #endregion

    #region 更新数据表（英雄）
    public static void UpdateNpcInfo(NpcObject npc)
    {
        // Before saving, a hero whose level exceeds the role's recorded maximum raises that
        // maximum and reports the new level through CSharpRoot.
        int heroMaxLevel = ServiceManager.ServiceScene.GetMainRole().GetHeroMaxLevel();
        if (npc.level > heroMaxLevel)
        {
            ServiceManager.ServiceScene.GetMainRole().SetHeroMaxLevel(npc.level);
            CSharpRoot.Instance.SetUserLevel(npc.level);
        }

        // The hero's level is saved in the strengthlevel column, and the row is matched on its
        // unique id, not on npcId. isBaby is not part of this update.
        DBUserInfoManager.UpdateInfo("UserNpcTable", new string[] { "npcid", "strengthlevel", "isfight", "isformation", "isDrakeformation", "isBuy" }, new string[] { npc.npcId.ToString(), npc.level.ToString(), npc.isFight.ToString(), npc.isFormation.ToString(), npc.isDrakeFormation.ToString(), npc.isBuy.ToString() }, "id", npc.id.ToString(), false);
    }

    public static void DeleteNpcInfo(int id)
    {
        // Removes only the database row; the role's hero list is left as it is.
        DBUserInfoManager.DeleteInfo("UserNpcTable", new string[] { "id" }, new string[] { id.ToString() }, false);
    }

    public static void InsertNpcInfo(NpcObject npc)
    {
        // Values are positional: id, npcId, level, isFight, isFormation, isBaby, isDrakeFormation,
        // isBuy.
        DBUserInfoManager.InsertInfo("UserNpcTable", new string[] { npc.id.ToString(), npc.npcId.ToString(), npc.level.ToString(), npc.isFight.ToString(), npc.isFormation.ToString(), npc.isBaby.ToString(), npc.isDrakeFormation.ToString(), npc.isBuy.ToString() }, false);
    }

    #endregion

    #region 更新数据表（道具）
    public static void InsertItemInfo(ItemObject item)
    {
        // Values are positional: id, itemid, strengthlevel, addlevel, itemnum, equipheroid,
        // equipitemid.
        DBUserInfoManager.InsertInfo("UserItemTable", new string[] { item.id.ToString(), item.itemid.ToString(), item.strengthlevel.ToString(), item.addlevel.ToString(), item.itemnum.ToString(), item.equipheroid.ToString(), item.equipitemid.ToString() }, false);
    }

    public static void InsertUserBabyHangupInfo(BabyHangupObj ob)
    {        
        // Values are positional, with cfgid first; the update below matches rows on cfgid.
        DBUserInfoManager.InsertInfo("UserBabyHangupTable", new string[] { ob.cfgid.ToString(), ob.haveType.ToString(), ob.currentType.ToString(), ob.babyid.ToString(), ob.startTime.ToString(), ob.endTime.ToString() }, false);
    }

    public static void UpdateUserBabyHangupInfo(BabyHangupObj ob)
    {
        // Every field except cfgid is rewritten on the row matched by cfgid.
        DBUserInfoManager.UpdateInfo("UserBabyHangupTable", new string[] { "havetype", "currenttype", "babyid", "starttime", "endtime" }, new string[] { ob.haveType.ToString(), ob.currentType.ToString(), ob.babyid.ToString(), ob.startTime.ToString(), ob.endTime.ToString() }, "cfgid", ob.cfgid.ToString(), false);
    }

    public static void UpdateItemInfo(ItemObject item)
    {
        // Rewrites every item column except id on the row with that id.
        DBUserInfoManager.UpdateInfo("UserItemTable", new string[] { "itemid", "strengthlevel", "addlevel", "itemnum", "equipheroid", "equipitemid" }, new string[] { item.itemid.ToString(), item.strengthlevel.ToString(), item.addlevel.ToString(),item.itemnum.ToString(), item.equipheroid.ToString(), item.equipitemid.ToString() }, "id", item.id.ToString(), false);
    }

    public static void UpdateItemInfo(int id,int num)
    {
        // Writes only the count; AddItem uses this overload for stackable items.
        DBUserInfoManager.UpdateInfo("UserItemTable", new string[] { "itemnum" }, new string[] { num.ToString() }, "id", id.ToString(), false);
    }

    public static void DeleteItemInfo(int id)
    {
        // Removes only the database row; the role's item list is not touched.
        DBUserInfoManager.DeleteInfo("UserItemTable", new string[] { "id" }, new string[] { id.ToString() }, false);
    }
    #endregion

    #region 更新用户任务信息


    public static void UpdateUserTaskInfo(int id,int type ,int tag,string progress)
    {
        // progress is free text, so it goes through SqlText; the other values are numbers.
        DBUserInfoManager.UpdateInfo("UserTaskTable", new string[] { "type", "tag", "progress" }, new string[] { type.ToString(), tag.ToString(), SqlText(progress) }, "id", id.ToString(), false);
    }

    public static void InsertUserTaskInfo(int id, int type, int tag, string progress)
    {
        // Values are positional: id, type, tag, progress.
        DBUserInfoManager.InsertInfo("UserTaskTable", new string[] { id.ToString(), type.ToString(), tag.ToString(), SqlText(progress) }, false);
    }
    #endregion

    #region 用户新手引导信息
    public static void UpdateGuideStepInfo(int id,int ispass,string steps)
    {
        // Each call logs the update at error level before writing it.
        Debug.LogError("update :" + id + " ispass :" + ispass + " step :" + steps);
        // The state string goes into the step column of the row matched by guide id.
        DBUserInfoManager.UpdateInfo("UserGuideStepTable", new string[] { "ispass", "step" }, new string[] { ispass.ToString(), SqlText(steps) }, "id", id.ToString(), false);
    }
    #endregion

    #region 检测任务行为
    public static void CheckUserTask(int type)
    {
        // Runs only the checker for the given type; any other value does nothing.
        if(type == ETaskType.HERO_LEVEL)
        {
            CheckHeroLevelTask();
        }else if(type == ETaskType.EQUIP_LEVEL)
        {
            CheckEquipLevelTask();
        }else if(type == ETaskType.COMBAT_POWER)
        {
            CheckPowerTask();
        }else if(type == ETaskType.EQUIP_QUILITY)
        {
            CheckEquipDiamondQuilityTask();
        }else if(type == ETaskType.HERO_QUILITY)
        {
            CheckHeroQuilityTask();
        }else if(type == ETaskType.EQUIPMENT_QUILITY)
        {
            CheckEquipQuilityTask();
        }
    }

    //英雄等级任务
    static void CheckHeroLevelTask()
    {
        // Hero level tasks are config type 2, and each condition is a single number. A task is
        // marked done as soon as one non-baby hero meets it: with condition "10" and heroes at
        // levels 4 and 12, the hero at 12 completes it.
        List<NpcObject> list = ServiceManager.ServiceScene.GetMainRole().GetNpcs();
        List<TaskData> taskDatas = ConfigManager.Instance.TaskConfigClass.GetTaskByType(2);
        for (int i = 0; i < taskDatas.Count; i++)
        {            
            TaskData raskdata = taskDatas[i];
            int taskid = raskdata.id;
            int taskvalue = int.Parse(raskdata.condition);
            for (int j = 0; j < list.Count; j++)
            {
                if (list[j].isBaby == 1)
                    continue;

                if (list[j].level >= taskvalue)
                {
                    ServiceManager.ServiceScene.GetMainRole().UpdateUserTaskInfo(taskid, ETaskType.HERO_LEVEL, 1, "100");
                    break;
                }
            }
        }
    }

    //装备等级任务
    static void CheckEquipLevelTask()
    {
        // Uses items of role type 2 and tasks of config type 3.
        List<ItemObject> list = ServiceManager.ServiceScene.GetMainRole().GetItemsByType(2);
        List<TaskData> taskDatas = ConfigManager.Instance.TaskConfigClass.GetTaskByType(3);
        for (int i = 0; i < taskDatas.Count; i++)
        {
            TaskData raskdata = taskDatas[i];
            int taskid = raskdata.id;
            int taskvalue = int.Parse(raskdata.condition);
            for (int j = 0; j < list.Count; j++)
            {
                // addlevel + 1 is compared, so an item with addlevel 4 meets a condition of "5".
                if(list[j].addlevel+1 >= taskvalue)
                {
                    ServiceManager.ServiceScene.GetMainRole().UpdateUserTaskInfo(taskid, ETaskType.EQUIP_LEVEL, 1, "100");
                    break;
                }
            }
        }
    }

    //战斗力任务
    static void CheckPowerTask()
    {
        // Total power is compared with each config type 4 task, so one call can mark several
        // thresholds done; a power of 5000 completes both "3000" and "5000".
        int totalPower = ServiceManager.ServiceScene.GetMainRole().GetUserPower();
        List<TaskData> taskDatas = ConfigManager.Instance.TaskConfigClass.GetTaskByType(4);
        for (int i = 0; i < taskDatas.Count; i++)
        {
            TaskData raskdata = taskDatas[i];
            int taskid = raskdata.id;
            int taskvalue = int.Parse(raskdata.condition);
            if (totalPower >= taskvalue)
            {
                ServiceManager.ServiceScene.GetMainRole().UpdateUserTaskInfo(taskid, ETaskType.COMBAT_POWER, 1, "100");
            }
        }
    }

    //钻石品质任务
    static void CheckEquipDiamondQuilityTask()
    {
        List<ItemObject> list = ServiceManager.ServiceScene.GetMainRole().GetItemsByType(5);
        List<TaskData> taskDatas = ConfigManager.Instance.TaskConfigClass.GetTaskByType(5);
        for (int i = 0; i < taskDatas.Count; i++)
        {
            TaskData raskdata = taskDatas[i];
            int taskid = raskdata.id;
            string taskconditionvalue = raskdata.condition;
            // Conditions read "count,quality": "3,4" needs three items of type 5 whose configured
            // quality is 4. Items with no config entry are skipped.
            string[] values = taskconditionvalue.Split(',');
            int colorId = int.Parse(values[1]);
            int num = int.Parse(values[0]);
            int tasknum = 0;
            for (int j = 0; j < list.Count; j++)
            {
                int itemid = list[j].itemid;
                ItemsData data = ConfigManager.Instance.ItemsConfigClass.GetItemData(itemid);
                if (null != data && data.quality == colorId)
                {
                    tasknum ++;
                    if (tasknum >= num)
                    {
                        ServiceManager.ServiceScene.GetMainRole().UpdateUserTaskInfo(taskid, ETaskType.EQUIP_QUILITY, 1, "100");
                        break;
                    }
                }
            }
        }
    }

    //英雄品质任务
    static void CheckHeroQuilityTask()
    {
        // Works like the diamond check, over non-baby heroes and hero config quality, with config
        // type 6 tasks.
        List<NpcObject> list = ServiceManager.ServiceScene.GetMainRole().GetNpcs();
        List<TaskData> taskDatas = ConfigManager.Instance.TaskConfigClass.GetTaskByType(6);
        for (int i = 0; i < taskDatas.Count; i++)
        {
            TaskData raskdata = taskDatas[i];
            int taskid = raskdata.id;
            string taskconditionvalue = raskdata.condition;
            string[] values = taskconditionvalue.Split(',');
            int colorId = int.Parse(values[1]);
            int num = int.Parse(values[0]);
            int tasknum = 0;
            for (int j = 0; j < list.Count; j++)
            {
                if (list[j].isBaby == 0)
                {
                    int heroid = list[j].npcId;
                    HeroData data = ConfigManager.Instance.HeroConfigClass.GetHeroData(heroid);
                    if (data.quality == colorId)
                    {
                        tasknum++;
                        if (tasknum >= num)
                        {
                            ServiceManager.ServiceScene.GetMainRole().UpdateUserTaskInfo(taskid, ETaskType.HERO_QUILITY, 1, "100");
                            break;
                        }
                    }
                }                
            }
        }
    }

    //装备品质任务
    static void CheckEquipQuilityTask()
    {
        // Works like the diamond check, over items of role type 2 and config type 7 tasks, without
        // the null check on item data.
        List<ItemObject> list = ServiceManager.ServiceScene.GetMainRole().GetItemsByType(2);
        List<TaskData> taskDatas = ConfigManager.Instance.TaskConfigClass.GetTaskByType(7);
        for (int i = 0; i < taskDatas.Count; i++)
        {
            TaskData raskdata = taskDatas[i];
            int taskid = raskdata.id;
            string taskconditionvalue = raskdata.condition;
            string[] values = taskconditionvalue.Split(',');
            int colorId = int.Parse(values[1]);
            int num = int.Parse(values[0]);
            int tasknum = 0;
            for (int j = 0; j < list.Count; j++)
            {
                int itemid = list[j].itemid;
                ItemsData data = ConfigManager.Instance.ItemsConfigClass.GetItemData(itemid);
                if (data.quality == colorId)
                {
                    tasknum ++;
                    if (tasknum >= num)
                    {
                        ServiceManager.ServiceScene.GetMainRole().UpdateUserTaskInfo(taskid, ETaskType.EQUIPMENT_QUILITY, 1, "100");
                        break;
                    }
                }
            }
        }
    }

    //关卡任务
    public static void CheckMissionTask(int cType , int chapter , int section)
    {
        List<TaskData> taskDatas = null;
        int dbtype = 0;
        // cType 0 uses the normal-level tasks (config type 0) and any other value uses the
        // strength-level tasks (config type 1); dbtype records the matching ETaskType.
        if (cType == 0)
        {
            dbtype = ETaskType.LEVEL_NORMAL;
            taskDatas = ConfigManager.Instance.TaskConfigClass.GetTaskByType(0);
        }else
        {
            dbtype = ETaskType.LEVEL_STRENGTH;
            taskDatas = ConfigManager.Instance.TaskConfigClass.GetTaskByType(1);
        }

        for (int i = 0; i < taskDatas.Count; i++)
        {
            TaskData raskdata = taskDatas[i];
            int taskid = raskdata.id;
            string taskconditionvalue = raskdata.condition;
            string[] values = taskconditionvalue.Split(',');
            int type = int.Parse(values[0]);
            int chapterid = int.Parse(values[1]);
            int sectionid = int.Parse(values[2]);
            // The condition "type,chapter,section" must match all three arguments exactly, so
            // "0,2,5" completes only on CheckMissionTask(0, 2, 5).
            if(type == cType && chapterid == chapter && sectionid == section)
            {
                ServiceManager.ServiceScene.GetMainRole().UpdateUserTaskInfo(taskid, dbtype, 1, "100");
            }
        }
    }
    #endregion
}
