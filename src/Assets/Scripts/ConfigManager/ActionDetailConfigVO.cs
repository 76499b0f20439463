/*
 * Parses actiondetail_conf once into ActionDetailData per id: a run speed plus one
 * AttackDetailData for each attack child, kept in document order so index 0 is the first stage.
 * The parse runs on the first Config or GetData call, so Data must be set before either. Floats
 * are read with the invariant culture so a decimal point parses the same under any device locale.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

/// <summary>
/// 角色动作配置：hero_conf、npc_conf的detail_id指向这里的id，每条含跑速和各段攻击
/// </summary>
public class ActionDetailConfigVO : BaseConfigVO
{
    public string XmlName = "actiondetail_conf";


    private string mDebugPath = "force/config/actiondetail_conf";

    public ActionDetailConfigVO()
    {

    }

    public string Data
    {
        set
        {
            // In resource-debug mode the passed value is discarded and the text asset under
            // Resources is read.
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
    private Dictionary<int, ActionDetailData> mLocalDic;
    public override void Config()
    {
        if (!LocalConfiged)
        {
            mLocalDic = new Dictionary<int, ActionDetailData>();

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(mData);

            // Only field elements directly under the root config element are read.
            XmlNodeList nodeList = xmlDoc.SelectNodes("config/field");
            foreach (XmlNode node in nodeList)
            {
                ActionDetailData vo = new ActionDetailData();
                int id = int.Parse(node.Attributes.GetNamedItem("id").Value);
                vo.runspeed = float.Parse(node.Attributes.GetNamedItem("runspeed").Value, CultureInfo.InvariantCulture);
                // A field with no attack children still gets an empty list, never null.
                vo.attackdatas = new List<AttackDetailData>();

                //按顺序为第1、2、3...段攻击
                XmlNodeList attackList = node.SelectNodes("attack");
                foreach (XmlNode attack in attackList)
                {
                    AttackDetailData data = new AttackDetailData();
                    data.attackanim_name = attack.Attributes.GetNamedItem("attackanim_name").Value;
                    data.attack_mode = int.Parse(attack.Attributes.GetNamedItem("attack_mode").Value);

                    // front, behind and long are floats while the frame values below are ints;
                    // every attribute must be present, since a missing one makes GetNamedItem
                    // return null and .Value throw.
                    data.attackanim_front = float.Parse(attack.Attributes.GetNamedItem("attackanim_front").Value, CultureInfo.InvariantCulture);
                    data.attackanim_behind = float.Parse(attack.Attributes.GetNamedItem("attackanim_behind").Value, CultureInfo.InvariantCulture);
                    data.attackanim_long = float.Parse(attack.Attributes.GetNamedItem("attackanim_long").Value, CultureInfo.InvariantCulture);
                    data.attackframe_damge = int.Parse(attack.Attributes.GetNamedItem("attackframe_damge").Value);
                    data.attackframe_stand = int.Parse(attack.Attributes.GetNamedItem("attackframe_stand").Value);
                    data.attackframe_complete = int.Parse(attack.Attributes.GetNamedItem("attackframe_complete").Value);

                    data.attackshake_anim = attack.Attributes.GetNamedItem("attackshake_anim").Value;
                    data.attackshake_size = float.Parse(attack.Attributes.GetNamedItem("attackshake_size").Value, CultureInfo.InvariantCulture);
                    data.attackshake_time = float.Parse(attack.Attributes.GetNamedItem("attackshake_time").Value, CultureInfo.InvariantCulture);

                    data.hitfly_anim = int.Parse(attack.Attributes.GetNamedItem("hitfly_anim").Value);
                    data.hitfly_type = int.Parse(attack.Attributes.GetNamedItem("hitfly_type").Value);
                    data.hitfly_time = float.Parse(attack.Attributes.GetNamedItem("hitfly_time").Value, CultureInfo.InvariantCulture);
                    data.hitfly_distance = float.Parse(attack.Attributes.GetNamedItem("hitfly_distance").Value, CultureInfo.InvariantCulture);

                    data.attackmove_distance = float.Parse(attack.Attributes.GetNamedItem("attackmove_distance").Value, CultureInfo.InvariantCulture);
                    data.attackmove_type = int.Parse(attack.Attributes.GetNamedItem("attackmove_type").Value);
                    data.attackmove_time = float.Parse(attack.Attributes.GetNamedItem("attackmove_time").Value, CultureInfo.InvariantCulture);

                    data.attackrange_distance = float.Parse(attack.Attributes.GetNamedItem("attackrange_distance").Value, CultureInfo.InvariantCulture);
                    data.attackrange_anger = float.Parse(attack.Attributes.GetNamedItem("attackrange_anger").Value, CultureInfo.InvariantCulture);
                    vo.attackdatas.Add(data);
                }
                // A repeated id makes Add throw, leaving LocalConfiged false so the next call
                // rebuilds from scratch.
                mLocalDic.Add(id, vo);
            }
            LocalConfiged = true;
        }
    }

    public ActionDetailData GetData(int id)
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
