/*
 * Builds a chapter table from the mission XML in three passes. The first pass reads chapters from
 * config/chapter/field. The second reads sections from config/section/field and appends each to
 * its chapter's subs. The third reads star rewards from config/reward/field and attaches them
 * through SetStarReward. The later passes index mLocalDic by chapter number, so they need the
 * chapter pass to have created that chapter. The getters call Config on demand, except
 * GetChapterReward, which reads the table directly. Sections also carry packed strings for round
 * stories, enemy info and star times, which are split into dictionaries.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;

public class MissionConfigVO : BaseConfigVO
{
    public string XmlName = "mission_conf";
    string mDebugPath = "force/config/mission_conf";

    /// <summary>
    /// Highest chapter_index seen during Config. It starts at 1, so it stays 1 when no chapter is
    /// higher, and GetMaxChapter returns it without triggering a load.
    /// </summary>
    private int mMaxChapter = 1;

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

    private Dictionary<int, NMissionData> mLocalDic;

    public int GetMaxChapter()
    {
        return mMaxChapter;
    }
    public MissionConfigVO()
    {
        
    }

    public override void Config() {
        if (!LocalConfiged)
        {
            mLocalDic = new Dictionary<int, NMissionData>();
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(mData);


            // 解析章
            XmlNodeList subNodeListEquitment = xmlDoc.SelectNodes("config/chapter/field");
            foreach (XmlNode cha_field_node in subNodeListEquitment)
            {

                NMissionData chapter_field = new NMissionData();

                // chapter_index serves both as the dictionary key and as NMissionData.no; a
                // repeated index makes Add throw.
                int chapter= int.Parse(cha_field_node.Attributes.GetNamedItem("chapter_index").Value);

                if (chapter > mMaxChapter)
                {
                    mMaxChapter = chapter;
                }

                string chapter_name = cha_field_node.Attributes.GetNamedItem("chapter_name").Value;
                string chapter_desc = cha_field_node.Attributes.GetNamedItem("chapter_desc").Value;

                chapter_field.no = chapter;
                chapter_field.name = chapter_name;
                chapter_field.desc = chapter_desc;
                chapter_field.subs = new List<SubNMissionData>();

                mLocalDic.Add(chapter,chapter_field);
            }
            //解析节,需要先解析章
            XmlNodeList subNodeList = xmlDoc.SelectNodes("config/section/field");
            foreach (XmlNode sec_field_node in subNodeList)
            {
                SubNMissionData sec_field = new SubNMissionData();

                int chapter = int.Parse(sec_field_node.Attributes.GetNamedItem("chapter").Value);

                sec_field.no = int.Parse(sec_field_node.Attributes.GetNamedItem("section_index").Value);
                sec_field.name = sec_field_node.Attributes.GetNamedItem("name").Value;
                sec_field.desc = sec_field_node.Attributes.GetNamedItem("desc").Value;
                sec_field.enemy = sec_field_node.Attributes.GetNamedItem("monster_arr").Value;
                sec_field.isBoss = int.Parse(sec_field_node.Attributes.GetNamedItem("isboss").Value);
                sec_field.map = sec_field_node.Attributes.GetNamedItem("map").Value;
                sec_field.rolecreate = int.Parse(sec_field_node.Attributes.GetNamedItem("create_pos").Value);
                 sec_field.fightpower = int.Parse(sec_field_node.Attributes.GetNamedItem("fightpower").Value);

                 // From story through star_get, every attribute is optional. When one is absent,
                 // its field keeps the SubMissionData initializer: sceneType 3, an empty try_obj,
                 // the preset star_get string, and 0 for the int fields.
                 if (sec_field_node.Attributes.GetNamedItem("story") != null)
                {
                    sec_field.storyid = int.Parse(sec_field_node.Attributes.GetNamedItem("story").Value);
                }

                if (sec_field_node.Attributes.GetNamedItem("sceneType") != null)
                {
                    sec_field.sceneType = int.Parse(sec_field_node.Attributes.GetNamedItem("sceneType").Value);
                }

                if (sec_field_node.Attributes.GetNamedItem("show_award") != null)
                {
                    sec_field.show_award = int.Parse(sec_field_node.Attributes.GetNamedItem("show_award").Value);
                }

                if (sec_field_node.Attributes.GetNamedItem("try_obj") != null)
                {
                    sec_field.try_obj = sec_field_node.Attributes.GetNamedItem("try_obj").Value;
                }

                // try_baby is parsed only when its value is exactly "1"; any other value leaves
                // the field at 0.
                if (sec_field_node.Attributes.GetNamedItem("try_baby") != null
                    && sec_field_node.Attributes.GetNamedItem("try_baby").Value == "1")
                {
                    sec_field.try_baby = int.Parse(sec_field_node.Attributes.GetNamedItem("try_baby").Value);
                }

                if (sec_field_node.Attributes.GetNamedItem("baby_catch") != null)
                {
                    sec_field.baby_catch = int.Parse(sec_field_node.Attributes.GetNamedItem("baby_catch").Value);
                }

                if (sec_field_node.Attributes.GetNamedItem("star_get") != null)
                {
                    string star_get = sec_field_node.Attributes.GetNamedItem("star_get").Value;
                    sec_field.star_get = star_get;
                }

                sec_field.mStroy = new Dictionary<int, MStoryData>();

                // roundstorys is '0' for none, or else '|'-separated 'round-storyid' pairs. For
                // example, '2-101|5-102' maps round 2 to story 101 and round 5 to story 102.
                // Assigning through the indexer means a repeated round keeps its last pair.
                if (sec_field_node.Attributes.GetNamedItem("roundstorys") != null)
                {
                    string roundstorys = sec_field_node.Attributes.GetNamedItem("roundstorys").Value;
                    if (roundstorys != "0")
                    {
                        string[] storys = roundstorys.Split('|');
                        for (int i = 0; i < storys.Length; i++)
                        {

                            MStoryData data = new MStoryData();
                            string[] roundstory = storys[i].Split('-');
                            data.round = int.Parse(roundstory[0]);
                            data.storyid = int.Parse(roundstory[1]);
                            sec_field.mStroy[data.round] = data;
                        }
                    }
                }



                // drop_gold, time, star_time and enemyinfo are required on every section.
                sec_field.drop_gold = int.Parse(sec_field_node.Attributes.GetNamedItem("drop_gold").Value);
                sec_field.fight_time = int.Parse(sec_field_node.Attributes.GetNamedItem("time").Value);
                // star_time needs three ';'-separated groups of 'key,value'. For example,
                // '1,60;2,45;3,30' gives starDic {1:60, 2:45, 3:30}, and any groups after the
                // third are ignored. Fewer groups, or a group without a comma, throws on indexing,
                // and a repeated key throws on Add.
                string star_time= sec_field_node.Attributes.GetNamedItem("star_time").Value;
                string[] star_str = star_time.Split(';');
                string one_star = star_str[0];
                string two_star = star_str[1];
                string three_star = star_str[2];

                string[] star_xx = one_star.Split(',');
                Dictionary<int,int> star_dic=new Dictionary<int,int>();
                star_dic.Add(int.Parse(star_xx[0]),int.Parse(star_xx[1]));
                star_xx = two_star.Split(',');
                star_dic.Add(int.Parse(star_xx[0]), int.Parse(star_xx[1]));
                star_xx = three_star.Split(',');
                star_dic.Add(int.Parse(star_xx[0]), int.Parse(star_xx[1]));

                sec_field.mEnmeyInfo = new Dictionary<int, MEnemyInfoData>();

                // enemyinfo uses the roundstorys format, 'round-npcid' pairs with '0' meaning
                // none, and the result is keyed by round for GetMissEnemyInfo.
                string enemyinfo = sec_field_node.Attributes.GetNamedItem("enemyinfo").Value;
                if (enemyinfo != "0")
                {
                    string[] enemyinfos = enemyinfo.Split('|');
                    for (int i = 0; i < enemyinfos.Length; i++)
                    {

                        MEnemyInfoData data = new MEnemyInfoData();
                        string[] enemyround = enemyinfos[i].Split('-');
                        data.round = int.Parse(enemyround[0]);
                        data.npcid = int.Parse(enemyround[1]);
                        sec_field.mEnmeyInfo[data.round] = data;
                    }
                }

               
                sec_field.starDic = star_dic;

                // Throws KeyNotFoundException when a section names a chapter the chapter pass did
                // not create.
                NMissionData chapfield = mLocalDic[chapter];
                chapfield.subs.Add(sec_field);
                
            }

            // 解析奖励
            //<reward chapter="1" starnum="3" index="1"  rewards="8|1-15666|1-2666"></reward>
            XmlNodeList subNodeListReward = xmlDoc.SelectNodes("config/reward/field");
            foreach (XmlNode sec_field_node in subNodeListReward)
            {
               StarReward reward=new StarReward();
               List<CarbonReward> list= new List<CarbonReward>();

                reward.chapter = int.Parse(sec_field_node.Attributes.GetNamedItem("chapter").Value);
                reward.starnum = int.Parse(sec_field_node.Attributes.GetNamedItem("starnum").Value);
                reward.index = int.Parse(sec_field_node.Attributes.GetNamedItem("index").Value);
                string rewards = sec_field_node.Attributes.GetNamedItem("rewards").Value;
                string[] rewardss = rewards.Split('|');

                for (int i = 0; i < rewardss.Length; i++)
                {
                    CarbonReward _reward = new CarbonReward();

                    // Types 1 and 2 use the form 'type-num' and leave id at 0; every other type
                    // uses 'type-id-num'. For example, '1-500|3-2001-2' gives (type 1, id 0, num
                    // 500) and (type 3, id 2001, num 2).
                    string[] _reward_ =rewardss[i].Split('-');

                    _reward.type=int.Parse(_reward_[0]);
                    _reward.id = 0;
                    _reward.num = 0;
                    if(_reward.type == 2 ||_reward.type == 1) //魔法值和回复
                    {
                        _reward.num=int.Parse(_reward_[1]);
                    }
                    else
                    {
                        _reward.id = int.Parse(_reward_[1]);
                        _reward.num = int.Parse(_reward_[2]);
                    }
                    list.Add(_reward);
                }
                reward.rewards=list;

                // Filed under the row's chapter attribute, which must name a chapter already in
                // mLocalDic.
                SetStarReward(reward.chapter, reward);
            }

            this.LocalConfiged = true;
        }
    }

    /// <summary>
    /// Looks up a chapter by chapter_index and returns null when it is absent.
    /// </summary>
    public NMissionData GetMissionData(int no)
    {
        if (!LocalConfiged)
        {
            Config();
        }

        if (mLocalDic.ContainsKey(no))
        {
            return mLocalDic[no];
        }
        return null;
    }

    /// <summary>
    /// Scans the chapter's subs in document order and returns the first section whose no equals
    /// subNo. It returns null for an unknown chapter or section.
    /// </summary>
    public SubNMissionData GetSubMissionData(int no,int subNo)
    {
        if (!LocalConfiged)
        {
            Config();
        }

        if (mLocalDic.ContainsKey(no))
        {
            NMissionData mision= mLocalDic[no];

            for (int i = 0; i < mision.subs.Count; i++)
            {
                if (mision.subs[i].no == subNo)
                {
                    return mision.subs[i];
                }
            }

        }
        return null;
    }
    /// <summary>
    /// Does not call Config. It returns null for a chapter that has no reward rows and throws for a
    /// chapter that is not in the table.
    /// </summary>
    public List<StarReward> GetChapterReward(int chapter)
    {
        return mLocalDic[chapter].starrewards;
    }

    /// <summary>
    /// Creates the chapter's list on first use. Contains compares StarReward objects by reference,
    /// because the class does not override Equals, so only passing the same object twice is refused
    /// and logged.
    /// </summary>
    public void SetStarReward(int chapter,StarReward reward)
    {
        if (mLocalDic[chapter].starrewards == null)
        {
            List<StarReward> rewardlist = new List<StarReward>();
            mLocalDic[chapter].starrewards = rewardlist;
        }
      if(!mLocalDic[chapter].starrewards.Contains(reward))
	  {
		 mLocalDic[chapter].starrewards.Add(reward);  
	  }
	  else{
		  Debug.Log("have contain reward");
	  }
	    
        
    }
}

 
/// <summary>
/// subs holds the chapter's sections in the order the section pass met them.
/// </summary>
public class NMissionData : MissionData
{
    public  List<SubNMissionData> subs;
}
public class SubNMissionData : SubMissionData
{
    
}

public class SMissionData : MissionData
{
    public List<SubSMissionData> subs;
}
public class SubSMissionData : SubMissionData
{
    
}
/// <summary>
/// starrewards stays null until SetStarReward adds a reward for the chapter.
/// </summary>
public class MissionData
{
    public int no;

	public string name;
	public string desc;
	
    public List<StarReward> starrewards;
}

public class SubMissionData
{
    public int no;

    public int isBoss;

	public string name;
	public string desc;
	
    public string map;
	
    public string enemy;

    public int rolecreate=1;
	public int drop_gold;
    public int fight_time;
    public Dictionary<int,int> starDic;
    public int storyid;
    public int show_award;
    public int fightpower;
    public int try_baby;
    public int baby_catch;
    // 出场位置，直接使用
    public int sceneType = 3;
    public string try_obj= string.Empty;
    public string star_get= "1,-1,1000;2,-1,1000;3,-1,1000";
    
    /// <summary>
    /// Config creates both dictionaries for every section it loads, so they are empty rather than
    /// null when the attribute is '0' or absent.
    /// </summary>
    public Dictionary<int, MEnemyInfoData> mEnmeyInfo;
    public Dictionary<int, MStoryData> mStroy;

    /// <summary>
    /// Returns the enemy info for a round, or null when that round has none.
    /// </summary>
    public MEnemyInfoData GetMissEnemyInfo(int round)
    {
        if(mEnmeyInfo.ContainsKey(round))
        {
            return mEnmeyInfo[round];
        }

        return null;
    }
}

/// <summary>
/// Holds one reward row: chapter, starnum and index as parsed, plus the decoded reward segments.
/// </summary>
public class StarReward{
    public  int chapter;
    public int index;
    public int starnum;
    public List<CarbonReward> rewards;
}
public class CarbonReward{
    public int type;
    public int id;
    public int num;

      
}

public class MEnemyInfoData
{
    public int round;
    public int npcid;

    /// <summary>
    /// Hands npcid to the EnemyInfoController instance before calling InitUI, so the UI is built
    /// for this round's NPC; it also logs at error level.
    /// </summary>
    public void ShowEnemyInfo()
    {
        Debug.LogError("show enemy info");
        EnemyInfoController.getInstance().SetNpcData(npcid);
        EnemyInfoController.getInstance().InitUI();
    }
}

public class MStoryData
{
    public int round;
    public int storyid;
}
public class MissionReward
{
    public int RewardType;
    public int RewardNum;
}
