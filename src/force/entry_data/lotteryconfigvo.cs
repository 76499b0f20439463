/*
 * Parses the lottery XML into two tables. The first holds pools from config/pool, keyed by pool
 * id, each with a total degree and its child item rows. The second holds reward rows from
 * config/lotteryreward/field, keyed by id. Config runs once behind LocalConfiged, and each getter
 * calls it on demand, so Data must be set before the first lookup. Reward rows are chosen by a
 * count threshold, with mLastItem as the fallback.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
public class LotteryConfigVO : BaseConfigVO {


	public string XmlName = "lottery_conf";
    string mDebugPath = "force/config/lottery_conf";

    private string mData;
    public string Data
    {
        set
        {
            if (IResManager.ResDebug)
            {
                TextAsset xmlText = Resources.Load(mDebugPath, typeof(TextAsset)) as TextAsset;
                mData = xmlText.text;
            }
            else
            {
                mData = value;
            }
        }
    }

    /// <summary>
    /// Pools keyed by the pool element's id attribute.
    /// </summary>
    private Dictionary<int,LotteryListData> mLocalDic;

    /// <summary>
    /// Reward rows keyed by id; Add throws on a repeated id.
    /// </summary>
    private Dictionary<int, LotteryRewardData> mLocalDic2;
    /// <summary>
    /// Fallback reward row. At load it is set to the entry whose id equals the number of reward
    /// rows: for example, ids 1 to 6 give a Count of 6, so the id-6 row is picked. If no row has
    /// that id, the indexer throws and the load stops before LocalConfiged is set.
    /// </summary>
    private LotteryRewardData mLastItem;
    public LotteryConfigVO()
    {
        
    }

    public override void Config() {
        if (!LocalConfiged)
        {
            mLocalDic = new Dictionary<int, LotteryListData>();
            mLocalDic2 = new Dictionary<int, LotteryRewardData>();

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(mData);

            //---- 池 start

            XmlNodeList subNodeListToolitem = xmlDoc.SelectNodes("config/pool");
            foreach (XmlNode lvNode in subNodeListToolitem)
            {
                LotteryListData baodi = new LotteryListData();
                baodi.itemlist = new List<LotteryItemData>();
                int _id = int.Parse(lvNode.Attributes.GetNamedItem("id").Value);
                int _degree = int.Parse(lvNode.Attributes.GetNamedItem("total_degree").Value);
				
                
                baodi.id = _id;
                // total_degree and each item's degree are stored exactly as parsed; this parser
                // does not relate them.
                baodi.totaldegree = _degree;
                // Every child of a pool element is read as an item row and must carry all five
                // attributes.
                XmlNodeList nodeList = lvNode.ChildNodes;

                //循环遍历一级节点 
                foreach (XmlNode node in nodeList)
                {
                    //实例化需要获取的数据
                    LotteryItemData data = new LotteryItemData();


                    //获取node的属性  
                    int kid = int.Parse(node.Attributes.GetNamedItem("id").Value);
                    int itemid = int.Parse(node.Attributes.GetNamedItem("itemid").Value);
                    int type = int.Parse(node.Attributes.GetNamedItem("type").Value);
                    int num = int.Parse(node.Attributes.GetNamedItem("num").Value);
                    int degree = int.Parse(node.Attributes.GetNamedItem("degree").Value);

                    data.id = kid;
                    data.type = type;
                    data.num = num;
                    data.degree = degree;
                    data.itemid = itemid;
                   

                    baodi.itemlist.Add(data);
                }
                // A repeated pool id makes Add throw.
                mLocalDic.Add(_id, baodi);
            }

            //---- 池 end
            //---- 物品表 start 双色球抽奖道具


            XmlNodeList ItemsListToolitem = xmlDoc.SelectNodes("config/lotteryreward/field");
            foreach (XmlNode lvNode in ItemsListToolitem)
            {
                LotteryRewardData itemdata = new LotteryRewardData();
                int _id = int.Parse(lvNode.Attributes.GetNamedItem("id").Value);
                int itemid = int.Parse(lvNode.Attributes.GetNamedItem("itemid").Value);
                int type = int.Parse(lvNode.Attributes.GetNamedItem("type").Value);
                int num = int.Parse(lvNode.Attributes.GetNamedItem("num").Value);
                int count = int.Parse(lvNode.Attributes.GetNamedItem("count").Value);
                int poolid = int.Parse(lvNode.Attributes.GetNamedItem("poolid").Value);
                

                itemdata.id = _id;
                itemdata.itemid = itemid;
                itemdata.type = type;
                itemdata.num = num;
                itemdata.cout = count;
                itemdata.poolid = poolid;

                mLocalDic2.Add(_id, itemdata);
            }
            mLastItem = mLocalDic2[mLocalDic2.Count] ;
            //---- 物品表 end

            this.LocalConfiged = true;
        }
    }

    /// <summary>
    /// Returns the first reward row, in the dictionary's enumeration order, whose cout is at least
    /// the given count. For example, if the rows enumerate with cout 10, 30 and 50, a count of 25
    /// returns the 30 row, a count of 50 returns the 50 row, and a count of 60 matches nothing and
    /// falls back to mLastItem.
    /// </summary>
    public LotteryRewardData GetNestRewardItem(int cout)
    {


        if (!LocalConfiged)
        {
            Config();
        }

        
        LotteryRewardData item = null;

        foreach (LotteryRewardData lrd in mLocalDic2.Values)
        {
            if (lrd.cout >= cout)
            {
                item = lrd;
                break;
            }
        }
        if (item == null)
        {
            item = mLastItem;
        }
        return item;
    }
    /// <summary>
    /// Logs the fallback row's id at error level on every call, then returns that row.
    /// </summary>
    public LotteryRewardData GetLastRewardItem()
    {
        if (!LocalConfiged)
        {
            Config();
        }

        Debug.LogError(mLastItem.id);
        return mLastItem;
    }
    public LotteryListData GetDataList(int id)
    {
        if (!LocalConfiged)
        {
            Config();
        }

        if (mLocalDic.Keys.Contains(id) )
        {
            return mLocalDic[id];
        }
        return null;
    }
    /// <summary>
    /// Returns the pool whose id is 0, or null when the config defines no such pool.
    /// </summary>
    public LotteryListData GetDataFirst()
    {
        if (!LocalConfiged)
        {
            Config();
        }

        if (  mLocalDic.Keys.Contains(0))
        {
            return mLocalDic[0];
        }
        return null;
    }
}

/// <summary>
/// itemlist keeps the pool's child rows in document order.
/// </summary>
public class LotteryListData
{
    public int id;

    public int totaldegree;

    public List<LotteryItemData> itemlist;

}

public class LotteryRewardData
{
    public int id;
    /// <summary>
    /// Stored as parsed; nothing in this class resolves it to a pool.
    /// </summary>
    public int poolid;

    /// <summary>
    /// Holds the XML count attribute; GetNestRewardItem compares against this threshold.
    /// </summary>
    public int cout;

    public int num;

    public int itemid;
    public int type;
}
public class LotteryItemData
{
    public int id;
    public int itemid;
    public int type;
    public int num;
    public int degree;
}
