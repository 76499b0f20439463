/*
 * Parses the hero XML into three tables: hero stats by id, role position unlock costs, and baby
 * position costs. Data supplies the text, Config parses it once, and most getters call Config
 * themselves before reading. GetAllHero merges the configured heroes with the main role's owned
 * ones, so its result reflects the current player state. GetHeroById searches that merged list.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using UnityEngine;

public class HeroConfigVO : BaseConfigVO
{
	public string XmlName = "hero_conf" ;
	
	private string mData;
	
	/// <summary>
	/// Hero stats from config/field/field, keyed by id.
	/// </summary>
	private Dictionary<int,HeroData> mLocalDic1;
	/// <summary>
	/// Role position costs from config/rolepos/field, keyed by id.
	/// </summary>
	private Dictionary<int,PosRoleData> mLocalDic2;
	/// <summary>
	/// Baby position costs from config/babypos/field, keyed by id.
	/// </summary>
	private Dictionary<int,PosBabyData> mLocalDic3;

	public HeroConfigVO ()
	{
		
	}

	
	private string mDebugPath = "force/config/hero_conf";
	
	public string Data 
	{
		set 
		{
			// Resource-debug mode ignores the passed value and loads the asset at mDebugPath.
			if(IResManager.ResDebug)
			{
				TextAsset asset = Resources.Load(mDebugPath,typeof(TextAsset)) as TextAsset;
				mData = asset.text ;
			}
			else
				mData = value ;
		}
	}
	
	
	public override void Config()
	{
		if(!LocalConfiged)
		{
			mLocalDic1 = new Dictionary<int,HeroData>();
			mLocalDic2 = new Dictionary<int,PosRoleData>();
			mLocalDic3 = new Dictionary<int,PosBabyData>();

			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(mData);
	
			// Each field node must carry every attribute read below; for a missing one
			// GetNamedItem returns null and reading Value throws.
			XmlNodeList nodelist = xmlDoc.SelectNodes("config/field/field");
	
			foreach(XmlNode node in nodelist)
			{
				
				int id = int.Parse(node.Attributes.GetNamedItem ("id").Value);
				string name = node.Attributes.GetNamedItem ("name").Value;
				string desc = node.Attributes.GetNamedItem("desc").Value;
				int quality= int.Parse(node.Attributes.GetNamedItem ("QuityLevel").Value);
				int attack = int.Parse(node.Attributes.GetNamedItem ("Attack").Value);
				int attack_inc = int.Parse(node.Attributes.GetNamedItem ("AttackInc").Value);
				int hp = int.Parse(node.Attributes.GetNamedItem ("MaxHp").Value);
				int hp_inc = int.Parse(node.Attributes.GetNamedItem ("MaxHpInc").Value);
				int crit = int.Parse(node.Attributes.GetNamedItem ("Crit").Value);
				int natural = int.Parse(node.Attributes.GetNamedItem ("natural").Value);
				string icon = node.Attributes.GetNamedItem ("Icon").Value;
				string model = node.Attributes.GetNamedItem ("Model").Value;
				string shopicon =node.Attributes.GetNamedItem ("shopicon").Value;
				int skillID =int.Parse(node.Attributes.GetNamedItem ("SkillId").Value);
				int isbaby = int.Parse(node.Attributes.GetNamedItem ("isBaby").Value);
				int hurtmiss = int.Parse(node.Attributes.GetNamedItem ("HurtMiss").Value);
				int sale =int.Parse(node.Attributes.GetNamedItem ("sale").Value);
				string attacksound1 =node.Attributes.GetNamedItem ("AttackSound1").Value;
				string attacksound2=node.Attributes.GetNamedItem ("AttackSound2").Value;
				string attacksound3= node.Attributes.GetNamedItem ("AttackSound3").Value;
				string beattacksound = node.Attributes.GetNamedItem ("BeAttackSound").Value;
				int levelmax =int.Parse(node.Attributes.GetNamedItem ("level_max").Value);
				int detail = int.Parse(node.Attributes.GetNamedItem ("detail_id").Value);
				// Percent values are parsed with the invariant culture and divided by 100, so
				// attackpef="150" becomes 1.5.
				float attack_pef =float.Parse(node.Attributes.GetNamedItem ("attackpef").Value, CultureInfo.InvariantCulture)/100;
				float defend_pef = float.Parse(node.Attributes.GetNamedItem ("defendpef").Value, CultureInfo.InvariantCulture)/100;
				int evolutionid = int.Parse(node.Attributes.GetNamedItem ("evolution").Value);
				string aureole =node.Attributes.GetNamedItem ("aureole").Value;
            	HeroData mHeroData = new HeroData();
            	mHeroData.id=id;
				mHeroData.name=name;
				mHeroData.desc=desc;
				mHeroData.natural=natural;
				mHeroData.quality=quality;
				mHeroData.attack=attack;
				mHeroData.attack_inc=attack_inc;
				mHeroData.hp=hp;
				mHeroData.hp_inc=hp_inc;
				mHeroData.crit=crit;
				mHeroData.icon=icon;
				mHeroData.modelicon = shopicon;
				mHeroData.model=model;
				mHeroData.shopicon=shopicon;
				mHeroData.skillId=skillID;
				mHeroData.isbaby=isbaby;
				mHeroData.hurtmiss=hurtmiss;
				mHeroData.attacksound1=attacksound1;
				mHeroData.attacksound2=attacksound2;
				mHeroData.attacksound3=attacksound3;
				mHeroData.beattacksound=beattacksound;
				mHeroData.sale =sale;
				mHeroData.levelmax = levelmax;
				mHeroData.detail_id = detail;
				mHeroData.attack_pef = attack_pef;
				mHeroData.defend_pef = defend_pef;
				mHeroData.evolutionId = evolutionid;
				mHeroData.aureole = aureole;
				// A repeated id makes Add throw ArgumentException; Config then exits before
				// LocalConfiged is set.
				mLocalDic1.Add(id,mHeroData);
			}
			XmlNodeList rolenodelist = xmlDoc.SelectNodes("config/rolepos/field");
			foreach(XmlNode node in rolenodelist)
			{
				PosRoleData data = new PosRoleData();
				int id = int.Parse(node.Attributes.GetNamedItem ("id").Value);
				string cost = node.Attributes.GetNamedItem ("cost").Value;
				// cost is type-num-paycode: for example, "2-100-abc" gives CostType 2, CostNum 100
				// and PayCode "abc". Fewer than three parts throws IndexOutOfRangeException.
				string[] split = cost.Split('-');
				data.RoleId = id;
				data.CostType = int.Parse(split[0]);
				data.CostNum = int.Parse(split[1]);
				data.PayCode = split[2];
				mLocalDic2.Add(id,data);
			}
			XmlNodeList  babynodelist= xmlDoc.SelectNodes("config/babypos/field");
			foreach(XmlNode node in babynodelist)
			{
				PosBabyData data = new PosBabyData();
				int id = int.Parse(node.Attributes.GetNamedItem ("id").Value);
				string cost = node.Attributes.GetNamedItem ("cost").Value;
				string[] split = cost.Split('-');
				data.BabyId = id;
				data.CostType = int.Parse(split[0]);
				data.CostNum = int.Parse(split[1]);
				data.PayCode = split[2];
				// free has two parts, type-cost, while upgradecost has three parts like cost.
				string free = node.Attributes.GetNamedItem ("free").Value;
				string[] freeSplit = free.Split('-');
				data.FreeType = int.Parse(freeSplit[0]);
				data.FreeCost = int.Parse(freeSplit[1]);
				string upCost = node.Attributes.GetNamedItem ("upgradecost").Value;
				string[] upCostSplit = upCost.Split('-');
				data.CostUpType = int.Parse(upCostSplit[0]);
				data.CostUpNum = int.Parse(upCostSplit[1]);
				data.CostUpCode = upCostSplit[2];
				mLocalDic3.Add(id,data);
			}
			LocalConfiged = true;
			
		}
		
	}
	/// <summary>
	/// //hero数据
	/// </summary>
	/// <returns>The hero data.</returns>
	/// <param name="id">Identifier.</param>
	public HeroData GetHeroData(int id)
	{
		// Parses lazily on first use, then returns null for unknown ids.
		if(!LocalConfiged)
		{
			Config();
		}
		if(mLocalDic1.ContainsKey(id))
		{
			return mLocalDic1[id];
		}
		return null;
	}


	public List<HeroData> GetBabysData()
	{
		List<HeroData> resultList = new List<HeroData>();
		if(!LocalConfiged)
		{
			Config();
		}
		foreach(HeroData data in mLocalDic1.Values)
		{
			// Keeps only entries whose isbaby field is 1, in dictionary enumeration order.
			if(data.isbaby == 1)
			{
				resultList.Add(data);
			}
		}
		return resultList;
	}
	
	public List<int> GetAllHeroId()
	{
		
		List<int> resultList = new List<int>();
		Debug.Log(1);
		// Reads mLocalDic1 without calling Config, so Config must have run first.
		foreach(int id in mLocalDic1.Keys)
		{
			resultList.Add(id);
		}
		return resultList;
	}
	
	public List<NpcObject> GetAllHero()
	{
		List<NpcObject> resultList = new List<NpcObject>();
		if(!LocalConfiged)
		{
			Config();
		}
		// index counts configured heroes from 1 and becomes the id of placeholder entries; for
		// example, the third hero enumerated gets id 3 if unowned.
		int index = 0;
		//默认1级
		foreach(HeroData data in mLocalDic1.Values)
		{
			index ++;
			
			NpcObject hero = ServiceManager.ServiceScene.GetMainRole().GetHeroByNpcId(data.id);
			
			// For a hero the main role does not own, this builds a placeholder at level 1 with
			// isLock 0. An owned hero is the object the main role returns, with isLock set to 1,
			// so this call changes that object.
			if(hero == null)
			{///没有次数据
				hero = new NpcObject();
				hero.id = index;
				hero.npcId = data.id;
				hero.level = 1;
				hero.isFight = 0;
				hero.isFormation = 0;
				hero.isLock = 0;
				hero.isBaby = data.isbaby;
				hero.hangup = false;
				resultList.Add(hero);
			}
			else
			{
				hero.isLock = 1;
				resultList.Add(hero);
			}
			
		}
		return resultList;
	}
	
	public NpcObject GetHeroById(int npcid)
	{
		// Rebuilds the whole merged list on each call, then scans it; returns null if npcid is not
		// a configured hero.
		List<NpcObject> resultList = GetAllHero();
		for(int i = 0 ; i < resultList.Count ; i ++)
		{
			if(resultList[i].npcId == npcid)
			{
				return resultList[i];
			}
		}
		return null;
	}
	//人物位置数据
	public PosRoleData HeroGetType(int npcId)
	{
		if(!LocalConfiged)
		{
			Config();
		}
		// Returns null when no rolepos entry has this id.
		if(mLocalDic2.ContainsKey(npcId))
		{
			return mLocalDic2[npcId];
		}
		return null;
	}

	public List<PosRoleData> AllHeroGetType()
	{
		if(!LocalConfiged)
		{
			Config();
		}
		List<PosRoleData> heroList = new List<PosRoleData>();
		foreach(KeyValuePair<int,PosRoleData> item in mLocalDic2)
		{
			heroList.Add(item.Value);
		}
		return heroList;
	}
	//童男位置数据
	public PosBabyData BabyGetType(int babyId)
	{
		if(!LocalConfiged)
		{
			Config();
		}
		if(mLocalDic3.ContainsKey(babyId))
		{
			return mLocalDic3[babyId];
		}
		return null;
	}
	public List<PosBabyData> AllBabyGetType()
	{
		List<PosBabyData> heroList = new List<PosBabyData>(); 
		// Reads mLocalDic3 without calling Config, so Config must have run first.
		foreach(KeyValuePair<int,PosBabyData> item in mLocalDic3)
		{
			heroList.Add(item.Value);
		}
		return heroList;
	}
}
/// <summary>
/// One parsed hero row; attack_pef and defend_pef hold the attribute value divided by 100.
/// </summary>
public class HeroData
{
	public int id;
	public string name;
	public string desc;
	public int natural;
	public int quality;
	public int attack;
	public int attack_inc;
	public int hp;
	public int hp_inc;
	public int crit;
	public string icon;

	public string modelicon;

	public string shopicon;
	public string model;
	public int skillId;
	public int isbaby;
	public int hurtmiss;
	public string attacksound1;
	public string attacksound2;
	public string attacksound3;
	public string beattacksound;
	public int sale;
	public int levelmax;
	public int detail_id;
	public float attack_pef;
	public float defend_pef;
	public int evolutionId;
	public string rolepose;
	public string aureole;


}
public class PosRoleData
{
	public int RoleId;
	public int CostType;
	public int CostNum;
	public string PayCode;
}
/// <summary>
/// The CostUp fields come from the upgradecost attribute, and FreeType and FreeCost come from the
/// free attribute.
/// </summary>
public class PosBabyData
{
	public int BabyId;
	public int CostType;
	public int CostNum;
	public string PayCode;
	public int CostUpType;
	public int CostUpNum;
	public string CostUpCode;
	public int FreeType;
	public int FreeCost;
}
