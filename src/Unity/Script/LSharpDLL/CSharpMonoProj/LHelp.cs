/*
 * Static helpers that keep no state between calls. They pack numbers and length-prefixed strings
 * into a BetterList<byte>, make Unix timestamps, and map integer type or quality codes to sprite
 * names, colours and labels. They also format durations and use counting sorts to order items,
 * NPCs and lottery rewards by id. Other methods adjust existing scene objects: digit sprites, star
 * rows, layers and button sprites.
 */
using System;
using System.Text;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

public class LHelp
{
    public static void Push(BetterList<byte> buffer, byte value)
    {
        buffer.Add(value);
    }

    /// <summary>
    /// BitConverter writes in the machine's byte order, so a short adds 2 bytes; on a little-endian
    /// device 1 becomes 01 00.
    /// </summary>
    public static void Push(BetterList<byte> buffer, short value)
    {
        byte[] bytes = BitConverter.GetBytes(value);
        foreach (var t in bytes)
        {
            buffer.Add(t);
        }
    }
    /// <summary>
    /// An int adds 4 bytes in machine byte order.
    /// </summary>
    public static void Push(BetterList<byte> buffer, int value)
    {
        byte[] bytes = BitConverter.GetBytes(value);
        foreach (var t in bytes)
        {
            buffer.Add(t);
        }
    }
    /// <summary>
    /// A ulong adds 8 bytes in machine byte order.
    /// </summary>
    public static void Push(BetterList<byte> buffer, ulong value)
    {
        byte[] bytes = BitConverter.GetBytes(value);
        foreach (var t in bytes)
        {
            buffer.Add(t);
        }
    }

    /// <summary>
    /// A char adds its 2-byte UTF-16 code unit, which is the unit the string overload below relies
    /// on.
    /// </summary>
    public static void Push(BetterList<byte> buffer, char value)
    {
        byte[] bytes = BitConverter.GetBytes(value);
        foreach (var t in bytes)
        {
            buffer.Add(t);
        }
    }

    /// <summary>
    /// Writes a short byte-length prefix, up to maxChar chars at 2 bytes each, and then a 2-byte
    /// zero terminator. The prefix counts the chars plus the terminator, but not the prefix itself.
    /// </summary>
    public static void Push(BetterList<byte> buffer, string value, int maxChar)
    {
        var c = value.ToCharArray();
        // Longer strings are cut to maxChar chars. A surrogate pair can be split at the cut.
        int ccl = Mathf.Min(maxChar, c.Length);
        // Example: "ab" with maxChar 10 gives ccl 2, so the prefix is 6, followed by 4 bytes of
        // chars and 2 terminator bytes, 8 bytes in all.
        Push(buffer, (short)(ccl * 2 + 2));
        for (int i = 0; i < ccl; i++)
        {
            var sc = c[i];
            Push(buffer, sc);
        }
        // The zero short marks the end of the string after the last char.
        short stop = 0;
        Push(buffer, stop);
    }

    /// <summary>
    /// 获取时间戳
    /// </summary>
    /// <param name="bflag">为真时获取10位时间戳,为假时获取13位时间戳.</param>
    /// <returns></returns>
    public static string GetTimeStamp(bool bflag)
    {
        // Elapsed time since the Unix epoch, measured in UTC so the device time zone does not
        // change it.
        TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
        string ret = string.Empty;
        // Convert.ToInt64 rounds to the nearest whole number instead of truncating, so 12.6
        // seconds gives "13".
        if (bflag)
            ret = Convert.ToInt64(ts.TotalSeconds).ToString();
        else
            ret = Convert.ToInt64(ts.TotalMilliseconds).ToString();
        return ret;
    }
    
    
    /// <summary>
    /// Only codes 1 and 2 are mapped; any other code returns an empty string.
    /// </summary>
    public static string GetPartLabelName(int subtype)
    {
        string name = string.Empty;
        switch (subtype)
        {
            case 1:
                name = "attack";
                break;
            case 2:
                name = "def";
                break;
        }
        return name;
    }

