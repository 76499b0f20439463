/*
 * Parses the compose configuration XML into two recipe lists: one from config/hero/field nodes and
 * one from config/eqpt/field nodes. They are filed under the ComposeType constants 0 and 1.
 * ConfigManager passes in the raw text through the write-only Data property. Config then builds
 * ComposeData entries, each with an index, an id and a stuff list decoded from a comma-and-dash
 * string. GetComposemData returns the list for a type, running Config first while LocalConfiged is
 * false.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Xml;

public class ComposeConfigVO : BaseConfigVO
{
	/// <summary>
	/// Key that ConfigManager looks up in its text dictionary to find this file's XML.
	/// </summary>
	public string XmlName = "compose_conf";


    private string mDebugPath = "force/config/compose_conf";

    public ComposeConfigVO()
    {

    }

    /// <summary>
    /// Write-only input. When IResManager.ResDebug is on, the passed value is ignored and the text
    /// is loaded from mDebugPath through Resources.Load; otherwise the passed string is stored for
    /// Config to parse.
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
    /// <summary>
    /// Maps a ComposeType constant to its recipe list; it is rebuilt from scratch each time Config
    /// parses.
    /// </summary>
    private Dictionary<int, ComposeListData> mLocalDic;
    public override void Config()
    {
        if (!LocalConfiged)
        {
            mLocalDic = new Dictionary<int, ComposeListData>();
            XmlDocument xmlDoc = new XmlDocument();
            // LoadXml throws on null or malformed text, so Data must hold valid XML before Config
            // runs.
            xmlDoc.LoadXml(mData);

            string sstuff = string.Empty;

            string[] stuffs = null;
            string[] items = null;

            XmlNodeList nodeList1 = xmlDoc.SelectNodes("config/hero/field");
        
            ComposeListData mHeroComposeListData = new ComposeListData();
            mHeroComposeListData.ComposeList = new List<ComposeData>();
            foreach (XmlNode node in nodeList1)
            {
                ComposeData mdata = new ComposeData();
                mdata.mStuffs = new List<ComposeStuff>();
                // GetNamedItem returns null for a missing attribute, so an absent index, id or
                // stuff attribute throws on .Value, and a non-integer value makes int.Parse throw.
                mdata.index = int.Parse(node.Attributes.GetNamedItem("index").Value);
                mdata.id = int.Parse(node.Attributes.GetNamedItem("id").Value);
                sstuff = node.Attributes.GetNamedItem("stuff").Value;
                // stuff is a comma-separated list of "type-id" pairs; for example "1-1001,2-2005"
                // gives two ComposeStuff entries, type 1 with id 1001 and type 2 with id 2005.
                stuffs = sstuff.Split(new char[] { ',' });
                for (int i = 0; i < stuffs.Length; i++)
                {
                    // Each pair needs at least two dash-separated integers: parts after the second
                    // are ignored, and fewer than two throws IndexOutOfRangeException.
                    items = stuffs[i].Split(new char[] { '-' });

                    ComposeStuff mCoreStuff = new ComposeStuff();
                    mCoreStuff.type = int.Parse(items[0]);
                    mCoreStuff.id = int.Parse(items[1]);

                    mdata.mStuffs.Add(mCoreStuff);

                }
                mHeroComposeListData.ComposeList.Add(mdata);
            }
            // Equipment recipes are parsed exactly like the hero block above, into a separate
            // list.
            XmlNodeList nodeList2 = xmlDoc.SelectNodes("config/eqpt/field");

            ComposeListData mEquitComposeListData = new ComposeListData();
            mEquitComposeListData.ComposeList = new List<ComposeData>();
            foreach (XmlNode node in nodeList2)
            {
                ComposeData mdata = new ComposeData();
                mdata.mStuffs = new List<ComposeStuff>();
                mdata.index = int.Parse(node.Attributes.GetNamedItem("index").Value);
                mdata.id = int.Parse(node.Attributes.GetNamedItem("id").Value);
                sstuff = node.Attributes.GetNamedItem("stuff").Value;
                stuffs = sstuff.Split(new char[] { ',' });
                for (int i = 0; i < stuffs.Length; i++)
                {
                    items = stuffs[i].Split(new char[] { '-' });

                    ComposeStuff mCoreStuff = new ComposeStuff();
                    mCoreStuff.type = int.Parse(items[0]);
                    mCoreStuff.id = int.Parse(items[1]);

                    mdata.mStuffs.Add(mCoreStuff);

                }
                mEquitComposeListData.ComposeList.Add(mdata);
            }

            // Dictionary.Add throws on an existing key, which is why both lists go into the
            // mLocalDic freshly created at the top of this method.
            mLocalDic.Add(ComposeType.HeroCompose, mHeroComposeListData);
            mLocalDic.Add(ComposeType.EquitCompose, mEquitComposeListData);
        }
    }

    /// <summary>
    /// Returns the list for HeroCompose or EquitCompose, and null for any other type value.
    /// </summary>
    public ComposeListData GetComposemData(int type)
    {
        if (!LocalConfiged)
        {
            Config();
        }

        if (mLocalDic.ContainsKey(type))
            return mLocalDic[type] as ComposeListData;

        return null;
    }

}

public class ComposeListData
{
    public List<ComposeData> ComposeList;
}



public class ComposeData
{
    public int index;
    public int id;
    public List<ComposeStuff> mStuffs;
}

/// <summary>
/// One ingredient decoded from a "type-id" pair of the stuff attribute.
/// </summary>
public class ComposeStuff
{
    public int type;
    public int id;
}


/// <summary>
/// Keys of mLocalDic and the values callers pass to GetComposemData.
/// </summary>
public class ComposeType
{
    public const int HeroCompose = 0;
    public const int EquitCompose=1;
}
