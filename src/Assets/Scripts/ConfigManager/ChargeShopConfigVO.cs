/*
 * Parses chargeshop_conf once into ChargeShopData per id and an id list in table order; lookups
 * trigger the parse on first use, and GetAllGiftShopId hands out a fresh copy of that list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// 礼包商店配置：商店里的礼包页签，按表中顺序；id同charge_conf的礼包id
/// </summary>
public class ChargeShopConfigVO : BaseConfigVO
{
    public string XmlName = "chargeshop_conf";


    private string mDebugPath = "force/config/chargeshop_conf";

    public ChargeShopConfigVO()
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
    private Dictionary<int, ChargeShopData> mLocalDic;
    /// <summary>
    /// Ids in table order; each appears once because a duplicate makes Add throw before it is
    /// listed.
    /// </summary>
    private List<int> mIdList;
    public override void Config()
    {
        if (!LocalConfiged)
        {
            mLocalDic = new Dictionary<int, ChargeShopData>();
            mIdList = new List<int>();

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(mData);

            XmlNodeList nodeList = xmlDoc.SelectNodes("config/field");
            foreach (XmlNode node in nodeList)
            {
                ChargeShopData vo = new ChargeShopData();
                int id = int.Parse(node.Attributes.GetNamedItem("id").Value);
                vo.name = node.Attributes.GetNamedItem("name").Value;
                // The purchnum attribute is stored in the Ipurchnum field as an int.
                vo.Ipurchnum = int.Parse(node.Attributes.GetNamedItem("purchnum").Value);
                vo.payid = node.Attributes.GetNamedItem("payid").Value;
                mLocalDic.Add(id, vo);
                mIdList.Add(id);
            }
            LocalConfiged = true;
        }
    }

    public ChargeShopData GetChargeShopData(int id)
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

    /// <summary>
    /// 所有礼包id（新列表，按表中顺序）
    /// </summary>
    public List<int> GetAllGiftShopId()
    {
        if (!LocalConfiged)
        {
            Config();
        }
        return new List<int>(mIdList);
    }
}