    /// <summary>
    /// Codes 1 to 10 map to property labels; any other code returns an empty string.
    /// </summary>
    public static string GetPartLabelByPropType(int subtype)
    {
        string name = string.Empty;
        switch (subtype)
        {
            case 1:
                name = "attack";
                break;
            case 2:
                name = "def";
                break;
            case 3:
                name = "hp";
                break;
            case 4:
                name = "quick";
                break;
            case 5:
                name = "hit";
                break;
            case 6:
                name = "miss";
                break;
            case 7:
                name = "cicle";
                break;
            case 8:
                name = "uncicle";
                break;
            case 9:
                name = "adddamge";
                break;
            case 10:
                name = "reddamee";
                break;
        }
        return name;
    }

    /// <summary>
    /// Type 1 prints num as it is. Type 2 treats num as hundredths of a percent, so 1250 gives
    /// "12.5%". Any other type gives an empty string.
    /// </summary>
    public static string GetSignByType(int num, int type)
    {
        string signnum = string.Empty;
        switch (type)
        {
            case 1:
                signnum = num+string.Empty;
                break;
            case 2:
                signnum = (num / 100f) + "%";
                break;
        }
        return signnum;
    }

    /// <summary>
    /// Codes 1 to 6 map to sprite suffixes that are not in code order; any other code returns an
    /// empty string.
    /// </summary>
    public static string GetNatualSpriteName(int type)
    {
        string name = string.Empty;
        switch (type)
        {
            case 1:
                name = "shuxing04";
                break;
            case 2:
                name = "shuxing03";
                break;
            case 3:
                name = "shuxing05";
                break;
            case 4:
                name = "shuxing02";
                break;
            case 5:
                name = "shuxing01";
                break;
            case 6:
                name = "shuxing06";
                break;
        }
        return name;
    }

    /// <summary>
    /// Qualities 1 to 5 share one top sprite and quality 6 has its own; anything else returns an
    /// empty string.
    /// </summary>
    public static string GetQualityTopSpriteName(int type)
    {
        string name = string.Empty;
        switch (type)
        {
            case 1:
                name = "top01";
                break;
            case 2:
                name = "top01";
                break;
            case 3:
                name = "top01";
                break;
            case 4:
                name = "top01";
                break;
            case 5:
                name = "top01";
                break;
            case 6:
                name = "top02";
                break;
        }
        return name;
    }
    /// <summary>
    /// Qualities 1 to 6 each map to a background sprite; anything else returns an empty string.
    /// </summary>
    public static string GetQualityCentreSpriteName(int type)
    {
        string name = string.Empty;
        switch (type)
        {
            case 1:
                name = "graybg";
                break;
            case 2:
                name = "greenbg";
                break;
            case 3:
                name = "bluebg";
                break;
            case 4:
                name = "purplebg";
                break;
            case 5:
                name = "orangebg";
                break;
            case 6:
                name = "redbg";
                break;
        }
        return name;
    }
    /// <summary>
    /// Qualities 1 to 5 share one bottom sprite and quality 6 has its own; anything else returns an
    /// empty string.
    /// </summary>
    public static string GetQualityBtmSpriteName(int type)
    {
        string name = string.Empty;
        switch (type)
        {
            case 1:
                name = "btm01";
                break;
            case 2:
                name = "btm01";
                break;
            case 3:
                name = "btm01";
                break;
            case 4:
                name = "btm01";
                break;
            case 5:
                name = "btm01";
                break;
            case 6:
                name = "btm02";
                break;
        }
        return name;
    }

