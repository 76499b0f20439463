/*
 * Reads cost_conf XML into GiftCostData records keyed by their id attribute, with sale parsed as
 * an invariant-culture float. GetData runs Config on first use and returns null for an unknown id.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Xml;

/// <summary>
/// 商品类型
/// </summary>
public class CostConfigVO : BaseConfigVO
{
    public string XmlName = "cost_conf";


    private string mDebugPath = "force/config/cost_conf";

    public CostConfigVO()
    {
        
    }

    /// <summary>
    /// When ResDebug is on, the passed value is ignored and the text comes from mDebugPath instead.
    /// </summary>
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
    private Dictionary<string, GiftCostData> mLocalDic;
    public override void Config()
    {
        if (!LocalConfiged)
        {
            mLocalDic = new Dictionary<string, GiftCostData>();

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(mData);

            XmlNodeList nodeList = xmlDoc.SelectNodes("config/field");
            foreach (XmlNode node in nodeList)
            {
                string showPay = node.Attributes.GetNamedItem("id").Value;
                string sname = node.Attributes.GetNamedItem("name").Value;
                // InvariantCulture parses "12.5" with a dot decimal separator whatever the device
                // locale; the float is widened to double when stored in sale.
                float sale = float.Parse(node.Attributes.GetNamedItem("sale").Value, System.Globalization.CultureInfo.InvariantCulture);
                GiftCostData vo = new GiftCostData();
                vo.name = sname;
                vo.showPay = showPay;
                vo.sale = sale;
                // Add throws on a repeated id, so ids must be unique in the file.
                mLocalDic.Add(showPay, vo);
            }
            // Set after the loop so later GetData calls skip re-parsing.
            LocalConfiged = true;
        }
    }

    public GiftCostData GetData(string id)
    {
        if (!LocalConfiged)
        {
            Config();
        }
        if (mLocalDic.ContainsKey(id))
            return mLocalDic[id] as GiftCostData;

        return null;
    }


}

public class GiftCostData
{
    public string name;
    public string showPay;
    public double sale; //折扣	整型	1-100，可以为小数点，扣多少块钱
}
