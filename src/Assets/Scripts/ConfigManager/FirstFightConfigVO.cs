/*
 * Parses firstfight_conf XML into FirstFightData entries keyed by index. Each entry lists guide
 * heroes, a baby id, an item string and story ids. Config decodes the pipe-separated heroes
 * attribute and the comma-separated story attribute, and GetData runs Config on first use.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Xml;
/**<新手引导的战斗*/
public class FirstFightConfigVO : BaseConfigVO
{
    public string XmlName = "firstfight_conf";


    private string mDebugPath = "force/config/firstfight_conf";

    public FirstFightConfigVO()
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
    private Dictionary<int, FirstFightData> mLocalDic;
    public override void Config()
    {
        if (!LocalConfiged)
        {
            mLocalDic = new Dictionary<int, FirstFightData>();

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(mData);

            XmlNodeList nodeList = xmlDoc.SelectNodes("config/fightdata/field");
            foreach (XmlNode node in nodeList)
            {
                FirstFightData vo=new FirstFightData();
                vo.storys = new List<int>();
                vo.mHeros = new List<UserGuideHero>();

                string sheros = node.Attributes.GetNamedItem("heros").Value;

                // heros is a list of "npcid-level-formation" groups joined by '|'; for example
                // "101-5-1|102-3-2" yields two heroes, the first with npcid 101, level 5 and
                // formation 1. A group with fewer than three parts throws.
                string[] shero = sheros.Split(new char[] { '|' });
                foreach (string s in shero)
                {
                    UserGuideHero his=new UserGuideHero();
                    string[] objs = s.Split(new char[] { '-' });
                    his.npcid = int.Parse(objs[0]);
                    his.level= int.Parse(objs[1]);
                    his.formation=int.Parse(objs[2]);
                    vo.mHeros.Add(his);
                }

                int index = int.Parse(node.Attributes.GetNamedItem("index").Value);
                int baby = int.Parse(node.Attributes.GetNamedItem("baby").Value);
                string sitem = node.Attributes.GetNamedItem("item").Value;
                vo.index = index;
                vo.babyid= baby;
                vo.item=sitem;
                //StroyId
                string sstorys= node.Attributes.GetNamedItem("story").Value;
                // The shero array is reused for story ids: a comma list such as "3,4" gives [3,
                // 4]. An empty attribute splits to one empty string, which int.Parse rejects with
                // FormatException.
                shero = sstorys.Split(new char[] { ',' });
                foreach (string s in shero)
                {
                    vo.storys.Add(int.Parse(s));
                }
                
                // Add throws on a repeated index.
                mLocalDic.Add(index, vo);
            }
            LocalConfiged = true;
        }
    }

    public FirstFightData GetData(int index)
    {
        if (!LocalConfiged)
        {
            Config();
        }
        // No ContainsKey check is made here, so an index absent from the file throws
        // KeyNotFoundException instead of returning null.
        return mLocalDic[index];
    }

}

public class FirstFightData
{
    public int index;
    public List<UserGuideHero> mHeros; 
    public int babyid;
    public string item;  //道具
    public List<int> storys;
}

/// <summary>
/// One hero decoded from a group of the heros attribute.
/// </summary>
public class UserGuideHero
{
    public int npcid;
    public int level;
    public int formation;
}