    /// <summary>
    /// Starts from frame01, so an out-of-range level still returns a usable sprite name rather than
    /// an empty one.
    /// </summary>
    public static string GetFrameSpriteNameByQuality(int level)
    {
        string name = "frame01";
        switch (level)
        {
            case 1:
                name = "frame01";
                break;
            case 2:
                name = "frame02";
                break;
            case 3:
                name = "frame03";
                break;
            case 4:
                name = "frame04";
                break;
            case 5:
                name = "frame05";
                break;
            case 6:
                name = "frame06";
                break;
        }
        return name;
    }
    /// <summary>
    /// 获取碎片底框颜色
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public static string GetPieceFrameSpriteNameByQuality(int level)
    {
        string name = "pieceframe03";
        switch (level)
        {
            case 1:
                name = "pieceframe03";
                break;
            case 2:
                name = "pieceframe03";
                break;
            case 3:
                name = "pieceframe03";
                break;
            case 4:
                name = "pieceframe04";
                break;
            case 5:
                name = "pieceframe05";
                break;
            case 6:
                name = "pieceframe05";
                break;
        }
        return name;
    }
    /// <summary>
    /// Same default-then-override pattern as the frame lookup: unknown levels fall back to back01.
    /// </summary>
    public static string GetFrameBackSpriteNameByQuality(int level)
    {
        string name = "back01";
        switch (level)
        {
            case 1:
                name = "back01";
                break;
            case 2:
                name = "back02";
                break;
            case 3:
                name = "back03";
                break;
            case 4:
                name = "back04";
                break;
            case 5:
                name = "back05";
                break;
            case 6:
                name = "back06";
                break;
        }
        return name;
    }
    /// <summary>
    /// Each colour is given as 0–255 RGB and divided by 255 into Color's 0–1 range, for example
    /// 51/255 = 0.2. The three-argument constructor leaves alpha at 1.
    /// </summary>
    public static Color GetNameColorByQuality(int level)
    {
        
        switch (level)
        {
            case 1:
                return new Color(255 /255f, 255 / 255f, 255 / 255f);
                
            case 2:
                return new Color(162 / 255f, 255 / 255f, 0 / 255f);   
               
            case 3:
                return new Color(51 / 255f,204/255f,255/255f);    
                   
            case 4:
                return new Color(255 / 255f, 0 / 255f, 252 / 255f);
                   
            case 5:
                return new Color(255 / 255f, 162 / 255f, 0 / 255f);
                   
            case 6:
                return new Color(255 / 255f, 30 / 255f, 0 / 255f);
        }

        // Any level outside 1 to 6 is shown in white.
        return Color.white;
    }

    //返回宝石图片名称
    public static string GetGemSpriteName(int type)
    {
        string name = string.Empty;
        switch (type)
        {
            case 1:
                name = "r03";
                break;
            case 2:
                name = "r02";
                break;
            case 3:
                name = "r01";
                break;
            case 4:
                name = "y03";
                break;
            case 5:
                name = "y02";
                break;
            case 6:
                name = "y01";
                break;
        }
        return name;
    }

    //返回英雄战力
    public static int GetHeroPower(int attack, int hp)
    {
        int power = 0;
        // Each attack point counts ten times as much as an hp point. For example, attack 120 and
        // hp 3000 give 1200 + 3000 = 4200. The float result is truncated back to int.
        power = (int)(attack * 10f + hp * 1f);
        return power;
    }
    
    /// <summary>
    /// Only qualities 3 to 6 are mapped, and each uses the frame numbered one below the one
    /// GetFrameSpriteNameByQuality gives, for example 4 gives frame03. Other qualities return an
    /// empty string.
    /// </summary>
    public static string GetTeamfortionItemBg(int quality)
    {
        string bg = string.Empty;
        switch (quality)
        {
            case 3:
                bg = "frame02";
                break;
            case 4:
                bg = "frame03";
                break;
            case 5:
                bg = "frame04";
                break;
            case 6:
                bg = "frame05";
                break;
        }
        return bg;
    }
    /// <summary>
    /// Same shift as GetTeamfortionItemBg, applied to the back sprites: quality 3 gives back02 up
    /// to quality 6 giving back05. Other qualities return an empty string.
    /// </summary>
    public static string GetTeamfortionItemBack(int quality)
    {
        string back = string.Empty;
        switch (quality)
        {
            case 3:
                back = "back02";
                break;
            case 4:
                back = "back03";
                break;
            case 5:
                back = "back04";
                break;
            case 6:
                back = "back05";
                break;
        }
        return back;
    }
    /// <summary>
    /// 时间格式转换
    /// </summary>
    /// <param name="time">时间s</param>
    /// <returns></returns>
    public static string GetTimeFormal(int time)
    {
        int day, hour, min, s;
        string strformat = string.Empty;
        // Splits total seconds into whole days, leftover hours, leftover minutes and seconds. For
        // 90061: day 1, hour 25 − 24 = 1, min 1501 − 60 − 1440 = 1, s 1.
        day = time / 3600 / 24;
        hour = time / 3600 - day * 24;
        min = time / 60 - hour * 60 - day * 24 * 60;
        s = time % 60;
        // Days are shown only when nonzero, and only then are hours zero-padded. 90061 gives
        // "1天01小时01分01秒", while 3725 gives "1小时02分05秒" with unpadded hours.
        if (day != 0)
        {
            strformat += day + "天";
            if (hour < 10)
            {
                strformat += "0" + hour + "小时";
            }
            else
            {
                strformat += hour + "小时";
            }
        }
        else if (hour != 0)
        {
            strformat += hour + "小时";
        }
        // Minutes and seconds always appear with two digits, so 5 seconds gives "00分05秒".
        if (min < 10)
        {
            strformat += "0" + min + "分";
        }
        else
        {
            strformat += min + "分";
        }
        if (s < 10)
        {
            strformat += "0" + s + "秒";
        }
        else
        {
            strformat += s.ToString() + "秒";
        }
        return strformat;
    }
    public static int GetTimeMinute(int time)
    {
        // Rounds up to whole minutes: 61 gives 2, 60 gives 1 and 0 gives 0.
        double min = time / 60d;
        return (int)Math.Ceiling(min);
    }


