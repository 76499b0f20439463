/*
 * Parses babycatch_conf once into BabyCatchData keyed by id, keeping baby, cost and paycode as raw
 * strings for callers to interpret; lookups trigger the parse on first use.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// 战斗胜利后抓宝宝的配置，id为关卡baby_catch指向的宝宝（hero_conf的id）
/// </summary>
public class BabyCatchConfigVO : BaseConfigVO
{
    public string XmlName = "babycatch_conf";


    private string mDebugPath = "force/config/babycatch_conf";

    public BabyCatchConfigVO()
    {

    }

    public string Data
    {
        set
        {
            // In resource-debug mode the passed value is ignored and the bundled text asset is
            // read.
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
    private Dictionary<int, BabyCatchData> mLocalDic;
    public override void Config()
    {
        if (!LocalConfiged)
        {
            mLocalDic = new Dictionary<int, BabyCatchData>();

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(mData);

            XmlNodeList nodeList = xmlDoc.SelectNodes("config/field");
            foreach (XmlNode node in nodeList)
            {
                BabyCatchData vo = new BabyCatchData();
                // The id must be an integer and unique, otherwise int.Parse or Add throws and the
                // parse is abandoned.
                int id = int.Parse(node.Attributes.GetNamedItem("id").Value);
                vo.baby = node.Attributes.GetNamedItem("baby").Value;
                vo.cost = node.Attributes.GetNamedItem("cost").Value;
                vo.paycode = node.Attributes.GetNamedItem("paycode").Value;
                mLocalDic.Add(id, vo);
            }
            LocalConfiged = true;
        }
    }

    public BabyCatchData GetData(int id)
    {
        if (!LocalConfiged)
        {
            Config();
        }
        // Unknown ids return null.
        if (mLocalDic.ContainsKey(id))
            return mLocalDic[id];

        return null;
    }
}
