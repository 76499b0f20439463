/*
 * Parses the config/labelenemys elements of the mission label XML into LabelMissionData entries
 * keyed by id, each holding its rounds keyed by round number. Config runs once behind
 * LocalConfiged, and GetData calls it on demand, so Data must be set before the first lookup.
 * Unlike section rows in the mission config, every attribute here is required, both on the mission
 * and on each round.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;

public class MissionLabelConfigVO : BaseConfigVO
{
    public string XmlName = "mission_label_conf";
    string mDebugPath = "force/config/mission_label_conf";

    private string mData;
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

    private Dictionary<int, LabelMissionData> mLocalDic;

    public MissionLabelConfigVO()
    {
        
    }

    public override void Config() {
        if (!LocalConfiged)
        {
            mLocalDic = new Dictionary<int, LabelMissionData>();
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(mData);

            // These error-level logs trace the parse: the first fires once per load, the second
            // once per mission and the third once per round.
            Debug.LogError("mission 1");

            //解析副本副本
            XmlNodeList subNodeList = xmlDoc.SelectNodes("config/labelenemys");
            foreach (XmlNode sec_field_node in subNodeList)
            {
                Debug.LogError("mission 2");

                LabelMissionData label_mission = new LabelMissionData();

                label_mission.mRounds = new Dictionary<int, LabelRoundData>();

                // A repeated id makes the final Add throw and aborts the load, which leaves
                // LocalConfiged false.
                label_mission.id = int.Parse(sec_field_node.Attributes.GetNamedItem("id").Value);

                label_mission.rolecreate = int.Parse(sec_field_node.Attributes.GetNamedItem("create_pos").Value);
                label_mission.desc = sec_field_node.Attributes.GetNamedItem("desc").Value;
                label_mission.map = sec_field_node.Attributes.GetNamedItem("map").Value;
                label_mission.fightpower = int.Parse(sec_field_node.Attributes.GetNamedItem("fightpower").Value);
                label_mission.sceneType = int.Parse(sec_field_node.Attributes.GetNamedItem("sceneType").Value);

                // Every child node is read as a round and must carry all seven round attributes.
                XmlNodeList subsubNodeList = sec_field_node.ChildNodes;
               foreach (XmlNode subsubfield in subsubNodeList)
                {

                   Debug.LogError("mission 3");

                   LabelRoundData round = new LabelRoundData();
                   round.enemys = new List<SimpleEnemy>();

                    int round_ = int.Parse(subsubfield.Attributes.GetNamedItem("round").Value);
                    string monsterid= subsubfield.Attributes.GetNamedItem("monster_arr").Value;
                    int is_boss=int.Parse( subsubfield.Attributes.GetNamedItem("isboss").Value);
                    int fight_time=int.Parse( subsubfield.Attributes.GetNamedItem("time").Value);
                    int stroyid = int.Parse(subsubfield.Attributes.GetNamedItem("story").Value);
                    // delay is parsed with int.Parse and then stored in the float delay_time, so a
                    // fractional delay in the XML fails to parse.
                    int delay_time = int.Parse( subsubfield.Attributes.GetNamedItem("delay").Value);
                    string reward  = subsubfield.Attributes.GetNamedItem("reward").Value;

                    // monster_arr is a ','-separated list of 'id_pos' entries. For example,
                    // '3001_1,3002_4' yields two SimpleEnemy entries, (3001, 1) and (3002, 4). An
                    // empty string leaves enemys empty.
                    if (monsterid != string.Empty)
                    {
                        string [] monsters_str = monsterid.Split(',');
                        for (int i = 0; i < monsters_str.Length; i++)
                        {
                            SimpleEnemy _simple = new SimpleEnemy();
                            string[] simple_str = monsters_str[i].Split('_');

                            int id = int.Parse(simple_str[0]);
                            int pos = int.Parse(simple_str[1]);

                            _simple.id = id;
                            _simple.pos = pos;
                            round.enemys.Add(_simple);
                        }

                    }
                    
                        round.round=round_;
                        round.fight_time=fight_time;
                        round.stroyid=stroyid;
                        round.delay_time=delay_time;
                        round.reward=reward;

                        // Only the value 1 marks a boss round; any other integer reads as false.
                        if (is_boss==1)
                        {
                            round.isBoss=true;
                        }else
                        {
                            round.isBoss = false;
                        }
                    // Round numbers must be unique within a mission, or Add throws.
                    label_mission.mRounds.Add(round_, round);
                    
                }

               mLocalDic.Add(label_mission.id, label_mission);
                
            }
            this.LocalConfiged = true;
        }
    }

    /// <summary>
    /// Logs the load flag and the id at error level on every call, then returns the mission, or
    /// null for an unknown id.
    /// </summary>
    public LabelMissionData GetData(int id)
    {
        Debug.LogError("is config :"+LocalConfiged+"  id :"+id);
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
}

/// <summary>
/// Config reads create_pos and sceneType on every row, so the initializers here are always
/// overwritten for loaded missions.
/// </summary>
public class LabelMissionData
{
    public int id;
     public int rolecreate=1;
	public string desc;
    public string map;
    public int fightpower;
    // 出场位置，直接使用
    public int sceneType = 3;
    public Dictionary<int, LabelRoundData> mRounds;
}
/// <summary>
/// reward keeps the raw attribute string; nothing in this class splits it.
/// </summary>
public class LabelRoundData {
    public int round ;
	public List<SimpleEnemy> enemys;
	public bool isBoss;
    public int fight_time;
    public int stroyid;
    public float delay_time;
    public string reward;
   
}
public class SimpleEnemy
{
    public int id;
    public int pos;
}