    /// <summary>
    /// 排序 装备冷却计数式
    /// </summary>
    /// <param name="arrrlist"></param>
    /// <returns></returns>
    public static System.Collections.Generic.List<ItemObject> mFastEquipCountSort(System.Collections.Generic.List<ItemObject> arrrlist)
    {

        #region
        // An empty list is returned as the same instance the caller passed in.
        if (arrrlist != null && arrrlist.Count == 0)
        {
            return arrrlist;
        }
        // Only null can reach this branch, since the empty case has already returned; null gives a
        // new empty list.
        if (arrrlist == null || arrrlist.Count == 0) { return new System.Collections.Generic.List<ItemObject>(); }

        ItemObject[] arr = arrrlist.ToArray();
        ItemObject[] sortarr = new ItemObject[arr.Length];
        // Minimum and maximum itemid are seeded from the first element. The count array spans max
        // − min + 1 slots, so widely spread ids such as 1 and 1000001 allocate a million ints.
        int maxvalue = arr[0].itemid;
        int minvalue = arr[0].itemid;
        //找出数组的最大值和最小值，以便得出存储空间的大小
        foreach (ItemObject item in arr)
        {
            if (item.itemid > maxvalue)
            {
                maxvalue = item.itemid;
            }
            if (item.itemid < minvalue)
            {
                minvalue = item.itemid;
            }
        }
        Debug.Log("max :" + maxvalue + "min :" + minvalue);
        //计数数组大小
        int num = maxvalue - minvalue + 1;
        //新建存储空间
        int[] tempArr = new int[num];
        //=========================计数========================
        for (int i = 0; i < arr.Length; i++)
        {
            //此处需要注意，若果直接用tempArr[arr[i]]++;会发生错误，因为数组里的值并不都是从0开始的，因此统一处理为正，也就是与最小值做差，差值+1是因为数组的下标是从0开始的
            tempArr[arr[i].itemid - minvalue]++;
        }
        //====================================================
        for (int j = 1; j < tempArr.Length; j++)
        {
            //该数组里每一项都是前一项+当前项
            tempArr[j] = tempArr[j] + tempArr[j - 1];
        }
        // The backward pass keeps the sort stable. For ids [5,3,5], the counts [1,0,2] become
        // prefix sums [1,1,3]. The last 5 lands at index 2, the 3 at index 0 and the first 5 at
        // index 1, giving [3,5,5] with both 5s in their original order.
        for (int m = arr.Length - 1; m >= 0; m--)
        {
            //此处，同上-，tempArr[arr[m] - min]先进行了--,因为数组下标是从0开始，而计数里第一个数值应该从1开始
            sortarr[tempArr[arr[m].itemid - minvalue] -= 1] = arr[m];
        }
        // The result is a new list in ascending itemid order; the input list is left unchanged.
        return sortarr.ToList();
        #endregion
    }


