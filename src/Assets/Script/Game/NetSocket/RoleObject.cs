/*
 * Holds the main player's account state on the client: currencies, sign-in and limited-purchase
 * records, owned NPCs and items, mission stars, tasks, guide steps, and several values kept only
 * in PlayerPrefs. Many methods change an in-memory field and then call a matching ServiceManager
 * update to store it, while plain Set methods such as SetGold, SetNpcs or SetHeroAwardLevel only
 * load values without saving. Equipment, gems and formations are not kept as separate collections;
 * they are links stored on the items and NPCs themselves (equipheroid, equipitemid, isFormation,
 * isDrakeFormation), and the query methods filter on these using ConfigManager data. Changes that
 * affect combat strength dispatch Event_PowerChange, and UI refreshes go through Event_UIReFresh
 * with a numeric code. The constructor does not create the guide list or the baby hang-up list, so
 * SetUserGuides and SetBabyHangups or AddBabyHangUp must run before the methods that loop over
 * them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 主玩家对象
/// </summary>
public class RoleObject : IBaseObject
{
    /// <summary>
    /// Public, and also set through SetName, which additionally saves; writing the field directly
    /// skips the ServiceManager update.
    /// </summary>
    public string name = string.Empty;
    public string userid ;
    public int id;
    public int level;
    private string firstsign = string.Empty;
    /// <summary>
    /// MarkSign overwrites this with the current date each time a sign-in is recorded.
    /// </summary>
    private string lastsign = string.Empty;

    private int occ;
    private int gold;   //钻石
    private int coin;   //金币
    /// <summary>
    /// Lab points grow through AddLabPoint; labcount counts lab runs used since the last
    /// FreshLabCount and is compared against GetLabtMaxCount.
    /// </summary>
    private int labpoint;
    private int labcount;
    private int vip;
    /// <summary>
    /// Sign-in keys; MarkSign adds each key only once, and GetSignStr joins them into one string.
    /// </summary>
    private List<string> mSigns ;
    private int continuesign;
    /// <summary>
    /// Highest combo reached; SetCombo only ever raises it.
    /// </summary>
    private int combo;
    private int babyNum;
    private int heroawardlevel;
    private int equipawardlevel;
    /// <summary>
    /// Best lab round reached and the time recorded with it; SetLabRank updates the two together.
    /// </summary>
    private int passnum;
    private int passtime;
    private int lotterycount;

    /// <summary>
    /// Starts at 1 until SetHeroMaxLevel is called; in this class it is only read through
    /// GetHeroMaxLevel.
    /// </summary>
    private int mHeroMaxLevel = 1;

    private string astrictshop = string.Empty;
    /// <summary>
    /// Limited-purchase log with one entry per purchase of a gift id and duplicates kept, so
    /// CheckGiftShopOverCount can count how many times an id was bought.
    /// </summary>
    private List<string> mAstrictshops ;

    List<int> mOccs;
    /// <summary>
    /// All owned NPCs, heroes and babies alike; isBaby separates them, and isFormation holds the
    /// slot (1 to 3 for heroes, 4 for the baby) read by the formation queries.
    /// </summary>
    List<NpcObject> mNpcs;
    /// <summary>
    /// Owned item entries; equipment links to a hero instance through equipheroid and gems link to
    /// an equipment instance through equipitemid, with 0 meaning unlinked.
    /// </summary>
    List<ItemObject>  mItems;
    List<UserMission> mMissions;
    /// <summary>
    /// Left null by the constructor; SetUserTasks, SetUserGuides and SetBabyHangups or
    /// AddBabyHangUp create them.
    /// </summary>
    List<UserTaskInfo> mTasks;
    List<UserGuidesInfo> mGuids;
    List<BabyHangupObj> mBabyHangUps;
    /// <summary>
    /// Raised once by SetReady; nothing in this class lowers it again.
    /// </summary>
    bool mReady = false;
    private string lastlogin = string.Empty;

    public RoleObject()
    {
        // Creates the lists that many queries loop over, so those queries work on a fresh object;
        // tasks, guides and baby hang-ups are left for their setters.
        mOccs = new List<int>();
        mNpcs = new List<NpcObject>();
        mItems = new List<ItemObject>();
        mMissions = new List<UserMission>();
        mSigns = new List<string>();
        mAstrictshops = new List<string>();
    }

    /// <summary>
    /// 角色参数初始化
    /// </summary>
    /// <param name="_attack"></param>
    /// <param name="_attF"></param>
    /// <param name="_def"></param>
    /// <param name="_maxHp"></param>
    /// <param name="_crit"></param>
    public override void Init(int _attack ,float _attF,int _def,int _maxHp,int _crit)
    {
        // Base stats go to IBaseObject; only the currency, lab point, VIP and pass values are
        // reset here, and the collections are left as they are.
        base.Init ( _attack , _attF , _def , _maxHp , _crit );
        gold = 0;
        coin = 0;
        labpoint = 0;
        vip = 0;
        passnum = 0;
        passtime = 0;
    }


    /// <summary>
    /// 获取主角头像路径
    /// </summary>
    /// <returns></returns>
    public string GetIconPath()
    {
        // Uses the NPC in formation slot 1 from GetMainHeroNpc and returns its hero config icon,
        // so the icon follows whichever hero sits in slot 1.
        NpcObject obj = this.GetMainHeroNpc();
        HeroData cfg = ConfigManager.Instance.HeroConfigClass.GetHeroData(obj.npcId);
        return cfg.icon;
    }


    /// <summary>
    /// 设置试练场排名
    /// </summary>
    /// <param name="round"></param>
    /// <param name="time"></param>
    public void SetLabRank(int round,int time)
    {
        // Records only a round at least equal to the best one, and an equal round overwrites the
        // time. With passnum 5: round 4 is ignored, round 5 with time 80 stores time 80, and round
        // 6 stores 6 and its time. Both values are then saved through SetPassNum and SetPassTime.
        if (this.passnum <= round)
        {
            this.passnum = round;
            this.passtime = time;
            this.SetPassNum(this.passnum);
            this.SetPassTime(this.passtime);
        }
    }

    public void SetPassNum(int num)
    {
        this.passnum = num;
        // Saves immediately; SetLabRank calls this and SetPassTime back to back, so each change
        // sends its own update.
        ServiceManager.UpdateUserPassnum();
    }
    
    public void SetPassTime(int time)
    {
        this.passtime = time;
        ServiceManager.UpdateUserPasstime();
    }

    public int GetPassNum()
    {
        return this.passnum;
    }

    public int GetPassTime()
    {
        return this.passtime;
    }

    public int GetLotteryCount()
    {
        return this.lotterycount;
    }

    public void SetLotteryCount(int count)
    {
        // Loads the count without saving, unlike AddLotteryCount, which saves the new total.
        this.lotterycount = count;
    }

    public void AddLotteryCount(int num)
    {
        this.lotterycount += num;
        ServiceManager.UpdateUserLotteryCount();
    }

    public void SetName(string _name)
    {
        this.name = _name;
        ServiceManager.UpdateUserName();
    }

     public string  GetName()
    {
        return this.name;
    }
    
    public void SetReady()
    {
        this.mReady = true;
    }
    
    public bool GetReady()
    {
        return this.mReady;
    }

    public int GetHeroMaxLevel()
    {
        return this.mHeroMaxLevel;
    }

    public void SetHeroMaxLevel(int level)
    {
        this.mHeroMaxLevel = level;
    }
    /// <summary>
    /// 获取签到数据
    /// </summary>
    /// <returns></returns>
    public string GetSignStr()
    {
        // Joins every key with a trailing comma, so ["a","b"] gives "a,b," and an empty list gives
        // an empty string.
        string signstr = string.Empty;
        for(int i=0;i< this.mSigns.Count;i++)
        {
            signstr = signstr + mSigns[i]+",";
        }
        return signstr;
    }

    /// <summary>
    /// 获取签到数据
    /// </summary>
    /// <returns></returns>
    public List<string> GetSign()
    {
        // Returns the live list rather than a copy, so changes made by the caller alter the stored
        // sign-ins.
        return this.mSigns;
    }
    
    public void SetSignData(List<string> list)
    {
        // Replaces the list outright; MarkSign recreates it if null was passed.
        this.mSigns = list;
    }

    /// <summary>
    /// 记录签到
    /// </summary>
    /// <param name="_sign"></param>
    public void MarkSign(string _sign)
    {
        if(this.mSigns==null)
        {
            this.mSigns = new List<string>();
        }
        // Builds the current date as Year-Month-Day without zero padding, so month and day can be
        // one or two digits. It is stored as the last sign even when the key is already present.
        DateTime time = System.DateTime.Now;
        string TODAY = time.Year + "-" + time.Month + "-"+time.Day;
        this.SetLastSign(TODAY);

        // Keys stay unique, but signing the same key twice still saves and still updates the
        // last-sign date.
        if (!this.mSigns.Contains(_sign))
        { 
            this.mSigns.Add(_sign);
        }

        UnityEngine.Debug.LogError("MarkSign:" + _sign);
        ServiceManager.UpdateUserSign();
    }

    public int GetCombo()
    {
        return combo;
    }

    public void SetCombo(int _combo)
    {
        // Lower or equal values are ignored: combo 7 stays 7 for input 5 and becomes 9 for input
        // 9.
        if (_combo > combo)
            combo = _combo;
    }

    /// <summary>
    /// 上次登陆的时间
    /// </summary>
    /// <returns></returns>
    public string GetLastLogin()
    {
        return this.lastlogin;
    }

    /// <summary>
    /// 设置登陆时间
    /// </summary>
    /// <param name="login"></param>
    public void SetLastLogin(string login)
    {
        this.lastlogin = login;
    }
    public int GetBabyNum()
    {
        return babyNum;
    }

    public void SetBabyNum(int _num)
    {
        babyNum = _num;
    }

    public void DelBabyNum()
    {
        // Clamps at zero, so a call with no babies left keeps 0 and still saves.
        this.babyNum--;
        if (this.babyNum < 0)
            this.babyNum = 0;
        ServiceManager.UpdateUserBabyNum();
    }

    public int GetHeroAwardLevel()
    {
        return heroawardlevel;
    }

    public void SetHeroAwardLevel(int level)
    {
        // Loads the value without saving; UpdateHeroAwardLevel is the variant that also saves.
        // SetEquipAwardLevel and UpdateEquipAwardLevel below follow the same split.
        this.heroawardlevel = level;
    }
    
    public void UpdateHeroAwardLevel(int level)
    {
        this.heroawardlevel = level;
        ServiceManager.UpdateUserHeroAwardLevel();
    }

    public int GetEquipAwardLevel()
    {
        return equipawardlevel;
    }

    public void SetEquipAwardLevel(int level)
    {
        this.equipawardlevel = level;
    }

    public void UpdateEquipAwardLevel(int level)
    {
        this.equipawardlevel = level;
        ServiceManager.UpdateUserEquipAwardLevel();
    }

    public List<string> GetAstrictshops()
    {
        // Returns the live purchase log, not a copy.
        return mAstrictshops;
    }
    
    public void SetAstrictshopsData(List<string> list)
    {
        this.mAstrictshops = list;
    }

    public string GetAstrictshop()
    {
        // Joins the purchase log with a trailing comma, in the same form as GetSignStr.
        string astrictshop = string.Empty;
        for(int i=0; i < mAstrictshops.Count; i++)
            astrictshop = astrictshop + mAstrictshops[i] + ",";
        return astrictshop;
    }

    /// <summary>
    /// 是否能购买钻石：由于9003名字错误：本身是钻石，但在购买条件里表现为金币，实际购买的是钻石
    /// </summary>
    /// <returns></returns>
    public bool CheckDiamon()
    {
        // True while gift "1010" appears fewer than three times in the purchase log.
        return CheckGiftShopOverCount("1010", 3);
    }
    
    /// <summary>
    /// 购买钻石 9004--金币
    /// </summary>
    /// <returns></returns>
    public bool CostDiamond(int cost)
    {
        // Checks the gold field and spends through AddGold(-cost), so the deduction is saved and
        // reported as diamond use. When the balance is too small nothing changes and false is
        // returned.
        int needNum = cost;
        int diamond = this.GetGold();
        if (needNum <= diamond)
        {
            this.AddGold(-needNum);
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// 购买金币  9003--钻石
    /// </summary>
    /// <param name="cost"></param>
    /// <returns></returns>
    public bool CostGold(int cost)
    {
        int needNum = cost;
        // Same check and spend as CostDiamond, but against coin through AddCoin.
        int gold = this.GetCoin();
        if (needNum <= gold)
        {
            this.AddCoin(-needNum);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 购买激动人心的超值礼包
    /// </summary>
    /// <returns></returns>
    public bool CheckSuitLimt()
    {
        // Allows gift "1025" to be bought once.
        return CheckGiftShopOverCount("1025", 1);
    }
    
    /// <summary>
    /// 宝宝转身礼包
    /// </summary>
    /// <returns></returns>
    public bool CheckBabyGift()
    {
        // Allows gift "1031" to be bought once.
        return CheckGiftShopOverCount("1031", 1);
    }

    public bool CheckGiftShopOverCount(string giftid, int num)
    {
        Debug.Log("get id :" + giftid + " num :" + num);
        // Counts entries equal to giftid and returns false as soon as the count reaches num,
        // otherwise true. With num 3 and the id logged twice, checkId goes 3 to 2 to 1, the loop
        // ends and true is returned; a third entry brings it to 0 and returns false. With num 0 or
        // less, any single match returns false.
        int checkId = num;
        for (int i = 0; i < mAstrictshops.Count; i++)
        {
            Debug.Log("get id :" + giftid + " shop id :" + mAstrictshops[i]);
            if (giftid == mAstrictshops[i])
            {
                checkId--;
                if (checkId <= 0)
                {
                    return false;
                }
            }
        }
        return true;
    }

    public void SetAstrictshop(string _astrictshop)
    {
        // Appends even when the id is already present, because the number of entries is what the
        // limit checks count, then saves the whole log.
        if (this.mAstrictshops == null)
        {
            this.mAstrictshops = new List<string>();
        }
        this.mAstrictshops.Add(_astrictshop);
        //限购
        ServiceManager.UpdateAstrictshop();
    }

    public string GetFirstSign()
    {
        return firstsign;
    }

    public void SetFirstSign(string _firstsign)
    {
        firstsign = _firstsign;
    }

    public void SetContinueSign(int _sign)
    {
        this.continuesign = _sign;
    }

    public int GetContinueSign()
    {
        return continuesign;
    }

    public string GetLastSign()
    {
        return lastsign;
    }

    public void SetLastSign(string _lastsign)
    {
        this.lastsign = _lastsign;
    }

    public NpcObject GetNpc(int npcid)
    {
        // Matches on npcId, the config id, and returns the first hit; GetNpcByNpcId and
        // GetHeroByNpcId search the same way. npcId changes on star-up, so the stable key for an
        // NPC is its instance id, which GetNpcById and DelNpc use.
        for(int i = 0, max = mNpcs.Count;i<max;i++)
        {
            if (mNpcs[i].npcId == npcid)
                return mNpcs[i];
        }
        return null;
    }
    
    /// <summary>
    /// 根据mess的类型 获取对应的信息
    /// </summary>
    /// <param name="reward"></param>
    public void GetGift(CarbonReward reward)
    {
        // Type 1 gives gold and type 2 gives coin, each also reported to CSharpRoot; type 3 adds
        // item id with count num and type 4 adds an NPC. Other types do nothing. The changes go
        // through ServiceManager rather than writing these fields directly.
        if (reward.type == 2)
        {
            ServiceManager.AddCoin(reward.num);
            CSharpRoot.Instance.BonusCoin(reward.num);
        }
        else if (reward.type == 1)
        {
            ServiceManager.AddGold(reward.num);
            CSharpRoot.Instance.BonusDiamond(reward.num);
        }
        else if (reward.type == 3)
        {
            ServiceManager.AddItem(reward.id, reward.num);
        }
        else if (reward.type == 4)
        {
            ServiceManager.AddNPC(reward.id);
        }
    }

    public NpcObject GetNpcById(int id)
    {
        for(int i =0,max = mNpcs.Count;i<max;i++)
        {
            if (mNpcs[i].id == id)
                return mNpcs[i];
        }
        return null;
    }

    public List<NpcObject> GetNpcs()
    {
        // Returns the live NPC list, not a copy.
        return this.mNpcs;
    }

    public void AddBabyHangUp(BabyHangupObj _data)
    {
        // Creates the list on first use, so this can run before SetBabyHangups; entries with the
        // same cfgid are not merged.
        if(this.mBabyHangUps == null)
        {
            mBabyHangUps = new List<BabyHangupObj>();
        }
        mBabyHangUps.Add(_data);
    }

    public BabyHangupObj GetBabyHangup(int _cfgid)
    {
        // Needs the hang-up list to exist through SetBabyHangups or AddBabyHangUp; returns the
        // first entry with the config id, or null.
        for(int i=0; i < mBabyHangUps.Count; i++)
        {
            if(mBabyHangUps[i].cfgid==_cfgid)
            {
                return mBabyHangUps[i];
            }
        } 
        return null;
    }

    public void SetBabyHangups(List<BabyHangupObj> scenes)
    {
        this.mBabyHangUps = scenes;
    }

    public List<BabyHangupObj> GetBabyHangups()
    {
        return this.mBabyHangUps;
    }
    

    //获取人物攻击力
    public int GetHeroAttack(NpcObject obj)
    {
        // Attack is the config base plus per-level growth plus the attack of the equipped weapon
        // and equipment. For base 100, attack_inc 10, level 5, a weapon with 30 and no equipment:
        // 100 + 4×10 + 30 = 170. A level 1 hero gets no growth.
        HeroData cfg = ConfigManager.Instance.HeroConfigClass.GetHeroData(obj.npcId);
        ItemObject weapon = GetWeaponByEquitHeroId(obj.id);
        ItemObject equit = GetEquipmentByEquitHeroId(obj.id);
        int equitattack = 0;
        if (weapon != null)
        {
            equitattack += weapon.GetEquitAttack();
        }
        if (equit != null)
        {
            equitattack += equit.GetEquitAttack();
        }

        int attack = cfg.attack + (obj.level - 1) * cfg.attack_inc + equitattack;

        return attack;
    }

    //获取人物血量
    public int GetHeroHp(NpcObject obj)
    {
        // Same formula as GetHeroAttack, using hp and hp_inc: base 500, hp_inc 50, level 3 and
        // equipment hp 40 give 500 + 2×50 + 40 = 640.
        HeroData cfg = ConfigManager.Instance.HeroConfigClass.GetHeroData(obj.npcId);
        ItemObject equit = GetEquipmentByEquitHeroId(obj.id);

        ItemObject weapon = GetWeaponByEquitHeroId(obj.id);
        int equithp = 0;

        if (weapon != null)
        {
            equithp += weapon.GetEquitHp();
        }
        if (equit != null)
        {
            equithp += equit.GetEquitHp();
        }
        int hp = cfg.hp + (obj.level - 1) * cfg.hp_inc + equithp;

        return hp;
    }

    /// <summary>
    /// 获取玩家所有非宝宝的英雄
    /// </summary>
    /// <returns></returns>
    public List<NpcObject> GetHeros()
    {
        // Keeps every NPC whose isBaby is not 1, so any value other than 1 counts as a hero here,
        // while GetUnFormationNpc requires exactly 0.
        List<NpcObject> list = new List<NpcObject>();
        for (int i = 0; i < mNpcs.Count; i++)
        {
            if (mNpcs[i].isBaby != 1)
                list.Add(mNpcs[i]);
        }
        return list;
    }
    
    /// <summary>
    /// 根据npcId获取英雄
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public NpcObject GetHeroByNpcId(int id)
    {
        for (int i = 0; i < mNpcs.Count; i++)
        {
            if (mNpcs[i].npcId == id)
                return mNpcs[i];
        }
        return null;
    }
    
    /// <summary>
    /// 获取不在主控的npc
    /// </summary>
    /// <returns></returns>
    public List<NpcObject> GetUnFormationNpc()
    {
        List<NpcObject> list = new List<NpcObject>();

        for (int i = 0; i < mNpcs.Count; i++)
        {
            // Heroes with isBaby 0 and no slot; NPCs holding any slot value, including 4, are left
            // out.
            if (mNpcs[i].isBaby == 0 && mNpcs[i].isFormation == 0)
                list.Add(mNpcs[i]);
        }
        return list;
    }

    /// <summary>
    /// 获取没有上阵的宝宝
    /// </summary>
    /// <returns></returns>
    public List<NpcObject> GeUnFormationtBabys()
    {
        List<NpcObject> list = new List<NpcObject>();

        for (int i = 0; i < mNpcs.Count; i++)
        {
            // Counterpart of GetUnFormationNpc for babies.
            if (mNpcs[i].isBaby == 1 && mNpcs[i].isFormation == 0)
                list.Add(mNpcs[i]);
        }
        return list;
    }

   
    public List<NpcObject> GetAllBaby()
    {
        List<NpcObject> list = new List<NpcObject>();

        for (int i = 0; i < mNpcs.Count; i++)
        {
            if (mNpcs[i].isBaby == 1)
                list.Add(mNpcs[i]);
        }
        return list;
    }

    /// <summary>
    /// 根据npcid获取宝宝
    /// </summary>
    /// <param name="npcid"></param>
    /// <returns></returns>
    public NpcObject GetBabyNpcbyID(int npcid)
    {
        for (int i = 0; i < mNpcs.Count; i++)
        {
            // Same search as GetBabyNpc, but returns null instead of creating the baby.
            if (mNpcs[i].npcId == npcid && mNpcs[i].isBaby == 1)
                return mNpcs[i];
        }
        return null;
    }

    /// <summary>
    /// 根据npcid获取对象
    /// </summary>
    /// <param name="npcid"></param>
    /// <returns></returns>
    public NpcObject GetBabyNpc(int npcid)
    {
        // When no owned baby has this npcId, this asks ServiceManager.AddNPC to create one and
        // returns its result, so a lookup can add an NPC as a side effect.
        for(int i=0;i< mNpcs.Count;i++)
        {
            if (mNpcs[i].npcId == npcid && mNpcs[i].isBaby == 1)
                return mNpcs[i];
        }
        //没有就生成一个
        return ServiceManager.AddNPC(npcid);

    }

    public NpcObject GetFightNpc()
    {
        // Returns the first NPC flagged isFight 1, or null when there is none.
        for (int i = 0; i < mNpcs.Count; i++)
        {
            if (mNpcs[i].isFight == 1)
                return mNpcs[i];
        }
        return null;
    }
    
    /// <summary>
    /// 根据npcID获取npc
    /// </summary>
    /// <param name="npcid"></param>
    /// <returns></returns>
    public NpcObject GetNpcByNpcId(int npcid)
    {
        for(int i = 0, max = mNpcs.Count;i<max;i++)
        {
            if (mNpcs[i].npcId == npcid)
                return mNpcs[i];
        }
        return null;
    }

    /// <summary>
    /// 获取主角对象
    /// </summary>
    /// <returns></returns>
    public NpcObject GetMainHeroNpc()
    {
        // Reads the NPC list from DBUserInfoManager rather than mNpcs and returns the first NPC in
        // slot 1, so the result depends on that store matching this object.
        List<NpcObject> npcs = DBUserInfoManager.GetUserNpcs();
        foreach (NpcObject npc in npcs)
        {
            if (npc.isFormation == 1)
                return npc;
        }
        return null;
    }
    
    /// <summary>
    /// 1-3 是英雄
    /// </summary>
    public List<NpcObject> GetFormationNpc()
    {
        // Slots 1 to 3 hold heroes; the result follows the order of mNpcs, not the slot number.
        List<NpcObject> temp = new List<NpcObject>();
        for (int i = 0; i < mNpcs.Count; i++)
        {
            if ( mNpcs[i].isFormation >= 1 && mNpcs[i].isFormation <= 3)
            {
                temp.Add(mNpcs[i]);
            }
        }
        return temp;
    }


    /// <summary>
    /// 4是宝宝
    /// </summary>
    /// <returns></returns>
    public NpcObject GetFormationBabyNpc()
    {
        for (int i = 0; i < mNpcs.Count; i++)
        {
            // Slot 4 is the baby slot; only an NPC flagged as a baby is accepted there.
            if (mNpcs[i].isBaby == 1 && mNpcs[i].isFormation == 4 )
            {
                return mNpcs[i];
            }
        }
        return null;
    }

    public List<ItemObject> GetDiamondByEquipid(int id)
    {
        List<ItemObject> list = new List<ItemObject>();
        // Collects items whose equipitemid is this equipment instance id, of any item type;
        // GetDiamonodsByEquipmentId adds a type 5 filter.
        for (int i = mItems.Count,j=0; j < i;j++)
        {
            if (mItems[j].equipitemid == id)
                list.Add(mItems[j]);
        }
        return list;
    }
    
    /// <summary>
    /// 获取某个类型的所有物品
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public List<ItemObject> GetItemsByType(int type)
    {
        // Looks up the config of each owned item to compare its type, so the cost grows with the
        // inventory; an id with no config entry is logged before its type is read.
        List<ItemObject> items = new List<ItemObject>();
        int num = mItems.Count;
        ItemsData data = null;
        for (int i = 0; i < num; i++)
        {
            int id = mItems[i].itemid;
            data = ConfigManager.Instance.ItemsConfigClass.GetItemData(id);
            if (data == null)
            {
                Debug.LogError(" id : " + id);
            }
            if (data.type == type)
            {
                items.Add(mItems[i]);
            }
        }
        return items;
    }


    /// <summary>
    /// 添加一个npc
    /// </summary>
    /// <param name="npc"></param>
    public void AddNpcs(NpcObject npc)
    {
        if (this.mNpcs == null)
        {
            mNpcs = new List<NpcObject>();
        }
        // Appends without checking for an existing id and sends UI refresh code 13; it does not
        // call ServiceManager.
        mNpcs.Add(npc);
        IClientEventManager.ClientDispatcher.DispatchEvent("Event_UIReFresh", 13);
    }
    
    public void SetNpcs(List<NpcObject> list)
    {
        // Replaces the list; AddNpcs recreates it if null was passed.
        this.mNpcs = list;
    }
    
    public void SetItems(List<ItemObject> list)
    {
        this.mItems = list;
    }

    public void AddItem(ItemObject item)
    {
        if (mItems == null)
        {
            mItems = new List<ItemObject>();
        }
        // Adds a new entry even when the same itemid is already held, and sends refresh code 14
        // without saving.
        mItems.Add(item);
        IClientEventManager.ClientDispatcher.DispatchEvent("Event_UIReFresh", 14);
    }

    public void AddItem(int itemid,int num)
    {
        ItemObject obj = null;
        // Only increases an entry that already exists; when the itemid is not held nothing is
        // added. The new count is not saved and no event is sent.
        for(int i=0;i< mItems.Count;i++)
        {
            if (mItems[i].itemid == itemid)
            {
                obj = mItems[i];
                break;
            }
        }
        if (obj != null)
        {
            obj.itemnum += num;
        } 
    }

    public int GetItemNum(int itemid)
    {
        ItemObject obj = null;
        for (int i = 0; i < mItems.Count; i++)
        {
            if (mItems[i].itemid == itemid)
            {
                obj = mItems[i];
                break;
            }
        }
        if (obj != null)
        {
            // Count of the first entry with this itemid, or 0 when none is held; further entries
            // with the same itemid are not summed.
            return obj.itemnum ;
        }
        return 0;
    }

    public void DelItem(int itemid,int num)
    {
        ItemObject obj = null;
        for (int i = 0; i < mItems.Count; i++)
        {
            if (mItems[i].itemid == itemid)
            {
                obj = mItems[i];
                break;
            }
        }
        if (obj != null)
        {
            // Subtracts from the first matching entry. At zero or below the entry is removed and
            // its record deleted by instance id; otherwise the new count is saved. Holding 3 and
            // removing 5 gives -2, so the entry is removed. An itemid that is not held is ignored.
            obj.itemnum -= num;
            if (obj.itemnum <= 0)
            {
                mItems.Remove(obj);
                ServiceManager.DeleteItemInfo(obj.id);
            }
            else
            {
                ServiceManager.UpdateItemInfo(obj.id, obj.itemnum);
            }
        } 
    }

    public ItemObject HasItem(int itemid)
    {
        ItemsData data = ConfigManager.Instance.ItemsConfigClass.GetItemData(itemid);
        // Items whose config maxnum is 1 are never returned, even when owned; for other items the
        // first owned entry with the itemid is returned.
        if (data.maxnum == 1)
            return null;

        for (int i=0;i< mItems.Count;i++)
        {
            if (mItems[i].itemid == itemid)
                return mItems[i];
        }
        return null;
    }

    public void DelNpc(int id)
    {
        NpcObject obj = null;
        for(int i=0;i< mNpcs.Count;i++)
        {
            if (mNpcs[i].id == id)
            {
                obj = mNpcs[i];
                break;
            }
        }
        
        if (obj != null)
        {
            // Removes by instance id and deletes the stored record.
            mNpcs.Remove(obj);
            ServiceManager.DeleteNpcInfo(obj.id);
        } 
    }
    
    public void ClearNpc()
    {
        // Clears only the in-memory list; nothing is deleted through ServiceManager.
        mNpcs.Clear();
    }

    /// <summary>
    /// 获取当前角色拥有的技能
    /// </summary>
    /// <returns></returns>
    public List<int> GetOccs()
    {
        return mOccs;
    }

    public string GetOccStr()
    {
        string occstr = string.Empty;
        for (int i = 0; i < mOccs.Count; i++)
        {
            // Joins the ids with a trailing comma, as in GetSignStr.
            occstr = occstr + mOccs[i] + ",";
        }
        return occstr;
    }

    public void AddOcc(int occ)
    {
        if (this.mOccs == null)
        {
            this.mOccs = new List<int>();
        }
        // Duplicates are appended; HasOcc only tests whether an id is present.
        this.mOccs.Add(occ);
    }

    public bool HasOcc(int occ)
    {
        return this.mOccs.Contains(occ);
    }

    /// <summary>
    /// 根据英雄id去武器
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public ItemObject GetWeaponByEquitHeroId(int id)
    {
        // Hero id 0 is the unlinked marker written by UnLoadEquitment, so looking it up would
        // match every unequipped item; null is returned instead. Otherwise this returns the first
        // type 2 item linked to the hero whose config subtype is 1.
        if (id == 0)
            return null;

        List<ItemObject> weapons = GetItemsByType(2);
        for (int i = 0; i < weapons.Count; i++)
        {
            if (weapons[i].equipheroid == id)
            {
                ItemsData data = (ConfigManager.Instance.ItemsConfigClass.GetItemData(weapons[i].itemid));
                if (data.subtype == 1)
                {
                    return weapons[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 根据英雄ID获取装备
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public ItemObject GetEquipmentByEquitHeroId(int id)
    {
        // Same lookup as GetWeaponByEquitHeroId, for subtype 2.
        if (id == 0  )
            return null ;
        List<ItemObject> weapons = GetItemsByType(2);
        for (int i = 0; i < weapons.Count; i++)
        {
            if (weapons[i].equipheroid == id)
            {
                ItemsData data = (ConfigManager.Instance.ItemsConfigClass.GetItemData(weapons[i].itemid));
                if (data.subtype == 2)
                {
                    return weapons[i];
                }
            }

        }
        return null;
    }

    /// <summary>
    /// 获取装备根据装备自身ID ，这个ID不是物品类型ID，获取它的宝石
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public List<ItemObject> GetDiamonodsByEquipmentId(int id)
    {
        List<ItemObject> diamonds = new List<ItemObject>();
        // An id of -1 yields an empty list; otherwise the result is every item linked to this
        // equipment instance whose config type is 5.
        if (id == -1)
            return diamonds;
        Debug.Log("id :" + id);
        for (int i = 0; i < mItems.Count; i++)
        {
            ItemsData data =  (ConfigManager.Instance.ItemsConfigClass.GetItemData(mItems[i].itemid));
            if (mItems[i].equipitemid == id && data.type == 5)
            {
                diamonds.Add(mItems[i]);
            }
        }
        return diamonds;
    }

    /// <summary>
    /// 根据装备插槽id获取装备
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public ItemObject GetEquipmentByEquitGemId(int id)
    {
        // Searches type 2 items by instance id, so passing a gem's equipitemid finds the equipment
        // the gem is set in.
        List<ItemObject> weapons = GetItemsByType(2);
        for (int i = 0; i < weapons.Count; i++)
        {
            if (weapons[i].id == id)
            {
                return weapons[i];
            }

        }
        return null;
    }
    
    /// <summary>
    /// 佩戴武器
    /// </summary>
    /// <param name="npc"></param>
    /// <param name="weapon"></param>
    public void SetHeroWeapon(NpcObject npc, ItemObject weapon)
    {
        //如果已经有了，先去掉
        ItemObject obj = GetWeaponByEquitHeroId(npc.id);
        // Any weapon already on this hero is unlinked and saved first, so the hero ends up with a
        // single subtype 1 item. Because the link is stored on the item, the new weapon's previous
        // holder loses it when equipheroid is overwritten.
        if (obj != null)
        {
            UnLoadEquitment(obj);
        }

        weapon.equipheroid = npc.id;
        ServiceManager.UpdateItemInfo(weapon);
        IClientEventManager.ClientDispatcher.DispatchEvent("Event_PowerChange", null);
    }

    /// <summary>
    /// 佩戴装备
    /// </summary>
    /// <param name="npc"></param>
    /// <param name="equit"></param>
    public void SetHeroEquitment(NpcObject npc, ItemObject equit)
    {
        // Same swap as SetHeroWeapon, for the subtype 2 slot.
        ItemObject obj = GetEquipmentByEquitHeroId(npc.id);
        if (obj != null)
        {
            UnLoadEquitment(obj);
        }

        equit.equipheroid = npc.id;
        ServiceManager.UpdateItemInfo(equit);
        IClientEventManager.ClientDispatcher.DispatchEvent("Event_PowerChange", null);
    }

    /// <summary>
    /// 装备宝石
    /// </summary>
    /// <param name="equit"></param>
    /// <param name="gem"></param>
    public void SetEquipmentDiamond(ItemObject equit, ItemObject gem)
    {
        // An equipment takes at most three gems. When three are already linked the gem keeps its
        // old link, but it is still saved and a power change is still sent.
        int num = GetDiamondByEquipid(equit.id).Count;
        if (num < 3)
        {
            gem.equipitemid = equit.id;
        }

        ServiceManager.UpdateItemInfo(gem);
        IClientEventManager.ClientDispatcher.DispatchEvent("Event_PowerChange", null);
    }

    /// <summary>
    /// 卸载装备
    /// </summary>
    /// <param name="equit"></param>
    public void UnLoadEquitment(ItemObject equit)
    {
        // 0 marks the item as unlinked, which the hero lookups rely on; gems set in this equipment
        // keep their equipitemid.
        equit.equipheroid = 0;
        ServiceManager.UpdateItemInfo(equit);
        IClientEventManager.ClientDispatcher.DispatchEvent("Event_PowerChange", null);
    }
    
    /// <summary>
    /// 卸载宝石
    /// </summary>
    /// <param name="gem"></param>
    public void UnLoadGem(ItemObject gem)
    {
        // 0 clears the link, freeing one of the three places counted by SetEquipmentDiamond.
        gem.equipitemid = 0;
        ServiceManager.UpdateItemInfo(gem);
        IClientEventManager.ClientDispatcher.DispatchEvent("Event_PowerChange", null);
    }

    /// <summary>
    /// 英雄上阵
    /// </summary>
    /// <param name="npcid"></param>
    public void SetHeroFormationOn(NpcObject  data,int pos)
    {
        for (int i = 0; i < mNpcs.Count; i++)
        {
            // Matches by instance id and sets the slot; another NPC already in that slot is not
            // cleared. Task progress for combat power is rechecked after the save.
            if (data.id == mNpcs[i].id)
            {
                mNpcs[i].isFormation = pos;
                ServiceManager.UpdateNpcInfo(mNpcs[i]);
                ServiceManager.CheckUserTask(ETaskType.COMBAT_POWER);
                IClientEventManager.ClientDispatcher.DispatchEvent("Event_PowerChange", null);

                // Slot 1 is the one GetMainHeroNpc reads, so placing a hero there also sends
                // Event_OccChange with its npcId.
                if (pos == 1)
                {
                    IClientEventManager.ClientDispatcher.DispatchEvent("Event_OccChange", data.npcId);
                }
            }
        }
    }

    /// <summary>
    /// 英雄下阵
    /// </summary>
    /// <param name="npcid"></param>
    public void SetHeroFormationOff( NpcObject data)
    {
        for (int i = 0; i < mNpcs.Count; i++)
        {
            if (data.id == mNpcs[i].id)
            {
                // Slot 0 means off; unlike SetHeroFormationOn, no task check is made here.
                mNpcs[i].isFormation = 0;

                ServiceManager.UpdateNpcInfo(mNpcs[i]);
                IClientEventManager.ClientDispatcher.DispatchEvent("Event_PowerChange", null);
            }
        }
    }
    
    /// <summary>
    /// 英雄升级
    /// </summary>
    /// <param name="npcid"></param>
    public void SetHeroLevelUp(NpcObject data)
    {
        HeroData info = ConfigManager.Instance.HeroConfigClass.GetHeroData(data.npcId);
        // Raises one level only while below the config levelmax, so at the cap nothing is saved or
        // sent.
        if (data.level < info.levelmax)
        {
             
                data.level ++;
                ServiceManager.UpdateNpcInfo(data);
                ServiceManager.CheckUserTask(ETaskType.HERO_LEVEL);
                ServiceManager.CheckUserTask(ETaskType.COMBAT_POWER); 
                IClientEventManager.ClientDispatcher.DispatchEvent("Event_PowerChange", null);
                IClientEventManager.ClientDispatcher.DispatchEvent("Event_HeroLevelUp", data.id);
            // Only non-baby NPCs report through DXIGame.SendRoleData.
            if (data.isBaby == 0)
            {
                DXIGame.SendRoleData("LevelUp");
            }
        }
         
    }

    /// <summary>
    /// 英雄升级
    /// </summary>
    /// <param name="npcid"></param>
    public void SetHeroSuperLevelUp(NpcObject data)
    {
        HeroData info = ConfigManager.Instance.HeroConfigClass.GetHeroData(data.npcId);
        // The sum always equals 60, which is then capped at levelmax: level 12 with levelmax 80
        // becomes 60, and with levelmax 50 becomes 50. A hero at 70 with levelmax 80 is also set
        // to 60. The result is saved and the events are sent in every case.
        int level = data.level + (60 - data.level);
        if(level>info.levelmax)
        {
            level = info.levelmax;
        }
        data.level = level ;
        ServiceManager.UpdateNpcInfo(data);
        ServiceManager.CheckUserTask(ETaskType.HERO_LEVEL);
        ServiceManager.CheckUserTask(ETaskType.COMBAT_POWER);
        IClientEventManager.ClientDispatcher.DispatchEvent("Event_PowerChange", null);
        IClientEventManager.ClientDispatcher.DispatchEvent("Event_UIReFresh", 1);
        if (data.isBaby == 0)
        {
            DXIGame.SendRoleData("LevelUp");
        }
    }

    /// <summary>
    /// 装备升级
    /// </summary>
    /// <param name="data"></param>
    public void SetEquipLevelUp(ItemObject data)
    {
        // The config entry is cast to EquitmentData, so the item must be equipment.
        EquitmentData info = (EquitmentData)ConfigManager.Instance.ItemsConfigClass.GetItemData(data.itemid);

        // Stops one below levelmax: with levelmax 10, addlevel rises to 9 and then stays there.
        if (data.addlevel + 1 < info.levelmax)
        {
            data.addlevel++;
            ServiceManager.UpdateItemInfo(data);
            ServiceManager.CheckUserTask(ETaskType.EQUIP_LEVEL);
            IClientEventManager.ClientDispatcher.DispatchEvent("Event_PowerChange", null);

            IClientEventManager.ClientDispatcher.DispatchEvent("Event_EquipLevelUp", data.id);
            IClientEventManager.ClientDispatcher.DispatchEvent("Event_UIReFresh", 2);
        }
    }
    
    public void SetSuperEquipLevelUp(ItemObject data)
    {
        EquitmentData info = (EquitmentData)ConfigManager.Instance.ItemsConfigClass.GetItemData(data.itemid);

        // Jumps addlevel straight to 59 when it is below that; at 59 or more nothing changes.
        if (data.addlevel < 59)
        {
            data.addlevel = 59;
            ServiceManager.UpdateItemInfo(data);
            ServiceManager.CheckUserTask(ETaskType.EQUIP_LEVEL);
            IClientEventManager.ClientDispatcher.DispatchEvent("Event_UIReFresh", 2);
            IClientEventManager.ClientDispatcher.DispatchEvent("Event_PowerChange", null);

        }

    }
    /// <summary>
    /// 英雄升星
    /// </summary>
    /// <param name="data"></param>
    public void SetHeroStarUp(NpcObject data)
    {
        // Replaces npcId with the config evolutionId while keeping the instance id and level, so
        // later config lookups by npcId use the evolved hero's data.
        if (!data.isStarMax())
        {
            Debug.Log("  npcid :" +  data.npcId + " evo id :" + data.GetHeroData().evolutionId) ;
            data.npcId = data.GetHeroData().evolutionId;
            ServiceManager.UpdateNpcInfo(data);
            IClientEventManager.ClientDispatcher.DispatchEvent("Event_PowerChange", null);

            IClientEventManager.ClientDispatcher.DispatchEvent("Event_UIReFresh", 1);
        }
    }

    /// <summary>
    /// 装备升星
    /// </summary>
    /// <param name="data"></param>
    public void SetEquipStarUp(ItemObject data)
    {
        EquitmentData info = (EquitmentData)ConfigManager.Instance.ItemsConfigClass.GetItemData(data.itemid);
        // When evolutionId is 1 or -1 nothing changes; otherwise itemid becomes the evolved config
        // id, and the instance id, addlevel and links stay as they were.
        if (info.evolutionId != 1 && info.evolutionId != -1)
        {
            data.itemid = info.evolutionId;
            ServiceManager.UpdateItemInfo(data);
            IClientEventManager.ClientDispatcher.DispatchEvent("Event_PowerChange", null);
            IClientEventManager.ClientDispatcher.DispatchEvent("Event_UIReFresh", 2);
        }
    }
    
    public ItemObject GetItem(int id)
    {
        // Searches by itemid, the config id, and returns the first entry.
        for(int i = 0, max = mItems.Count;i<max;i++)
        {
            if (mItems[i].itemid == id)
                return mItems[i];
        }
        return null;
    }
    
    /// <summary>
    /// 获取所有物品
    /// </summary>
    /// <returns></returns>
    public List<ItemObject> GetItems()
    {
        return mItems;
    }

    
    public void SetCoin(int _coin)
    {
        // SetCoin and SetGold load values without saving or sending events.
        coin = _coin;
    }
    
    public void SetGold(int _gold)
    {
        gold = _gold;
    }

    public List<ItemObject> GetEquipsByType(int type)
    {
        List<ItemObject> list = new List<ItemObject>();
        for (int i = 0; i < mItems.Count; i++)
        {
            ItemsData info = ConfigManager.Instance.ItemsConfigClass.GetItemData(mItems[i].itemid);
            // The type parameter is compared with subtype among type 2 items; GetWeapons and
            // GetEquipment are the same filter with 1 and 2.
            if (info.type == 2 && info.subtype == type)
            {
                list.Add(mItems[i]);
            }
        }
        return list;
    }
    
    public List<ItemObject> GetWeapons()
    {
        List<ItemObject> list = new List<ItemObject>();
        for (int i = 0; i < mItems.Count; i++)
        {
            ItemsData info = ConfigManager.Instance.ItemsConfigClass.GetItemData(mItems[i].itemid);
            if (info.type == 2 && info.subtype == 1)
            {
                list.Add(mItems[i]);
            }
        }
        return list;
    }
    
    public List<ItemObject> GetEquipment()
    {
        List<ItemObject> list = new List<ItemObject>();
        for (int i = 0; i < mItems.Count; i++)
        {
            ItemsData info = ConfigManager.Instance.ItemsConfigClass.GetItemData(mItems[i].itemid);
            if (info.type == 2 && info.subtype == 2)
            {
                list.Add(mItems[i]);
            }
        }
        return list;
    }
    
    public void AddGold(int _gold)
    {
        // Accepts positive or negative changes. The total is saved; a negative amount is reported
        // to CSharpRoot.UseItem as diamond use of its absolute value, so -30 lowers gold by 30 and
        // reports 30. The main-property event is sent only when the dispatcher exists.
        gold += _gold;
        gold = Mathf.Min(gold, int.MaxValue);
        ServiceManager.UpdateUserGold();
        if (_gold < 0)
        {
            int num = Mathf.Abs(_gold);
            CSharpRoot.Instance.UseItem("diamond", num, 10d);
        }
        if (IClientEventManager.ClientDispatcher != null)
        {
            IClientEventManager.ClientDispatcher.DispatchEvent("Event_MainPropertyChange", null);
        }
    }

    public void AddLabPoint(int _num)
    {
        // Saves the total and sends Event_GetLabPoint when the dispatcher exists.
        labpoint += _num;
        labpoint = Mathf.Min(labpoint, int.MaxValue);
        ServiceManager.UpdateUserLabPoint();
        if (IClientEventManager.ClientDispatcher != null)
        {
            IClientEventManager.ClientDispatcher.DispatchEvent("Event_GetLabPoint", null);
        }
    }

    public int GetLabPoint()
    {
        return labpoint;
    }

    public int GetLabtMaxCount()
    {
        // One run, plus one more only when vip is exactly 1; any other vip value gets 1.
        int num = 1;
        if (vip == 1)
        {
            num += 1;
        }
        return num;
    }

    public int GetLabLeftCount()
    {
        int num = GetLabtMaxCount();
        // Never negative: a max of 2 with labcount 3 gives 0 and logs an error, and a max of 2
        // with labcount 1 gives 1.
        int count = num - labcount;
        if (count < 0)
        {
            count = 0;
            Debug.LogError("lab count used beyond maxcount");
        }
        return count;
    }

    public int GetLabCount()
    {
        return labcount;
    }

    public void SetLabCount(int num)
    {
        this.labcount = num;
    }

    public void UseLabCount()
    {
        // Increments without comparing to the max; GetLabLeftCount clamps the result when the
        // count goes past it.
        this.labcount++;
        ServiceManager.UpdateUserLabCount();
    }

    public void FreshLabCount()
    {
        // Resets the used count to zero and saves it.
        this.labcount = 0;
        ServiceManager.UpdateUserLabCount();
    }

    public int GetGold()
    {
        return gold;
    }
    
    public void AddCoin(int _coin)
    {
        // Mirror of AddGold for coin; negative amounts are reported as coin use.
        coin += _coin;
        coin = Mathf.Min(coin, int.MaxValue);
        ServiceManager.UpdateUserCoin();
        if (_coin < 0)
        {
            int num = Mathf.Abs(_coin);
            CSharpRoot.Instance.UseItem("coin", num, 10d);
        }
        if (IClientEventManager.ClientDispatcher != null)
        {
            IClientEventManager.ClientDispatcher.DispatchEvent("Event_MainPropertyChange", null);
        }
    }

    public int GetCoin()
    {
        return coin;
    }
    
    public void SetVip(int _vip)
    {
        // Stores the level, sends Event_VipChange, then saves.
        vip = _vip;
        int item = 0;

        if (vip == 1)
            item = 3100001;
        else if (vip == 2)
            item = 3100002;
        else if (vip == 3)
            item = 3100003;
        else if (vip == 4)
            item = 3100004;
        

        IClientEventManager.ClientDispatcher.DispatchEvent("Event_VipChange", null);
        ServiceManager.UpdateUserVip();
    }

    public int GetVip()
    {
        return vip;
    }
    
    /// <summary>
    /// 职业设置
    /// </summary>
    /// <param name="_occ"></param>
    public void SetOcc(int _occ)
    {
        // Sends Event_OccChange with no payload, unlike the slot 1 case in SetHeroFormationOn,
        // which passes an npcId.
        occ = _occ;
        IClientEventManager.ClientDispatcher.DispatchEvent("Event_OccChange", null);
        ServiceManager.UpdateUserOcc();
        IClientEventManager.ClientDispatcher.DispatchEvent("Event_PowerChange", null);
    }
    
    public int GetOcc()
    {
        return occ;
    }
    
    public void AddMission(UserMission mission)
    {
        if (this.mMissions == null)
        {
            this.mMissions = new List<UserMission>();
        }
        // type and chapter together identify a mission: a matching record is replaced by the new
        // object, otherwise the new one is appended.
        bool has = false;
        for (int i = 0; i < mMissions.Count; i++)
        {
            if (mMissions[i].type == mission.type && mMissions[i].chapter == mission.chapter)
            {
                has = true;
                mMissions[i] = mission;
                break;
            }
        }
        if (!has)
        {
            this.mMissions.Add(mission);
        }
    }

    public List<UserMission> GetMission()
    {
        return this.mMissions;
    }

    public string GetMissionStr()
    {
        if (this.mMissions == null)
        {
            return string.Empty;
        }
        else
        {
            // Each mission is written as chapter,type,award_geted| followed by section,star| for
            // each section and ends with ;. Chapter 2, type 0, award "0_1" with sections (1,3) and
            // (2,0) gives "2,0,0_1|1,3|2,0|;".
            string str = string.Empty;
            for (int i = 0; i < mMissions.Count; i++)
            {
                UserMission mission = mMissions[i];
                str = str + mission.chapter + "," + mission.type + "," + mission.award_geted + "|";
                List<UserMissionStar> list = mission.sections;
                for (int j = 0; j < list.Count; j++)
                {
                    UserMissionStar star = list[j];
                    str = str + star.section + "," + star.star + "|";

                }
                str = str + ";";
            }

            return str;
        }

    }

    public void UpdateRewardMission(int type,int chapter,int index)
    {
        // Marks reward slot index as taken in the underscore-separated award_geted string and
        // saves; "0_0_0" with index 1 becomes "0_1_0". The mission for type and chapter must
        // already exist and index must be within the slot count.
        UserMission mission = null;
        for(int i = 0; i < mMissions.Count; i++)
        {
            UserMission item = mMissions[i];
            if (item.type == type && item.chapter == chapter)
            {
                mission = item;
                break;
            }
        }
        Debug.LogError(mission.chapter);
        string[] strs = mission.award_geted.Split('_');
        strs[index] = "1";
        Debug.LogError(strs[index]);

        string str = string.Empty;
        for (int i = 0; i < strs.Length; i++)
        {
            if (i == 0)
            {
                str = str + strs[i];
                Debug.LogError(str);
            }
            else
            {
                str = str + "_" + strs[i];
            }
        }
        mission.award_geted = str;
        Debug.LogError(mission.award_geted);
        ServiceManager.UpdateUserMission();
    }

    public void UpdateMission(int type, int chapter, int section, int star)
    {
        if (this.mMissions == null)
        {
            this.mMissions = new List<UserMission>();
        }
        UserMission mission = null;
        for (int i = 0; i < mMissions.Count; i++)
        {
            UserMission item = mMissions[i];
            if (item.type == type && item.chapter == chapter)
            {
                mission = item;
                break;
            }
        }
        if (mission == null)
        {
            // With no record yet, one is built from the config sizes: one "0" per star reward
            // joined by underscores, and sections 1 to the subs count with only the given section
            // holding its star. For 3 star rewards and 4 subs, section 2 with star 3 gives award
            // "0_0_0" and stars 0,3,0,0. With no star rewards, award_geted keeps its default.
            mission = new UserMission();
            int num = 0;
            int num1 = 0;          
          
            if (type == 0)
            {
                NMissionData data = ConfigManager.Instance.MissionConfigClass.GetMissionData(chapter);

                num = data.subs.Count;
                if (data.starrewards != null)
                {
                    num1 = data.starrewards.Count;
                }
            }
            else
            {
                SMissionData data = ConfigManager.Instance.SMissionConfigClass.GetMissionData(chapter);
                num = data.subs.Count;
                num1 = data.starrewards.Count;
            }
            mission.chapter = chapter;
            mission.type = type;
            mission.sections = new List<UserMissionStar>();

            for (int i = 0; i < num1; i++)
            {
                if (i == 0)
                {
                    mission.award_geted = "0";
                }
                else
                {
                    mission.award_geted += "_0";
                } 
            }

            for (int i = 1; i <= num; i++)
            {
                UserMissionStar star1 = new UserMissionStar();
                star1.section = i;
                if (star1.section == section)
                {
                    star1.star = star;
                }
                else
                {
                    star1.star = 0;
                }
                mission.sections.Add(star1);
            }           
            AddMission(mission);
        }
        else
        {
            // Keeps the best star per section, so a stored 2 stays when 1 arrives; a section not
            // yet in the list is appended.
            List<UserMissionStar> list = mission.sections;
            bool has = false;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].section == section)
                {
                    has = true;
                    if (star > list[i].star)
                    {
                        list[i].star = star;
                    }
                    break;
                }
            }
            if (!has)
            {
                UserMissionStar s = new UserMissionStar();
                s.section = section;
                s.star = star;
                list.Add(s);
            }
        }
        // Saves in both the new and the existing case.
        ServiceManager.UpdateUserMission();
    }

    public UserMission GetUserMission(int type,int chapter)
    {
        // Returns the stored record, or a blank one built like UpdateMission's with every star at
        // 0. The blank record is not added to mMissions, so changes to it stay local unless it is
        // passed to AddMission.
        UserMission mission = null;
        if (this.mMissions == null)
        {
            this.mMissions = new List<UserMission>();
        }
        int size = mMissions.Count;
        for (int i = 0; i < size; i++)
        {
            if (mMissions[i].chapter == chapter && mMissions[i].type == type)
            {
                mission = mMissions[i];
                break;
            }
        }
        if(mission == null)
        {
            mission = new UserMission();
            int num = 0;
            int num1 = 0;
            if (type == 0)
            {
                NMissionData data = ConfigManager.Instance.MissionConfigClass.GetMissionData(chapter);
                //策划表格配置错误
                if(data == null)
                {
                    // When the config has no entry, a local one with 7 subs and 3 star rewards is
                    // used, giving 7 sections and award "0_0_0".
                    data = new NMissionData() ;
                    data.subs = new List<SubNMissionData>();
                    data.starrewards = new List<StarReward>();
                    for(int i = 1; i <= 7; i++)
                    {
                        SubNMissionData sub = new SubNMissionData();
                        data.subs.Add(sub);
                    }
                    for(int i = 0; i < 3; i++)
                    {
                        StarReward star = new StarReward();
                        data.starrewards.Add(star);
                    }
                }
                num = data.subs.Count;
                num1 = data.starrewards.Count;
            }
            else
            {
                SMissionData data = ConfigManager.Instance.SMissionConfigClass.GetMissionData(chapter);

                if (data == null)
                {
                    data = new SMissionData();
                    data.subs = new List<SubSMissionData>();
                    data.starrewards = new List<StarReward>();
                    for (int i = 1; i <= 7; i++)
                    {
                        SubSMissionData sub = new SubSMissionData();
                        data.subs.Add(sub);
                    }
                    for (int i = 0; i < 3; i++)
                    {
                        StarReward s = new StarReward();
                        data.starrewards.Add(s);
                    }
                }
                if(data.starrewards == null)
                {
                    Debug.LogError(chapter);
                }
                num = data.subs.Count;
                num1 = data.starrewards.Count;
            }
            mission.chapter = chapter;
            mission.type = type;
            mission.sections = new List<UserMissionStar>();

            for (int i = 0; i < num1; i++)
            {
                if (i == 0)
                {
                    mission.award_geted = "0";
                }
                else
                {
                    mission.award_geted += "_0";
                }
            }
            for(int i = 1; i <= num; i++)
            {
                UserMissionStar star = new UserMissionStar();
                star.section = i;
                star.star = 0;
                mission.sections.Add(star);
            }
        }
        return mission;
    }

    /// <summary>
    /// 获取当前任务所对应的章节和小节
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public List<int> GetMissionChapterSection(int type)
    {
        int chapter = 1;
        //求最大章节
        UserMission mission = null;
        // Picks the highest chapter of this type; among records with equal chapters the later one
        // wins because of >=.
        for (int i = 0; i < mMissions.Count; i++)
        {
            if (type == mMissions[i].type)
            {
                int chat = mMissions[i].chapter;
                if (chat >= chapter)
                {
                    chapter = chat;
                    mission = mMissions[i];
                }
            }
        }

        if (mission == null)//null 返回初始化章节
        {
            List<int> l = new List<int>();
            l.Add(1);
            l.Add(1);
            return l;
        }

        int size = 0;
        int maxChapter = 0;
        if (type == 0)
        {
            size = ConfigManager.Instance.MissionConfigClass.GetMissionData(chapter).subs.Count;
            maxChapter = ConfigManager.Instance.MissionConfigClass.GetMaxChapter();
        }
        else
        {
            size = ConfigManager.Instance.SMissionConfigClass.GetMissionData(chapter).subs.Count;
            maxChapter = ConfigManager.Instance.SMissionConfigClass.GetMaxChapter();
        }
        int num = mission.sections.Count;
        int section = 1;
        // section ends as the last section in list order with a star above 0, or 1 when none has
        // one.
        for (int i = 0; i < num; i++)
        {
            UserMissionStar star = mission.sections[i];
            if (star.star > 0)
            {
                section = star.section;
            }
        }
        List<int> list = new List<int>();
        // The result is [chapter, section]. For chapter 3 with 10 subs and last starred section
        // 10: if 3 is below maxChapter the result is (4,1), otherwise (3,10). A last starred
        // section of 4 gives (3,5).
        if (section >= size)
        {
            if (chapter >= maxChapter)
            {
                list.Add(chapter);
                list.Add(size);
                return list;
            }
            else
            {
                list.Add(chapter + 1);
                list.Add(1);
                return list;
            }

        }
        else
        {
            list.Add(chapter);
            list.Add(section + 1);
            return list;
        }
    }

    public void SetUserTasks(List<UserTaskInfo> tasks)
    {
        // A null list is replaced by an empty one, so the task methods can loop without a null
        // check.
        mTasks = tasks;
        if (mTasks == null)
        {
            mTasks = new List<UserTaskInfo>();
        }
    }
    public void SetUserGuides(List<UserGuidesInfo> guids)
    {
        // Same null handling as SetUserTasks; the guide count is logged on every call.
        mGuids = guids;
        if (mGuids == null)
        {
            mGuids = new List<UserGuidesInfo>();
            Debug.Log("have no guid");
        }
        Debug.LogError("mGuids count:" + mGuids.Count);
    }

    public List<UserTaskInfo> GetUserTasks()
    {
        return mTasks;
    }
    //type 1-成长 ，2-战斗 ，3-玩转精灵 ，4-礼包 ，5 -每日
    public void UpdateUserTaskInfo(int id,int type,int tag,string progress)
    {
        // A new id is stored and inserted. For a known id, tag and progress are replaced and saved
        // only when tag grows; an equal or lower tag leaves the record, progress included,
        // unchanged. type is taken only on insert.
        if (mTasks == null)
        {
            mTasks = new List<UserTaskInfo>();
        }
        
        UserTaskInfo  task = null;
        for(int i=0; i < mTasks.Count;i++)
        {
            if (mTasks[i].id == id)
            {
                task = mTasks[i];
                break;
            }
        }
        if (task == null)
        {
            task = new UserTaskInfo();
            task.id = id;
            task.tag = tag;
            task.type = type;
            task.progress = progress;
            mTasks.Add(task);
            ServiceManager.InsertUserTaskInfo(id, type, tag, progress);
        }
        else
        {
            if (tag > task.tag)
            {
                task.tag = tag;
                task.progress = progress;
                ServiceManager.UpdateUserTaskInfo(id, type, tag, progress);
            }
        }
    }
    
    /// <summary>
    /// 新手指引
    /// </summary>
    /// <returns></returns>
    public int GetUserGuideStep()
    {
        // Counts passed guides regardless of their order, so a gap still adds to the step.
        int step = 0;
        for (int i = 0; i < mGuids.Count; i++)
        {
            if (mGuids[i].ispass == 1)
            {
                step++;
            }
        }
        return step;
    }

    /// <summary>
    /// 获取新手指引各步骤的状态
    /// </summary>
    public List<UserGuidesInfo> GetUserAllGuideSteps()
    {
        return mGuids;
    }

    public UserGuidesInfo GetPreUserGuideData()
    {
        // Returns the first guide in list order that is not passed; when all are passed it logs
        // and returns null.
        for (int i = 0; i < mGuids.Count; i++)
        {
            if (mGuids[i].ispass != 1)
            {
                return mGuids[i];
            }
        }
        Debug.LogError("no get");
        return null;
    }

    /// <summary>
    /// 更新新手指引之所有
    /// </summary>
    public void UpdateGuideStepInfo()
    {
        // Passes id 0, ispass 1 and an empty step state straight to ServiceManager without
        // touching mGuids.
        ServiceManager.UpdateGuideStepInfo(0, 1, string.Empty);
    }
    
    public void UpdateGuideStepInfo(int id,int index)
    {
        Debug.LogError("update :" + id + " index :" + index);
        UserGuidesInfo info = null;
        for(int i=0;i< mGuids.Count;i++)
        {
            if (id == mGuids[i].id)
            {
                info = mGuids[i];
                break;
            }
        }
        string[] str = null;
        string[] temp = null;
        if (info != null)
        {
            // stepstate is a list of index,isPass entries, each ending in |; empty pieces, such as
            // the one after the final |, are skipped.
            str = info.stepstate.Split('|');
        }else
        {
            Debug.LogError("guid is null!!!!!");
            return;
        }

        List<GuideState> list = new List<GuideState>();
        int last = 0;
        foreach (string _temp in str)
        {
            if (_temp == string.Empty)
                continue;

            temp = _temp.Split(',');
            GuideState state = new GuideState();
            state.index = int.Parse(temp[0]);
            state.isPass = int.Parse(temp[1]);
            UserGuideStepData data = ConfigManager.Instance.UserGuideClasee.GetIndexData( id , state.index );
            
            // last becomes the highest index among steps whose config has sendOver set, or 0 if
            // none has it.
            if(data.sendOver && state.index>=last)
            {
                last = state.index;
            }
            if (state.index == index)
            {
                state.isPass = 1;
            }
            list.Add(state);
        }

        Debug.LogError("last :" + last + " index :" + index);
        // The guide counts as passed only when the step being marked is that last sendOver step.
        // With steps 1, 2 and 3 and sendOver on 3, marking 3 sets ispass to 1, while marking 2
        // only flips step 2.
        if (last == index)
        {
            info.ispass = 1;
        }

        string stepstate = string.Empty;
        // Rebuilds the string in the same format and order, then saves it with the guide's pass
        // flag.
        for (int i = 0; i < list.Count; i++)
        {
            stepstate = stepstate + list[i].index + "," + list[i].isPass + "|";
        }
        info.stepstate = stepstate;
        ServiceManager.UpdateGuideStepInfo(id, info.ispass,info.stepstate);
    }
    
    public UserTaskInfo GetUserTaskInfo(int id)
    {

        // Returns null when the id is not held; the list is created if it was missing.
        UserTaskInfo task = null;
        if (mTasks == null)
        {
            mTasks = new List<UserTaskInfo>();
        }
        for (int i = 0; i < mTasks.Count; i++)
        {
            if (mTasks[i].id == id)
            {
                task = mTasks[i];
                break;
            }
        }
        return task;
    }
    
    public int GetUserPower()
    {
        int power = 0;
        HeroData data = null;
        // Slots 1 to 3 use full attack and hp, including level and gear, passed to
        // LHelp.GetHeroPower. Slot 4 uses only the config base attack and hp and does not check
        // isBaby. Other NPCs add nothing.
        for (int i = 0; i < mNpcs.Count; i++)
        {
            data = ConfigManager.Instance.HeroConfigClass.GetHeroData(mNpcs[i].npcId);
            if (mNpcs[i].isFormation >= 1 && mNpcs[i].isFormation <= 3)//1-3 的英雄
            {
                if(data == null)
                {
                    Debug.LogError(mNpcs[i].npcId);
                }
                power += (int)LHelp.GetHeroPower( GetHeroAttack(mNpcs[i]),GetHeroHp(mNpcs[i]));
            }
            //4的宝宝
            if (mNpcs[i].isFormation == 4)
            {
                power += Mathf.FloorToInt(LHelp.GetHeroPower(data.attack, data.hp)* 1f);
            }
        }
        return power;
    }
    
    /// <summary>
    /// 获取主控精灵佩戴的物品 ，1 -武器， 2-装备
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public ItemObject GetUserFightNpcItem(int type,int subtype)
    {
        // Scans every item linked to the isFight NPC and keeps the last one whose config type and
        // subtype match, not the first.
        NpcObject fightnpc = GetFightNpc();
        List<ItemObject> userItems = mItems;
        ItemObject ret = null;

        for (int i = 0; i < userItems.Count; i++)
        {
            if (userItems[i].equipheroid == fightnpc.id)
            {
                int id = mItems[i].itemid;
                ItemsData data = ConfigManager.Instance.ItemsConfigClass.GetItemData(id);
                if (data.type == type && data.subtype == subtype)
                {
                    ret = mItems[i];
                }
            }
        }
        return ret;
    }
    
    public bool HasQuality5Weapon(int id)
    {
        // True when any item linked to this hero id is a type 2, subtype 1 item of quality 5.
        bool q5 = false;
        if (mItems == null)
            return false;

        for (int i = 0; i < mItems.Count; i++)
        {
            if (mItems[i].equipheroid == id)
            {
                int id2 = mItems[i].itemid;

                ItemsData data = ConfigManager.Instance.ItemsConfigClass.GetItemData(id2);

                if (data.type == 2 && data.subtype == 1 && data.quality == 5)
                {
                    return true;
                }
            }
        }
        return false;

    }

    public void SetBabyFormation(int npcid,int formation)
    {
        if (mNpcs == null)
            return;

        // Only babies are touched: those with a matching npcId get the formation, every other baby
        // is set to 0, and each baby is saved even if unchanged. This keeps a single baby npcId in
        // a slot.
        for (int i = 0; i < mNpcs.Count; i++)
        {
            if (mNpcs[i].isBaby == 1)
            {
                if (mNpcs[i].npcId == npcid)
                {
                    mNpcs[i].isFormation = formation;
                }
                else
                {
                    mNpcs[i].isFormation = 0;
                }
                ServiceManager.UpdateNpcInfo(mNpcs[i]);
            }
        }
    }

    //策划之前的试练场排名方案------------------------------------------
    int mNum=0;

    /// <summary>
    /// 获取连续失败场数
    /// </summary>
    /// <param name="num"></param>
    public void SetLoseNum(int num)
    {
        // GetLoseNum reads the PlayerPrefs key SetLoseNum with a default of 0, so the stored value
        // survives a restart.
        mNum = num;
        PlayerPrefs.SetInt("SetLoseNum",mNum);
    }

    public int GetLoseNum()
    {
        return PlayerPrefs.GetInt("SetLoseNum", 0);
    }
    
    int IsNextXingq = 0;
        
    public void SetIsNextXingq(int mis)
    {
        // Stored under the key SetIsNextXingq; the getter reads that key, defaulting to 0.
        IsNextXingq = mis;
        PlayerPrefs.SetInt("SetIsNextXingq", IsNextXingq);
    }

    public int GetIsNextXingq()
    {
        return PlayerPrefs.GetInt("SetIsNextXingq");
    }

    //---此项是用来考虑一下特别的情况，玩家通关进度中断ɣ
    public bool IsReSetAllData = false;

    /// <summary>
    /// 在没有领取的情况下跳级，Reset刣1关，相当于日常重置了一把刍
    /// </summary>
    public void ReSetAllData()
    {
        //-----世界排行榜在重置的时候，需要将刚领取过的奖励先发到服务器，才能在初始化本地数据。----做的余量不足，先判断一下   //每日一搣
        if (PlayerPrefs.GetInt("IsLW", 0) == 1)
        {
            // When the IsLW pref is 1, the stored reward string is cleared first.
            PlayerPrefs.SetString("RewardStr", null);
        }//--↑↑↑--------------

        // Raising IsReSetAllData stops SetDengjiData from copying into RewardDengjiData from then
        // on.
        IsReSetAllData = true;
        PlayerPrefs.SetString("DengjiData", "1_3_1");

    }
    
    /// <summary>
    /// 设置1000档，10000档   等档字符串
    /// </summary>
    /// <param name="_str"></param>
    public void SetRewardStr(string _str)
    {
        //1_1;3_1;
        string fffff = null;

        // Appends to the stored value with ; as separator, so stored "1_1" plus "3_1" gives
        // "1_1;3_1".
        fffff = GetRewardStr() + ";" + _str;

        PlayerPrefs.SetString("RewardStr", fffff);
     
    }

    public string GetRewardStr()
    {
        return PlayerPrefs.GetString("RewardStr", null);
    }
    
    /// <summary>
    /// 米卢领取奖励今日达人时间
    /// </summary>
    public void SetDrakeLoginTime()
    {
        // Maps the current weekday to 1 for Monday through 7 for Sunday and stores it, then stores
        // the current date as Year-Month-Day without padding; -1 is stored only if no case
        // matches.
        int huoQuShiJian = -1;

        //获取时间xingqiji///
        DateTime yesterday = DateTime.Now;
        string xingqiji = yesterday.DayOfWeek.ToString();
        switch (xingqiji)
        {
            case "Monday":
                huoQuShiJian = 1;
                break;
            case "Tuesday":
                huoQuShiJian = 2;
                break;
            case "Wednesday":
                huoQuShiJian = 3;
                break;
            case "Thursday":
                huoQuShiJian =4;
                break;
            case "Friday":
                huoQuShiJian = 5;
                break;
            case "Saturday":
                huoQuShiJian = 6;
                break;
            case "Sunday":
                huoQuShiJian = 7;
                break;
        }
        PlayerPrefs.SetInt("DrakeLoginTime", huoQuShiJian);
        string drakeRiqi = yesterday.Year + "-" + yesterday.Month + "-" + yesterday.Day;
        PlayerPrefs.SetString("DrakeLoginriqi", drakeRiqi);
    }

    /// <summary>
    /// 米卢获取判定更新时间
    /// </summary>
    /// <returns></returns>
    public int GetDrakeLoginTime()
    {
        // GetInt returns 0 when the key was never set.
        return PlayerPrefs.GetInt("DrakeLoginTime");
    }

    /// <summary>
    /// 米卢获取判定更新日期
    /// </summary>
    /// <returns></returns>
    public string GetDrakeLoginRiqi()
    {
        return PlayerPrefs.GetString("DrakeLoginriqi");
    }

    //玩家达到主账号等级--------------------------------------------
    public void SetDengjiData(string data)
    {
        // Stores the value first; then, unless a reset is running, copies it into RewardDengjiData
        // through the main role held by ServiceManager.ServiceScene.
        PlayerPrefs.SetString("DengjiData", data);
        if (!IsReSetAllData)//客户端重置中不发服务器
        {
            string qqq = PlayerPrefs.GetString("DengjiData");
            Debug.LogError("PlayerPrefs.GetString" + qqq);
            ServiceManager.ServiceScene.GetMainRole().SetRewardDengjiData(PlayerPrefs.GetString("DengjiData"));
            
        }

    }

    public string GetDengjiData()
    {
        return PlayerPrefs.GetString("DengjiData");
    }

    public void SetRewardDengjiData(string data)
    {
        PlayerPrefs.SetString("RewardDengjiData", data);
    }

    public string GetRewardDengjiData()
    {
        return PlayerPrefs.GetString("RewardDengjiData");
    }
    
    //每日达人活动
    //米卢――阵容  
    public List<NpcObject> GetDrakeFormationNpc()
    {
        List<NpcObject> temp = new List<NpcObject>();
        for (int i = 0; i < mNpcs.Count; i++)
        {
            // A lineup separate from the main formation, using slots 1 to 3 of isDrakeFormation.
            if (mNpcs[i].isDrakeFormation >= 1 && mNpcs[i].isDrakeFormation <= 3)
            {
                temp.Add(mNpcs[i]);
            }
        }
        return temp;
    }

    /// <summary>
    /// 米卢阵容上阵
    /// </summary>
    /// <param name="npcid"></param>
    public void SetDrakeFormationOn(NpcObject data, int pos)
    {
       
        // Sets the slot and saves, with no event and no check on other NPCs in that slot.
        data.isDrakeFormation = pos;
        ServiceManager.UpdateNpcInfo(data);
        
    }

    /// <summary>
    /// 米卢阵容下阵
    /// </summary>
    /// <param name="npcid"></param>
    public void SetDrakeFormationOff(NpcObject data)
    {
        // Slot 0 takes the NPC out of this lineup; the change is saved without an event.
        data.isDrakeFormation = 0;

        ServiceManager.UpdateNpcInfo(data);
        
    }
    
    
    /// <summary>
    /// 米卢--不是主阵容的npc
    /// </summary>
    /// <returns></returns>
    public List<NpcObject> GetUnAlldrakeformaion()
    {
        List<NpcObject> list = new List<NpcObject>();

        for (int i = 0; i < mNpcs.Count; i++)
        {
            // Returns only babies (isBaby 1) that have isDrakeFormation 0.
            if (mNpcs[i].isBaby == 1 && mNpcs[i].isDrakeFormation ==0)
                list.Add(mNpcs[i]);
        }
        return list;
    }

    //--------------------------------------------------------------------------

    /// <summary>
    /// 析构
    /// </summary>
    public override void Destroy()
    {
        // Clears items, NPCs, the occ list, missions and tasks; sign-ins, the purchase log, guides
        // and hang-ups are kept.
        base.Destroy();
        if (this.mItems != null)
        {
            this.mItems.Clear();
        }
        if (this.mNpcs != null)
        {
            this.mNpcs.Clear();
        }
        if (this.mOccs != null)
        {
            this.mOccs.Clear();
        }
        if (this.mMissions != null)
        {
            this.mMissions.Clear();
        }
        if (this.mTasks != null)
        {
            this.mTasks.Clear();
        }
    }
}
