/*
 * Parses the VIP XML into two lookups: reward rows from config/vip/item keyed by a "vip-id"
 * string, and per-level price rows from config/desc/des keyed by vip level. Data must be set
 * first, because GetVipData and GetRewardInfoData run Config lazily on first use and Config parses
 * what Data stored.
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

public class VipConfigVO:BaseConfigVO
{
    private string mData;
    private Dictionary<string ,VipData> mLocalDic;
    private Dictionary<int,RewardInfoData> mLocalDic2;

    public string XmlName = "vip_conf";
    private string mDebugPath = "force/config/vip_conf";

    public string Data
    {
        set
        {
            if (IResManager.ResDebug)
            {
                TextAsset asset = (TextAsset)Resources.Load(mDebugPath, typeof(TextAsset));
                mData = asset.text;
            }
            else
            {
                mData = value;
            }
        }
    }

   
    public override void Config()
    {
        if (!this.LocalConfiged)
        {
            //初始化
            mLocalDic = new Dictionary<string, VipData>();
            mLocalDic2 = new Dictionary<int, RewardInfoData>();

            XmlDocument xd = new XmlDocument();
            xd.LoadXml(mData);

            XmlNodeList list = xd.SelectNodes("config/vip/item");
            foreach (XmlNode xn1 in list)
            {
                VipData g = new VipData();
                g.item1 = int.Parse(xn1.Attributes.GetNamedItem("item1").Value);
                g.num = int.Parse(xn1.Attributes.GetNamedItem("num").Value);
                g.vip = int.Parse(xn1.Attributes.GetNamedItem("vip").Value);
                g.id = int.Parse(xn1.Attributes.GetNamedItem("id").Value);
               
                // This is a composite key: vip 3 and id 2 give "3-2". GetVipData expects callers
                // to build the same string, and a repeated pair makes Add throw.
                string key = g.vip + "-"+ g.id;
                mLocalDic.Add(key,g);
            }
            

            list = xd.SelectNodes("config/desc/des");
            foreach (XmlNode xn1 in list)
            {
                RewardInfoData g = new RewardInfoData();
                g.vip = int.Parse(xn1.Attributes.GetNamedItem("vip").Value);
                g.payid = xn1.Attributes.GetNamedItem("payid").Value;
                g.money = int.Parse(xn1.Attributes.GetNamedItem("money").Value);
                g.desc = xn1.Attributes.GetNamedItem("des1").Value;

                // Add throws on a repeated vip level, so each level appears once in config/desc.
                mLocalDic2.Add(g.vip, g);
            }

            LocalConfiged = true;
        }
    }

    public VipData GetVipData(string reward)
    {
        if (!LocalConfiged)
        {
            Config();
        }


        if (mLocalDic.ContainsKey(reward))
        {
            return mLocalDic[reward];
        }
        return null;
    }

    public RewardInfoData GetRewardInfoData(int vip)
    {
        if (!LocalConfiged)
        {
            Config();
        }


        if (mLocalDic2.ContainsKey(vip))
        {
            return mLocalDic2[vip];
        }
        return null;
    }

    public int GetVipUpCostMonwy(int level)
    {
        int vipUpMoney = 0;
        RewardInfoData data= null;
        // Walks levels upward from 1, keeps the money of the last level found, and stops at the
        // first gap. With levels 1 to 3 configured, level 5 returns level 3's money; level 0 or a
        // missing level 1 returns 0.
        for (int i = 1; i <= level; i++)
        {
            data = GetRewardInfoData(i);
            if (data == null)
                break;

            vipUpMoney = data.money;
        }

        return vipUpMoney;
    }
    public int GetVipUpMoney(int level)
    {
        int vipUpMoney = 0;
        // Reads the table directly without the lazy Config call, so Config must have run first.
        // Keys are unique, so at most one row matches, and 0 means the level is not configured.
        foreach (RewardInfoData data in mLocalDic2.Values)
        {
            if (level == data.vip)
            {
                vipUpMoney = data.money;
            }
        }

        return vipUpMoney;
    }

}

public class VipData
{
    public int id;
    public int item1;
    public int num;
    public int vip;
}

public class RewardInfoData
{
    public int vip;
    public string payid;
    public int money;
    public string desc;
}
