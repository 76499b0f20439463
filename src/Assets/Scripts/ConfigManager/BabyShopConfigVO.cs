/*
 * Parses babyshop_conf once into a list of hero id and VIP level pairs in table order, with no
 * key, and hands callers copies of that list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// VIP宝宝配置：每个VIP等级送的宝宝，按表中顺序排列
/// </summary>
public class BabyShopConfigVO : BaseConfigVO
{
    public string XmlName = "babyshop_conf";


    private string mDebugPath = "force/config/babyshop_conf";

    public BabyShopConfigVO()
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
    private List<BabyShopData> mLocalList;
    public override void Config()
    {
        if (!LocalConfiged)
        {
            mLocalList = new List<BabyShopData>();

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(mData);

            XmlNodeList nodeList = xmlDoc.SelectNodes("config/field");
            foreach (XmlNode node in nodeList)
            {
                BabyShopData vo = new BabyShopData();
                vo.heroid = int.Parse(node.Attributes.GetNamedItem("heroid").Value);
                vo.viplevel = int.Parse(node.Attributes.GetNamedItem("viplevel").Value);
                // Rows are neither deduplicated nor sorted; two rows with the same VIP level both
                // stay.
                mLocalList.Add(vo);
            }
            LocalConfiged = true;
        }
    }

    /// <summary>
    /// 所有宝宝（新列表，按表中顺序）
    /// </summary>
    public List<BabyShopData> GetAllBaby()
    {
        if (!LocalConfiged)
        {
            Config();
        }
        // A new list each call, so callers may add, remove or sort without altering the cached
        // one.
        return new List<BabyShopData>(mLocalList);
    }
}