    /// <summary>
    /// 排序 英雄id计数式
    /// </summary>
    /// <param name="arrrlist"></param>
    /// <returns></returns>
    public static System.Collections.Generic.List<NpcObject> mFastHeroCountSort(System.Collections.Generic.List<NpcObject> arrrlist)
    {


        // Same counting sort keyed on npcId; an empty list is returned as the same instance.
        if (arrrlist.Count == 0)
        {
            return arrrlist;
        }
        // Ids are offset by the minimum npcId, so negative or large ids still index from 0.
        NpcObject[] arr = arrrlist.ToArray();
        NpcObject[] sortarr = new NpcObject[arr.Length];
        int maxvalue = arr[0].npcId;
        int minvalue = arr[0].npcId;
        //找出数组的最大值和最小值，以便得出存储空间的大小
        foreach (NpcObject item in arr)
        {
            if (item.npcId > maxvalue)
            {
                maxvalue = item.npcId;
            }
            if (item.npcId < minvalue)
            {
                minvalue = item.npcId;
            }
        }
        Debug.Log("max :" + maxvalue + "min :" + minvalue);
        //计数数组大小
        int num = maxvalue - minvalue + 1;
        //新建存储空间
        int[] tempArr = new int[num];
        //=========================计数========================
        for (int i = 0; i < arr.Length; i++)
        {
            //此处需要注意，若果直接用tempArr[arr[i]]++;会发生错误，因为数组里的值并不都是从0开始的，因此统一处理为正，也就是与最小值做差，差值+1是因为数组的下标是从0开始的
            tempArr[arr[i].npcId - minvalue]++;
        }
        //====================================================
        for (int j = 1; j < tempArr.Length; j++)
        {
            //该数组里每一项都是前一项+当前项
            tempArr[j] = tempArr[j] + tempArr[j - 1];
        }
        for (int m = arr.Length - 1; m >= 0; m--)
        {
            //此处，同上-，tempArr[arr[m] - min]先进行了--,因为数组下标是从0开始，而计数里第一个数值应该从1开始
            sortarr[tempArr[arr[m].npcId - minvalue] -= 1] = arr[m];
        }
        // Returns a new list in ascending npcId order; equal ids keep their input order.
        return sortarr.ToList();

    }

