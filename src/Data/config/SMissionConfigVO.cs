/*
 * Builds a chapter, section and star-reward model from a mission XML config. Config runs once,
 * guarded by LocalConfiged. First it creates one SMissionData per chapter keyed by chapter_index,
 * then appends each section to its chapter, then attaches star-reward boxes through SetStarReward.
 * This order matters because sections and rewards look up their chapter in the dictionary, so one
 * naming an unlisted chapter throws KeyNotFoundException. All getters except GetChapterReward run
 * Config lazily.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class SMissionConfigVO : BaseConfigVO {
	
	public string XmlName = "smission_conf";

	private string mData;
	private string mDebugPath = "force/config/smission_conf";
	
	private Dictionary<int,SMissionData> mLocalDic;
	
	public SMissionConfigVO()
	{
		
	}
	
	public string Data
	{
		set
		{
			// Debug mode ignores the assigned value and reads the asset at mDebugPath.
			if(IResManager.ResDebug){
				TextAsset text = Resources.Load(mDebugPath,typeof(TextAsset)) as TextAsset;
				mData = text.text;
			}else{
				mData = value;
			}
	
		}
	}
	
	public override void Config()
	{
		if(!LocalConfiged){
			mLocalDic = new Dictionary<int, SMissionData>();
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(mData);
			XmlNodeList list = doc.SelectNodes("config/chapter/field");
			foreach(XmlNode node in list)
			{
				SMissionData vo = new SMissionData();
				int no = int.Parse(node.Attributes.GetNamedItem("chapter_index").Value);
				string name = node.Attributes.GetNamedItem("chapter_name").Value;
				string desc = node.Attributes.GetNamedItem("chapter_desc").Value;
				
				vo.no = no;
				vo.name = name;
				vo.desc = desc;
				vo.subs = new List<SubSMissionData>();
				
				// A repeated chapter_index makes Add throw.
				mLocalDic.Add(no,vo);
			}
			list = doc.SelectNodes("config/section/field");
			foreach(XmlNode node in list)
			{
				SubSMissionData subvo = new SubSMissionData();
				
				int chapter = int.Parse(node.Attributes.GetNamedItem("chapter").Value);
				subvo.no = int.Parse(node.Attributes.GetNamedItem("section_index").Value);
				subvo.name = node.Attributes.GetNamedItem("name").Value;
				subvo.desc = node.Attributes.GetNamedItem("desc").Value;
				subvo.enemy = node.Attributes.GetNamedItem("monster_arr").Value;
				subvo.isBoss = int.Parse(node.Attributes.GetNamedItem("isboss").Value);
				subvo.map = node.Attributes.GetNamedItem("map").Value;
				
				// Optional attributes are only assigned when present; otherwise the
				// SubSMissionData field keeps its default.
				if(node.Attributes.GetNamedItem("baby_catch") != null){
					subvo.baby_catch = int.Parse(node.Attributes.GetNamedItem("baby_catch").Value);
				}
				
				if(node.Attributes.GetNamedItem("star_get") != null){
					string starget = node.Attributes.GetNamedItem("star_get").Value;
					subvo.star_get = starget;
				}
				
				subvo.rolecreate = int.Parse(node.Attributes.GetNamedItem("create_pos").Value);
				
				if(node.Attributes.GetNamedItem("story") != null){
					subvo.storyid = int.Parse(node.Attributes.GetNamedItem("story").Value);
				}

				subvo.mStroy = new Dictionary<int, MStoryData>();
				if(node.Attributes.GetNamedItem("roundstorys") != null){
					string mStroys = node.Attributes.GetNamedItem("roundstorys").Value;
					// roundstorys is a '|' list of round-storyid pairs such as "1-5|3-8", and "0"
					// means none. A repeated round overwrites the earlier entry instead of
					// throwing.
					if(mStroys != "0")
					{
						string[] fields = mStroys.Split(new char[]{'|'});
						for(int i =0 ;i<fields.Length;i++)
						{
							MStoryData mstory = new MStoryData();
							string[] fields1 = fields[i].Split(new char[]{'-'});
							mstory.round = int.Parse(fields1[0]);
							mstory.storyid = int.Parse(fields1[1]);
							subvo.mStroy[mstory.round] =mstory;
						}
					}
				}
				
				subvo.mEnmeyInfo = new Dictionary<int, MEnemyInfoData>();
				// enemyinfo is required and uses the same round-npcid format; "0" leaves the
				// dictionary empty.
				string mEIs = node.Attributes.GetNamedItem("enemyinfo").Value;
				if(mEIs != "0")
				{
					string[] fields = mEIs.Split(new char[]{'|'});
					for(int i =0 ;i<fields.Length;i++)
					{
						MEnemyInfoData mstory = new MEnemyInfoData();
						string[] fields1 = fields[i].Split(new char[]{'-'});
						mstory.round = int.Parse(fields1[0]);
						mstory.npcid = int.Parse(fields1[1]);
						subvo.mEnmeyInfo[mstory.round] =mstory;
					}
				}
				
				subvo.drop_gold = int.Parse(node.Attributes.GetNamedItem("drop_gold").Value);
				subvo.fight_time = int.Parse(node.Attributes.GetNamedItem("time").Value);
				subvo.fightpower = int.Parse(node.Attributes.GetNamedItem("fightpower").Value);
				
				string starTimes = node.Attributes.GetNamedItem("star_time").Value;
				
				// star_time must hold three ';'-separated key,value pairs, e.g. "1,30;2,60;3,90".
				// Fewer pairs throw IndexOutOfRangeException, extra ones are ignored, and
				// duplicate keys make Add throw. An empty value leaves starDic unassigned.
				if(starTimes != string.Empty)
				{
					string[] fields = starTimes.Split(new char[]{';'});
					string str1 = fields[0];
					string str2 = fields[1];
					string str3 = fields[2];

					string[] fields1 = str1.Split(new char[]{','});
					Dictionary<int, int> starTimesDic = new Dictionary<int, int>();
					starTimesDic.Add(int.Parse(fields1[0]), int.Parse(fields1[1]));
					
					fields1 = str2.Split(new char[]{','});
					starTimesDic.Add(int.Parse(fields1[0]), int.Parse(fields1[1]));
					
					fields1 = str3.Split(new char[]{','});
					starTimesDic.Add(int.Parse(fields1[0]), int.Parse(fields1[1]));
					subvo.starDic = starTimesDic;
				}
				
				// Sections are appended in document order, so a chapter's subs follow the XML
				// order.
				SMissionData svo = mLocalDic[chapter];
				svo.subs.Add(subvo);
			}
			
			//星级宝箱
			list = doc.SelectNodes("config/reward/field");
			foreach(XmlNode node in list)
			{
				StarReward starReward = new StarReward();
				List<CarbonReward> rewards = new List<CarbonReward>();
				
				starReward.chapter = int.Parse(node.Attributes.GetNamedItem("chapter").Value);
				starReward.starnum = int.Parse(node.Attributes.GetNamedItem("starnum").Value);
				starReward.index = int.Parse(node.Attributes.GetNamedItem("index").Value);
				
				string strRewards = node.Attributes.GetNamedItem("rewards").Value;
				string[] carbonRs = strRewards.Split(new char[]{'|'});
				// Each '|'-separated reward begins with its type. Types 1 and 2 are type-amount,
				// e.g. "1-500" gives id 0 and num 500. Any other type is type-id-count, e.g.
				// "3-12-2".
				for(int i=0;i < carbonRs.Length;i++)
				{
					CarbonReward cRward = new CarbonReward();
					string[] pars = carbonRs[i].Split(new char[]{'-'});
					cRward.type = int.Parse(pars[0]);
					cRward.id = 0;
					cRward.num = 0;
					if(cRward.type == 2 || cRward.type == 1)
					{
						cRward.num = int.Parse(pars[1]);
					}
					else
					{	//装备，材料没有固定id哦
						cRward.id = int.Parse(pars[1]);
						cRward.num = int.Parse(pars[2]);
					}
					rewards.Add(cRward);
				}
				starReward.rewards = rewards;
				SetStarReward(starReward.chapter,starReward);
			}
			LocalConfiged = true;
		}
	}
	
	/// <summary>
	/// Returns the chapter count, which equals the highest chapter number only when chapters are
	/// numbered 1 to n without gaps.
	/// </summary>
	public int GetMaxChapter()
	{
		if(!LocalConfiged){
			Config();
		}
		return mLocalDic.Count;
	}
	
	public SMissionData GetMissionData(int no)
	{
		if(!LocalConfiged){
			Config();
		}
		if(mLocalDic.ContainsKey(no)){
			return mLocalDic[no];
		}
		return null;
	}
	
	/// <summary>
	/// Scans the chapter's sections linearly by section_index, and returns null when either the
	/// chapter or the section is missing.
	/// </summary>
	public SubSMissionData GetSubMissionData(int no, int subNo)
	{
		if(!LocalConfiged){
			Config();
		}
		if(mLocalDic.ContainsKey(no)){
			SMissionData svo = mLocalDic[no];
			for(int i=0; i<svo.subs.Count; i++){
				if(svo.subs[i].no == subNo){
					return svo.subs[i];
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// Does not run Config and uses the indexer, so an unknown chapter throws. It returns whatever
	/// starrewards holds; SetStarReward creates that list only when a reward is added.
	/// </summary>
	public List<StarReward> GetChapterReward(int chapter)
	{
		return mLocalDic[chapter].starrewards;
	}
	
	public void SetStarReward(int chapter, StarReward reward)
	{
		// Creates the chapter's list on first use. An unknown chapter throws KeyNotFoundException.
		if(mLocalDic[chapter].starrewards == null)
		{
			List<StarReward> rewards = new List<StarReward>();
			mLocalDic[chapter].starrewards = rewards;
		}
		
		// A reward already in the list, as judged by List.Contains, is not added again and only a
		// log line is written.
		if(!mLocalDic[chapter].starrewards.Contains(reward))
		{
			mLocalDic[chapter].starrewards.Add(reward);
		}
		else
		{
			Debug.Log("have contain reward");
		}
	}
}
