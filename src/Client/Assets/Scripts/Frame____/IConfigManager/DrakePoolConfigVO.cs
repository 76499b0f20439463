/*
 * Parses the drake pool XML into two lookups: per-type item lists from config/type with their item
 * children, and per-id baby stats from config/drakeBaby/field. Data must be set before the first
 * lookup, because both getters call Config lazily and Config parses whatever string Data stored.
 * Config parses only once, since LocalConfiged stops later calls from parsing again. The three
 * classes at the end are plain records filled by that parse.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using UnityEngine;

public class DrakePoolConfigVO : BaseConfigVO
{
    private string mData;
    private Dictionary<int, DrakeListData> mLocalDic;
    private Dictionary<int, DrakeBabyData> mLocalDic2;
    private List<DrakeListData> mDrakeListData;

    public string XmlName = "drakePool_conf";
    private string mDebugPath = "force/config/drakePool_conf";

    public string Data
    {
        // In resource debug mode the assigned value is ignored, and the text comes from the
        // bundled asset at mDebugPath instead.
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
        // A missing attribute or a non-integer value throws part way through. LocalConfiged then
        // stays false, so the next getter rebuilds every collection and parses again from the
        // start.
        if (!this.LocalConfiged)
        {
            //初始化
            mLocalDic = new Dictionary<int, DrakeListData>();
            mLocalDic2 = new Dictionary<int, DrakeBabyData>();
            mDrakeListData = new List<DrakeListData>();

            XmlDocument xd = new XmlDocument();
            xd.LoadXml(mData);

            XmlNodeList list = xd.SelectNodes("config/type");
            foreach (XmlNode xn1 in list)
            {
                DrakeListData data = new DrakeListData();
                data.itemlist = new List<DrakeItemData>();
                int id = int.Parse(xn1.Attributes.GetNamedItem("id").Value);
                string desc = xn1.Attributes.GetNamedItem("desc").Value;
                int grade = int.Parse(xn1.Attributes.GetNamedItem("grade").Value);
                data.id = id;
                data.desc = desc;
                data.grade = grade;

                XmlNodeList listItem = xn1.ChildNodes;
                // Every child node of a type element is read as an item, so each one must carry
                // index and stuff attributes; items keep their document order.
                foreach (XmlNode node in listItem)
                {
                    DrakeItemData itemData = new DrakeItemData();
                    int index = int.Parse(node.Attributes.GetNamedItem("index").Value);
                    string stuff = node.Attributes.GetNamedItem("stuff").Value;
                    itemData.index = index;
                    itemData.stuff = stuff;
                    data.itemlist.Add(itemData);
                }
                mDrakeListData.Add(data);
            }


            XmlNodeList list2 = xd.SelectNodes("config/drakeBaby/field");
            foreach (XmlNode xn1 in list2)
            {
                DrakeBabyData data = new DrakeBabyData();
                int id = int.Parse(xn1.Attributes.GetNamedItem("id").Value);
                int Attack = int.Parse(xn1.Attributes.GetNamedItem("Attack").Value);
                int AttackInc = int.Parse(xn1.Attributes.GetNamedItem("AttackInc").Value);
                string Icon = xn1.Attributes.GetNamedItem("Icon").Value;
                int MaxHp = int.Parse(xn1.Attributes.GetNamedItem("MaxHp").Value);
                int MaxHpInc = int.Parse(xn1.Attributes.GetNamedItem("MaxHpInc").Value);
                int QuityLevel = int.Parse(xn1.Attributes.GetNamedItem("QuityLevel").Value);
                int currentLevel = int.Parse(xn1.Attributes.GetNamedItem("currentLevel").Value);
                string name = xn1.Attributes.GetNamedItem("name").Value;
                data.id = id;
                data.Attack = Attack;
                data.AttackInc = AttackInc;
                data.Icon = Icon;
                data.MaxHp = MaxHp;
                data.MaxHpInc = MaxHpInc;
                data.QuityLevel = QuityLevel;
                data.currentLevel = currentLevel;
                data.name = name;
                // Add throws on a repeated id, so field ids must be unique in the XML.
                mLocalDic2.Add(id, data);
            }
            LocalConfiged = true;
        }
    }

    public DrakeBabyData GetDrakeBabyData(int id)
    {
        if (!LocalConfiged)
            Config();

        DrakeBabyData dragBaby = null;
        // An unknown id gives null rather than throwing.
        if (mLocalDic2.Keys.Contains(id))
        {
            dragBaby = mLocalDic2[id];
        }
        return dragBaby;
    }

    public DrakeListData GetDrakeListData(int type, int grade)
    {
        if (!LocalConfiged)
            Config();

        // A linear search returns the first list whose id and grade both match, with type compared
        // against id. For example, type 2 with grade 3 needs a type element with id 2 and grade 3;
        // null means nothing matched.
        for (int i = 0; i < mDrakeListData.Count; i++)
        {
            if (mDrakeListData[i].grade == grade && mDrakeListData[i].id == type)
            {
                return mDrakeListData[i];
            }
        }
        return null;
    }
}

public class DrakeListData
{
    public int id;
    public string desc;
    public int grade;
    public List<DrakeItemData> itemlist;
}

public class DrakeBabyData
{
    public int id;
    public int Attack;
    public int AttackInc;
    public string Icon;
    public int MaxHp;
    public int MaxHpInc;
    public int QuityLevel;
    public int currentLevel;

    public string name;
}

public class DrakeItemData
{
    public int index;
    public string stuff;
}