    /// <summary>
    /// 奖励数据排序
    /// </summary>
    /// <param name="arrylist"></param>
    public static LotteryListData mLotteryCountSort(LotteryListData arrylist)
    {
        // lotterylist refers to the same object as the argument, so the caller's itemlist is
        // replaced by the reordered list.
        LotteryListData lotterylist = arrylist;
        List<LotteryItemData> arrlist = arrylist.itemlist;
        // idlist is shared by the type 3 and type 2 branches, so an itemid seen in one suppresses
        // later entries with the same itemid in either branch.
        List<int> idlist = new List<int>();
        List<LotteryItemData> herolist = new List<LotteryItemData>();
        List<LotteryItemData> equiplist = new List<LotteryItemData>();
        List<LotteryItemData> piecelist = new List<LotteryItemData>();
        List<LotteryItemData> itemlist = new List<LotteryItemData>();
        List<LotteryItemData> goldlist = new List<LotteryItemData>();
        Debug.Log("lottery items count:" + arrlist.Count);
        // Entries are grouped by type: 4 into herolist, 3 into piece, item or equip lists by the
        // item config's type, and 2 into goldlist. Any other type is dropped.
        for (int i = 0; i < arrlist.Count; i++)
        {
            // Type 4 entries are kept without any duplicate check.
            if (arrlist[i].type == 4)
            {
                herolist.Add(arrlist[i]);
                continue;
            }
            else if (arrlist[i].type == 3)
            {
                ItemsData Itemdata = ConfigManager.Instance.ItemsConfigClass.GetItemData(arrlist[i].itemid);
                bool flag = false;
                for (int j = 0; j < idlist.Count; j++)
                {
                    if (idlist.Contains(arrlist[i].itemid))
                    {
                        flag = true;
                        break;
                    }
                }
                if (flag) { continue; }
                // The id is recorded before the config lookup is checked, so an itemid with no
                // config data is skipped here and also for every later entry.
                idlist.Add(arrlist[i].itemid);
                if (Itemdata == null)
                {
                    Debug.Log(arrlist[i].id);
                    continue;
                }
                // Config types 3 and 4 go to pieces, 1 and 5 to items, and 2 to equipment. Any
                // other config type is dropped.
                if (Itemdata.type == 3 || Itemdata.type == 4)
                {
                    piecelist.Add(arrlist[i]);
                    continue;
                }
                if (Itemdata.type == 1 || Itemdata.type == 5)
                {
                    itemlist.Add(arrlist[i]);
                    continue;
                }
                if (Itemdata.type == 2)
                {
                    equiplist.Add(arrlist[i]);
                    continue;
                }
            }
            else if (arrlist[i].type == 2)
            {
                bool flag = false;
                for (int j = 0; j < idlist.Count; j++)
                {
                    if (idlist.Contains(arrlist[i].itemid))
                    {
                        flag = true;
                        break;
                    }
                }
                if (flag) { continue; }
                idlist.Add(arrlist[i].itemid);
                goldlist.Add(arrlist[i]);
                continue;
            }

        }
        Debug.Log("hero count :" + herolist.Count);
        Debug.Log("piece count :" + piecelist.Count);
        Debug.Log("item count :" + itemlist.Count);
        Debug.Log("equip count :" + equiplist.Count);
        Debug.Log("gold count :" + goldlist.Count);
        // Every group except goldlist is sorted ascending by itemid; goldlist keeps input order.
        herolist = LotteryItemSortCount(herolist);
        equiplist = LotteryItemSortCount(equiplist);
        piecelist = LotteryItemSortCount(piecelist);
        itemlist = LotteryItemSortCount(itemlist);
        // Output order is heroes ascending, then equipment and pieces in descending itemid (their
        // loops run backwards), then items ascending, then gold in input order.
        lotterylist.itemlist = new List<LotteryItemData>();
        for (int i = 0; i < herolist.Count; i++)
        {
            lotterylist.itemlist.Add(herolist[i]);
        }
        for (int i = equiplist.Count - 1; i >= 0; i--)
        {
            lotterylist.itemlist.Add(equiplist[i]);
        }
        for (int i = piecelist.Count - 1; i >= 0; i--)
        {
            lotterylist.itemlist.Add(piecelist[i]);
        }
        for (int i = 0; i < itemlist.Count; i++)
        {
            lotterylist.itemlist.Add(itemlist[i]);
        }

        for (int i = 0; i < goldlist.Count; i++)
        {
            lotterylist.itemlist.Add(goldlist[i]);
        }
        return lotterylist;
    }


    /// <summary>
    /// The same counting sort as above, keyed on LotteryItemData.itemid. An empty list is returned
    /// as the same instance, and any other list comes back as a new ascending list.
    /// </summary>
    private static List<LotteryItemData> LotteryItemSortCount(List<LotteryItemData> arrylist)
    {
        #region
        if (arrylist.Count == 0)
        {
            return arrylist;
        }

        LotteryItemData[] arr = arrylist.ToArray();
        LotteryItemData[] sortarr = new LotteryItemData[arr.Length];
        int maxvalue = arr[0].itemid;
        int minvalue = arr[0].itemid;
        //找出数组的最大值和最小值，以便得出存储空间的大小
        foreach (LotteryItemData item in arr)
        {
            if (item.itemid > maxvalue)
            {
                maxvalue = item.itemid;
            }
            if (item.itemid < minvalue)
            {
                minvalue = item.itemid;
            }
        }
        Debug.Log("max :" + maxvalue + "min :" + minvalue);
        //计数数组大小
        int num = maxvalue - minvalue + 1;
        //新建存储空间
        int[] tempArr = new int[num];
        //=========================计数========================
        for (int i = 0; i < arr.Length; i++)
        {
            //此处需要注意，若果直接用tempArr[arr[i]]++;会发生错误，因为数组里的值并不都是从0开始的，因此统一处理为正，也就是与最小值做差，差值+1是因为数组的下标是从0开始的
            tempArr[arr[i].itemid - minvalue]++;
        }
        //====================================================
        for (int j = 1; j < tempArr.Length; j++)
        {
            //该数组里每一项都是前一项+当前项
            tempArr[j] = tempArr[j] + tempArr[j - 1];
        }
        for (int m = arr.Length - 1; m >= 0; m--)
        {
            //此处，同上-，tempArr[arr[m] - min]先进行了--,因为数组下标是从0开始，而计数里第一个数值应该从1开始
            sortarr[tempArr[arr[m].itemid - minvalue] -= 1] = arr[m];
        }
        return sortarr.ToList();
        #endregion
    }



