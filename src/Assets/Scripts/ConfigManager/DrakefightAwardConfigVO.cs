/*
 * Parses drakefightAward_conf XML into two collections: AwardData records from config/award/field
 * keyed by id, and a list of WinAward item strings from config/winAward/field. Config fills both
 * and sets LocalConfiged. getShopsData runs Config when needed and returns null for an unknown id.
 * getWinAwardlist and GetAllAwardData read the collections directly, so Config must already have
 * run before they are called.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Xml;

public class DrakefightAwardConfigVO : BaseConfigVO
{
    public string XmlName = "drakefightAward_conf";


    private string mDebugPath = "force/config/drakefightAward_conf";

    public DrakefightAwardConfigVO()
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
    private Dictionary<int, AwardData> mLocaDic;
    private List<WinAward> mWinAwardList;
    public override void Config()
    {
        if (!LocalConfiged)
        {
            mLocaDic = new Dictionary<int, AwardData>();
            mWinAwardList = new List<WinAward>();
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(mData);

            XmlNodeList nodeList = xmlDoc.SelectNodes("config/award/field");

            foreach (XmlNode node in nodeList)
            {
                AwardData vo = new AwardData();
                vo.id = int.Parse(node.Attributes.GetNamedItem("id").Value);
                // decs, condition and item are kept as raw attribute strings; no further splitting
                // happens here.
                vo.decs = node.Attributes.GetNamedItem("decs").Value;
                vo.condition = node.Attributes.GetNamedItem("condition").Value;
                vo.item = node.Attributes.GetNamedItem("item").Value;
                // Add throws on a repeated id, so award ids must be unique.
                mLocaDic.Add(vo.id, vo);
            }

            XmlNodeList nodeList1 = xmlDoc.SelectNodes("config/winAward/field");
            foreach (XmlNode node in nodeList1)
            {
                WinAward vo = new WinAward();
                vo.item = node.Attributes.GetNamedItem("item").Value;

                // Entries keep the document order of the winAward fields.
                mWinAwardList.Add(vo);
            }
            LocalConfiged = true;
        }
    }

    /// <summary>
    /// Returns the internal list itself, so changes made by a caller show up in later calls.
    /// </summary>
    public List<WinAward> getWinAwardlist()
    {
        return mWinAwardList;
    }

    public AwardData getShopsData(int id)
    {
        if (!LocalConfiged)
        {
            Config();
        }
        if (mLocaDic.ContainsKey(id))
            return mLocaDic[id] as AwardData;

        return null;
    }

    /// <summary>
    /// Copies the values into a new list, so callers can change it without touching mLocaDic; the
    /// order is the dictionary's enumeration order.
    /// </summary>
    public List<AwardData> GetAllAwardData()
    {
        List<AwardData> mlist = new List<AwardData>();
        foreach (AwardData data in mLocaDic.Values)
        {
            mlist.Add(data);
        }

        return mlist;
    }
}

public class AwardData
{
    public int id;
    public string decs;
    public string condition;
    public string item;
}

public class WinAward
{
    public string item;
}
