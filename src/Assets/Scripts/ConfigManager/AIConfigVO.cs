/*
 * Parses the ai_conf XML text once into AIData keyed by id, on the first Config or GetAIData call;
 * each field's three ranges are split on '-' and its two cooldowns read as integers. Data must be
 * assigned before that call, and in resource-debug mode the setter ignores its value and loads the
 * bundled text asset.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// 怪物AI配置：npc_conf的AI字段指向这里的id
/// </summary>
public class AIConfigVO : BaseConfigVO
{
    public string XmlName = "ai_conf";


    private string mDebugPath = "force/config/ai_conf";

    public AIConfigVO()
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
    private Dictionary<int, AIData> mLocalDic;
    public override void Config()
    {
        if (!LocalConfiged)
        {
            mLocalDic = new Dictionary<int, AIData>();

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(mData);

            XmlNodeList nodeList = xmlDoc.SelectNodes("config/field");
            foreach (XmlNode node in nodeList)
            {
                AIData vo = new AIData();
                int id = int.Parse(node.Attributes.GetNamedItem("id").Value);
                //出招概率区间（0-100），格式 起-止
                vo.AttackRange = ParseRange(node.Attributes.GetNamedItem("attackrange").Value);
                vo.Attack3Range = ParseRange(node.Attributes.GetNamedItem("attack3range").Value);
                vo.SkillRange = ParseRange(node.Attributes.GetNamedItem("skillrange").Value);
                //冷却（秒）
                vo.SkillCD = int.Parse(node.Attributes.GetNamedItem("skillcd").Value);
                vo.Attack3CD = int.Parse(node.Attributes.GetNamedItem("attack3cd").Value);
                // A missing attribute, non-numeric text or repeated id throws, aborting the parse
                // with LocalConfiged still false, so the next call starts over with a new
                // dictionary.
                mLocalDic.Add(id, vo);
            }
            LocalConfiged = true;
        }
    }

    /// <summary>
    /// Example: "20-60" gives {20, 60}; text without '-' throws because strs[1] does not exist, and
    /// parts after the second are ignored.
    /// </summary>
    private int[] ParseRange(string str)
    {
        string[] strs = str.Split('-');
        return new int[] { int.Parse(strs[0]), int.Parse(strs[1]) };
    }

    public AIData GetAIData(int id)
    {
        if (!LocalConfiged)
        {
            Config();
        }
        // Unknown ids return null rather than throwing.
        if (mLocalDic.ContainsKey(id))
            return mLocalDic[id];

        return null;
    }
}