    /// <summary>
    /// 作为提示 ，战力数值图片
    /// </summary>
    public static void SetFightPowerNum(string head, NumHelp num,UISprite[] mNumPic)
    {
        #region
        //先开启所有
        for (int i = mNumPic.Length - 1; i >= 0; i--)
        {
            // Every sprite is shown first so that digits hidden by an earlier call can appear
            // again.
            mNumPic[i].gameObject.SetActive(true);
        }
        //这里先将最高位的0隐藏
        for (int j = mNumPic.Length - 1; j >= 0; j--)
        {
            // Sprite index j shows num.nums[j], where index 0 is the units digit. Leading zeros
            // are hidden from the highest index down until the first nonzero digit. For 305 with 7
            // sprites, indices 6 to 3 are hidden. A value of 0 hides every sprite.
            if (int.Parse(num.nums[j]) == 0)
            {
                mNumPic[j].gameObject.SetActive(false);
            }
            else
            {
                break;
            }
        }
        for (int i = 0; i <= mNumPic.Length - 1; i++)
        {
            if (mNumPic[i].gameObject.activeSelf)
            {
                // The sprite name is the prefix followed by the digit, so prefix "p" and digit 7
                // give "p7".
                mNumPic[i].spriteName = head + num.nums[i];
            }
        }
        #endregion
    }
    /// <summary>
    /// 设置星星
    /// </summary>
    /// <param name="quality"></param>
    public static void SetStarPosition(int quality, Transform mStarTran, int starnum, float distance = 10)
    {
        // The row's children must be named "0", "1", and so on up to starnum − 1. Children with an
        // index below quality are shown and the rest are hidden.
        for (int i = 0; i < starnum; i++)
        {
            if (quality > i)
            {
                mStarTran.FindChild("" + i).gameObject.SetActive(true);
            }
            else
            {
                mStarTran.FindChild("" + i).gameObject.SetActive(false);
            }
        }
        Vector3 localpos = mStarTran.localPosition;
        // x is reset to 0 before the offset is applied, so repeated calls do not add up.
        localpos.x = 0;
        // Each hidden star shifts the row left by distance. For example, starnum 5, quality 3 and
        // distance 10 give x = −20.
        localpos.x -= (starnum - quality) * distance;
        mStarTran.localPosition = localpos;
        mStarTran.gameObject.SetActive(true);
    }


    public static void SetLayer(GameObject go, string layerName)
    {
        
        bool _started = false;
        // An active object is deactivated while its layer changes and reactivated at the end.
        // Objects that were already inactive stay inactive.
        if (go.activeSelf) { go.SetActive(false); _started = true; };

        int layerNum = LayerMask.NameToLayer(layerName);
        Transform t = go.transform;
        go.layer = layerNum;
        if (t.childCount > 0)
        {
            for (int i = 0; i < t.childCount; i++)
            {
                // Recursion applies the same layer to every descendant. Each descendant also goes
                // through its own deactivate and reactivate step.
                SetLayer(t.GetChild(i).gameObject, layerName);
            }
        }
        if (_started) { go.SetActive(true); }
    }



    public static void SetWhiteBlackBtn(int type, UISprite btnspirt)
    {
        // Type 0 and type 1 each choose a text sprite; any other type keeps the current sprite.
        if (type == 0)//领取
        {
            btnspirt.spriteName = "lingqutxt";
        }
        else if (type == 1)//购买
        {
            btnspirt.spriteName = "goumaitxt";
        }
        // Resizes the sprite to its pixel size in every case, including when no sprite was chosen.
        btnspirt.MakePixelPerfect();
    }
}
