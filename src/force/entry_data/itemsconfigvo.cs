/*
 * Parses the item XML in mData into one dictionary keyed by item id, holding PropData rows from
 * config/toolitem/field and EquitmentData rows from config/gear/field, and answers lookups from
 * it. The Data setter must run before Config. When IResManager.ResDebug is set, the setter ignores
 * the value passed in and reads the TextAsset at mDebugPath instead. Config does its work once,
 * guarded by LocalConfiged, and the id lookups call it on demand. Both sections share one
 * dictionary, so a prop id and a gear id must never be equal.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class ItemsConfigVO : BaseConfigVO {


	public string XmlName = "item_conf";
    string mDebugPath = "force/config/item_conf";

    private string mData;
    /// <summary>
    /// There is no getter, so only Config reads mData. Setting Data after a successful Config has
    /// no effect, because Config returns early once LocalConfiged is set.
    /// </summary>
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
    /// Holds props and gear under their base type, so GetPropData and GetEquitmentData cast the
    /// entry back to its subtype.
    /// </summary>
    private Dictionary<int,ItemsData> mLocalDic;

    public ItemsConfigVO()
    {
        
    }

    /// <summary>
    /// Dictionary.Add throws on a repeated id, and int.Parse throws on an empty or non-numeric
    /// attribute, so one bad row aborts the load. LocalConfiged is set only at the end, so after a
    /// failure the next lookup starts again with a fresh mLocalDic.
    /// </summary>
    public override void Config() {
        if (!LocalConfiged)
        {
        	mLocalDic = new Dictionary<int, ItemsData>();
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(mData);

            //---- 道具区域 start
            XmlNodeList subNodeListToolitem = xmlDoc.SelectNodes("config/toolitem/field ");
            foreach (XmlNode lvNode in subNodeListToolitem)
            {
                PropData itemdata = new PropData();
                    
                // Every attribute read in this loop is required: GetNamedItem returns null for a
                // missing attribute, and reading Value from that null throws.
                itemdata.id = int.Parse(lvNode.Attributes.GetNamedItem("id").Value);
                itemdata.icon = lvNode.Attributes.GetNamedItem("icon").Value;
                itemdata.cardmode = lvNode.Attributes.GetNamedItem("model").Value;
                itemdata.type = int.Parse(lvNode.Attributes.GetNamedItem("type").Value);
                itemdata.subtype = int.Parse(lvNode.Attributes.GetNamedItem("subtype").Value);
                itemdata.quality = int.Parse(lvNode.Attributes.GetNamedItem("quality").Value);
                itemdata.name = lvNode.Attributes.GetNamedItem("name").Value;
                itemdata.desc = lvNode.Attributes.GetNamedItem("desc").Value;
                itemdata.sale = int.Parse(lvNode.Attributes.GetNamedItem("sale").Value);
                itemdata.value = int.Parse(lvNode.Attributes.GetNamedItem("attrValue").Value);
                itemdata.cansale = int.Parse(lvNode.Attributes.GetNamedItem("canSell").Value);
                itemdata.maxnum = int.Parse(lvNode.Attributes.GetNamedItem("maxNum").Value);
                itemdata.limittime = int.Parse(lvNode.Attributes.GetNamedItem("limitTime").Value);
               
                mLocalDic.Add(itemdata.id, itemdata);
            }

            //---- 道具区域 end

            //---- 装备区域 start
            string nature = string.Empty;
            string[] natures = null;
            string[] nature_;

            subNodeListToolitem = xmlDoc.SelectNodes("config/gear/field");
            foreach (XmlNode field in subNodeListToolitem)
            {

                EquitmentData equit = new EquitmentData();

                equit.id = int.Parse(field.Attributes.GetNamedItem("id").Value);
                equit.icon = field.Attributes.GetNamedItem("icon").Value;
                equit.cardmode = field.Attributes.GetNamedItem("model").Value;
                equit.type = int.Parse(field.Attributes.GetNamedItem("type").Value);
                equit.subtype = int.Parse(field.Attributes.GetNamedItem("subtype").Value);
                equit.evolutionId = int.Parse(field.Attributes.GetNamedItem("evolution").Value);
                // Quality is the only gear attribute that tolerates an empty value, which falls
                // back to 1; the other numeric attributes must parse.
                string qualitystr = field.Attributes.GetNamedItem("quality").Value;
                if (qualitystr != string.Empty)
                {
                    equit.quality = int.Parse(qualitystr);
                }
                else
                {
                    equit.quality = 1;
                }
               
                equit.name = field.Attributes.GetNamedItem("name").Value;
                equit.desc = field.Attributes.GetNamedItem("desc").Value;
                equit.exp = int.Parse(field.Attributes.GetNamedItem("exp").Value);
                equit.maxnum = int.Parse(field.Attributes.GetNamedItem("maxNum").Value);
                equit.levelmax = int.Parse(field.Attributes.GetNamedItem("level_max").Value);
                equit.baseprops = new List<EquitmentProp>();
                equit.inc_props= new List<EquitmentProp>();


                // nature holds base props as '|'-separated segments of the form
                // 'numType-type-value'. For example, '1-5-100|2-6-20' yields two props,
                // (PropNumType 1, PropType 5, PropValue 100) and (2, 6, 20). Split always returns
                // at least one element, so an empty attribute gives a single empty segment, which
                // the length check skips.
                nature = field.Attributes.GetNamedItem("nature").Value;
                natures = nature.Split('|');
                if(natures.Length>0)
                {
                    foreach (string natu in natures)
                    {
                        nature_ = natu.Split('-');
                        if(nature_.Length>1)
                        {
                             EquitmentProp prop=new EquitmentProp();
                                prop.PropNumType = int.Parse(nature_[0]);
                                prop.PropType=int.Parse(nature_[1]);
                                prop.PropValue=int.Parse(nature_[2]);
                                equit.baseprops.Add(prop);
                        }
                    }
                   
                }
                
                // 解析成长
                nature = field.Attributes.GetNamedItem("mature").Value;
                natures = nature.Split('|');

                if (natures.Length > 0)
                {
                    foreach (string natu in natures)
                    {
                        nature_ = natu.Split('-');
                        if (nature_.Length > 1)
                        {
                            EquitmentProp prop = new EquitmentProp();
                            prop.PropNumType = int.Parse(nature_[0]);
                            prop.PropType = int.Parse(nature_[1]);
                            prop.PropValue = int.Parse(nature_[2]);
                            equit.inc_props.Add(prop);
                        }
                    }

                }
               
               mLocalDic.Add(equit.id, equit);
            }

            //---- 装备区域 end

            this.LocalConfiged = true;
        }
    }

    /// <summary>
    /// Works for props and gear alike because it returns the base type; an unknown id gives null.
    /// </summary>
    public  ItemsData GetItemData(int id)
    {
        if (!LocalConfiged)
        {
            Config();
        }

        if (mLocalDic.ContainsKey(id))
        {
            return mLocalDic[id];
        }
        return null;
    }

    /// <summary>
    /// The cast throws InvalidCastException when the id belongs to a gear row; null is returned
    /// only when the id is absent.
    /// </summary>
    public PropData GetPropData(int id)
    {
        if (!LocalConfiged)
        {
            Config();
        }

        if (mLocalDic.ContainsKey(id))
        {
            return (PropData)mLocalDic[id];
        }
        return null;
    }

    /// <summary>
    /// Mirrors GetPropData: passing a prop id makes the cast throw.
    /// </summary>
    public EquitmentData GetEquitmentData(int id)
    {
        if (!LocalConfiged)
        {
            Config();
        }

        if (mLocalDic.ContainsKey(id))
        {
            return (EquitmentData )mLocalDic[id];
        }
        return null;
    }


    /// <summary>
    /// Does not call Config, so mLocalDic must already be built. It filters on the parsed type
    /// attribute, not on the runtime class, and returns ids in the dictionary's enumeration order.
    /// </summary>
    public List<int> GetAllEquipment()
    {
        List<int> ret = new List<int>();
        foreach (ItemsData data in mLocalDic.Values)
        {
            if (data.type==EVItemType.EQUIPMENT)
            {
                ret.Add(data.id);
            }
        }
        return ret;
    }

    /// <summary>
    /// Same scan as GetAllEquipment, keeping entries whose type equals EVItemType.PROP.
    /// </summary>
    public List<int> GetAllProp()
    {
        List<int> ret = new List<int>();
        foreach (ItemsData data in mLocalDic.Values)
        {
            if (data.type == EVItemType.PROP)
            {
                ret.Add(data.id);
            }
        }
        return ret;
    }

    /// <summary>
    /// Same scan, keeping entries whose type equals EVItemType.EMBLEM.
    /// </summary>
    public List<int> GetAllGem()
    {
        List<int> ret = new List<int>();
        foreach (ItemsData data in mLocalDic.Values)
        {
            if (data.type == EVItemType.EMBLEM  )
            {
                ret.Add(data.id);
            }
        }
        return ret;
    }
}




/// <summary>
/// Holds the fields common to both XML sections; type is the value the GetAll methods filter on.
/// </summary>
public class ItemsData
{
    
    public int id;
    public string icon;
    public string cardmode;
    public int type;
    public int subtype;
    public string desc;
    public int quality;
    public string name;
    public int maxnum;
    public int sale;
    public string kuang = "0";

}

/// <summary>
/// value comes from the attrValue attribute, cansale from canSell and limittime from limitTime.
/// </summary>
public class PropData : ItemsData
{
    public int value;
    public int cansale;
    public int limittime;
}

/// <summary>
/// Config creates baseprops and inc_props for every gear row, so a loaded entry has empty lists
/// rather than null when no segment parses.
/// </summary>
public class EquitmentData : ItemsData
{
    public int value;
    public int exp;
    public int levelmax;
    public int evolutionId;
    public List<EquitmentProp> baseprops;
    public List<EquitmentProp> inc_props;
}
/// <summary>
/// Holds one parsed segment; in the XML string, PropNumType comes before PropType.
/// </summary>
public class EquitmentProp
{
    public int PropType;
    public int PropNumType;
    public int PropValue;
}
