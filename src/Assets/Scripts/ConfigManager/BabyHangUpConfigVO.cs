/*
 * Parses babyhangup_conf once into a dictionary plus an id list in table order. GetData looks up
 * one scene; GetAllBabyHangup walks the ids in order and pairs each with the main role's record,
 * creating and handing to the role an empty record for any scene it lacks, so calling it changes
 * the role's data.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// 宝宝挂机场景配置
/// </summary>
public class BabyHangUpConfigVO : BaseConfigVO
{
    public string XmlName = "babyhangup_conf";


    private string mDebugPath = "force/config/babyhangup_conf";

    public BabyHangUpConfigVO()
    {

    }

    public string Data
    {
        set
        {
            if (IResManager.ResDebug)
            {
                TextAsset ta = Resources.Load(mDebugPath, typeof(TextAsset)) as TextAsset;
                mData = ta.text;
            }
            else
                mData = value;
        }
    }

    private string mData;
    private Dictionary<int, BabyHangupData> mLocalDic;
    private List<int> mIdList;  //场景id，按表中顺序
    public override void Config()
    {
        if (!LocalConfiged)
        {
            mLocalDic = new Dictionary<int, BabyHangupData>();
            mIdList = new List<int>();

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(mData);

            XmlNodeList nodeList = xmlDoc.SelectNodes("config/field");
            foreach (XmlNode node in nodeList)
            {
                BabyHangupData vo = new BabyHangupData();
                int id = int.Parse(node.Attributes.GetNamedItem("id").Value);
                vo.name = node.Attributes.GetNamedItem("name").Value;
                vo.picpath = node.Attributes.GetNamedItem("picpath").Value;
                vo.cd = int.Parse(node.Attributes.GetNamedItem("cd").Value);
                vo.pricetype = int.Parse(node.Attributes.GetNamedItem("pricetype").Value);
                vo.pricenum = int.Parse(node.Attributes.GetNamedItem("pricenum").Value);
                vo.pricepay = node.Attributes.GetNamedItem("pricepay").Value;
                vo.cleantype = int.Parse(node.Attributes.GetNamedItem("cleantype").Value);
                // cleannum is the only float, read with the invariant culture; pricepay, reward,
                // fixreward and currencyreward stay unparsed strings.
                vo.cleannum = float.Parse(node.Attributes.GetNamedItem("cleannum").Value, System.Globalization.CultureInfo.InvariantCulture);
                vo.reward = node.Attributes.GetNamedItem("reward").Value;
                vo.fixreward = node.Attributes.GetNamedItem("fixreward").Value;
                vo.currencyreward = node.Attributes.GetNamedItem("currencyreward").Value;
                mLocalDic.Add(id, vo);
                // Added after the dictionary Add, so a duplicate id throws before the list gets a
                // second entry.
                mIdList.Add(id);
            }
            LocalConfiged = true;
        }
    }

    public BabyHangupData GetData(int id)
    {
        if (!LocalConfiged)
        {
            Config();
        }
        if (mLocalDic.ContainsKey(id))
            return mLocalDic[id];

        return null;
    }

    /// <summary>
    /// 所有挂机场景，每个场景带上玩家的挂机记录；
    /// 玩家还没有的场景给一条未拥有的记录并交给玩家保存，购买后写入数据库
    /// </summary>
    public List<BabyHangupObj> GetAllBabyHangup()
    {
        if (!LocalConfiged)
        {
            Config();
        }
        RoleObject role = ServiceManager.ServiceScene.GetMainRole();
        List<BabyHangupObj> list = new List<BabyHangupObj>();
        for (int i = 0; i < mIdList.Count; i++)
        {
            BabyHangupObj obj = null;
            // When the role has no hangup collection, GetBabyHangup is not called and every scene
            // gets a new record.
            if (role.GetBabyHangups() != null)
            {
                obj = role.GetBabyHangup(mIdList[i]);
            }
            if (obj == null)
            {
                // New record for this scene id with the other five values 0; the same object is
                // handed to the role and returned in the list.
                obj = new BabyHangupObj(mIdList[i], 0, 0, 0, 0, 0);
                role.AddBabyHangUp(obj);
            }
            list.Add(obj);
        }
        // The list always has one entry per configured scene, in table order.
        return list;
    }
}
