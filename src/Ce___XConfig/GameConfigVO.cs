/*
 * Loads the upgrade cost table from XML and answers cost queries for hero and equipment levels.
 * The Data setter stores the XML text, or a bundled copy in resource-debug mode. Config then
 * parses it once into one UpGradeDataList per upgrade type, plus the baby id and count, and the
 * lookup and summing methods read that cache. Each level entry carries an UpGradeEventData chosen
 * from its tag, so callers can run CheckLevelGift without knowing the kind of event. Free hero and
 * free equipment events gate on the main role's recorded award level, pay events gate on the
 * GameConfig switches, and untagged levels share one instance that only logs.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class GameConfigVO : BaseConfigVO
{
	/// <summary>
	/// Raw XML text kept between the Data setter and Config; inside Config's loops the name is
	/// shadowed by a local UpGradeData.
	/// </summary>
	private string mData;
	/// <summary>
	/// Parsed tables keyed by UpGradType value (Type_Hero, Type_Equip), each mapping a level to its
	/// UpGradeData; null until Config runs.
	/// </summary>
	private Dictionary<int,UpGradeDataList> mLocalDic;
	/// <summary>
	/// Filled, together with mBabyNum, from the id and num attributes of the config/babynum node;
	/// both stay 0 until Config runs.
	/// </summary>
	private int mBabyId;
	private int mBabyNum;

	public GameConfigVO ()
	{
		
	}

	public string XmlName = "upgrade_conf" ;
	
	private string mDebugPath = "force/config/upgrade_conf";
	
	public string Data 
	{
		set 
		{
			// In resource-debug mode the passed value is ignored and the XML comes from the
			// Resources asset at mDebugPath instead.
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
		// LocalConfiged makes parsing happen once; Data must already be set, because LoadXml
		// parses mData.
		if(!LocalConfiged)
		{
			mLocalDic = new Dictionary<int, UpGradeDataList>();
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(mData);
			//设置升级数据
			XmlNodeList heroList = xmlDoc.SelectNodes("config/hero/field");
			UpGradeDataList heroDataList = new UpGradeDataList();
			heroDataList.mDataList = new Dictionary<int, UpGradeData>();
			heroDataList.Type = UpGradType.Type_Hero;
			foreach(XmlNode heronode in heroList)
			{
				UpGradeData mData = new UpGradeData();
				// Note the attribute mapping: the XML gold attribute fills coin, and diamond fills
				// gold.
				mData.level = int.Parse(heronode.Attributes.GetNamedItem("Level").Value);
				mData.coin = int.Parse(heronode.Attributes.GetNamedItem("gold").Value);
				mData.gold = int.Parse(heronode.Attributes.GetNamedItem("diamond").Value);
				string tagStr = heronode.Attributes.GetNamedItem("tag").Value;
				UpGradeEventData upGradeEvent;
				// A tag of "0" means no event; otherwise it is type-giftid. For example, "1-5"
				// gives a free hero event with gift 5 and "2-7" gives a pay event with gift 7. A
				// non-zero tag without a hyphen throws when taglist[1] is read.
				if(tagStr != "0"){
					
					string[] taglist = tagStr.Split('-');
					int type = int.Parse(taglist[0]);
					int giftid = int.Parse(taglist[1]);
					if(type == 1){
						upGradeEvent = FreeHeroUpGradeEvent.CreatFreeHeroUpGradeEvent(mData.level, type, giftid);
					}
					else{
						upGradeEvent = PayUpGradEvent.CreatPayUpGradEvent(mData.level, type, giftid);
					}
				}else{
					// Every untagged level, hero or equipment, gets the same shared
					// NullUpGradeEventData instance.
					upGradeEvent = NullUpGradeEventData.GetNullUpGrade();
				}
				mData.tag = tagStr;
				mData.upgradeEvent = upGradeEvent;
				// Keyed by level, so two hero fields with the same Level make Add throw
				// ArgumentException.
				heroDataList.mDataList.Add(mData.level, mData);
			}
			
			XmlNodeList equitList = xmlDoc.SelectNodes("config/eqpt/field");
			UpGradeDataList equitDataList = new UpGradeDataList();
			equitDataList.mDataList = new Dictionary<int, UpGradeData>();
			equitDataList.Type = UpGradType.Type_Equip;
			foreach(XmlNode equitnode in equitList)
			{
				UpGradeData mData = new UpGradeData();
				mData.level = int.Parse(equitnode.Attributes.GetNamedItem("Level").Value);
				mData.coin = int.Parse(equitnode.Attributes.GetNamedItem("gold").Value);
				mData.gold = int.Parse(equitnode.Attributes.GetNamedItem("diamond").Value);
				string tagStr = equitnode.Attributes.GetNamedItem("tag").Value;
				UpGradeEventData upGradeEvent;
				if(tagStr != "0"){
					
					string[] taglist = tagStr.Split('-');
					int type = int.Parse(taglist[0]);
					int giftid = int.Parse(taglist[1]);
					// Same tag scheme as heroes, except that type 1 yields a free equipment event.
					if(type == 1){
						upGradeEvent = FreeEquitUpGradeEvent.CreatFreeEquitUpGradeEvent(mData.level, type, giftid);
					}
					else{
						upGradeEvent = PayUpGradEvent.CreatPayUpGradEvent(mData.level, type, giftid);
					}
				}else{
					upGradeEvent = NullUpGradeEventData.GetNullUpGrade();
				}
				mData.tag = tagStr;
				mData.upgradeEvent = upGradeEvent;
				equitDataList.mDataList.Add(mData.level, mData);
			}
			mLocalDic.Add(UpGradType.Type_Hero, heroDataList);
			mLocalDic.Add(UpGradType.Type_Equip, equitDataList);
			
			
			// SelectSingleNode returns null when config/babynum is absent, so that node must exist
			// or the next line throws.
			XmlNode babyNode = xmlDoc.SelectSingleNode("config/babynum");
			mBabyId = int.Parse(babyNode.Attributes.GetNamedItem ("id").Value);
			mBabyNum = int.Parse(babyNode.Attributes.GetNamedItem ("num").Value);
			
			LocalConfiged = true;
		}
	}
	
	/// <summary>
	/// Returns the entry for a type and level, or null if either is missing; it reads mLocalDic
	/// directly, so Config must have run first.
	/// </summary>
	public UpGradeData GetUpdateCost(int type, int level)
	{
		
		if(mLocalDic.ContainsKey(type) && mLocalDic[type].mDataList.ContainsKey(level))
		{
			return mLocalDic[type].mDataList[level];
		}
		
		return null;
	}
	
	/// <summary>
	/// Sums coin over levels level through level+num-1 and stops at the first level with no entry.
	/// Example: level 3, num 3, with coin 10 and 20 for levels 3 and 4 and no level 5, gives 30. A
	/// num of 0 or less gives 0.
	/// </summary>
	public int GeSuperLevelUpCostCoin(int type, int level, int num)
	{
		
		int result = 0;
		
		UpGradeData upgradeData = null;
		for(int i = level; i < level+num; i++)
		{
			upgradeData = GetUpdateCost(type, i);
			if(upgradeData == null)
			{
				break;
			}
			result += upgradeData.coin;
		}
		
		return result;
	}
	
	/// <summary>
	/// Same walk as GeSuperLevelUpCostCoin, but it sums the gold field, which comes from the
	/// diamond attribute.
	/// </summary>
	public int GeSuperLevelUpCostGold(int type, int level, int num)
	{
		
		int result = 0;
		
		UpGradeData upgradeData = null;
		for(int i = level ; i < level+num; i ++)
		{
			upgradeData = GetUpdateCost(type, i);
			if(upgradeData == null)
			{
				break;
			}
			result += upgradeData.gold;
		}
		
		return result;
	}


	public int GetBabyId()
	{
		return mBabyId;
	}

	public int GetBabyNum()
	{
		return mBabyNum;
	}

}

public class UpGradeDataList
{
	public int Type;
	public Dictionary<int, UpGradeData> mDataList;
}

public class UpGradeData{
	public int level;
	public int coin;
	public int gold;
	public string tag;
	public UpGradeEventData upgradeEvent;
}
/// <summary>
/// Values serve both as mLocalDic keys and as the event type passed to CheckLevelGift; Type_Settle
/// has no table in Config and appears only as an event type.
/// </summary>
public class UpGradType
{
	public const int Type_Hero = 1;
	public const int Type_Equip = 2;
	public const int Type_Settle = 3;
}
/// <summary>
/// Null-object event for untagged levels: GetNullUpGrade lazily creates one shared instance with
/// all values 0, and its CheckLevelGift only logs.
/// </summary>
public  class NullUpGradeEventData : UpGradeEventData
{
	public NullUpGradeEventData(int _level, int _type, int _giftid):base(_level, _type, _giftid)
	{
		
	}
	
	private static NullUpGradeEventData nullUpGrade;
	
	public static UpGradeEventData GetNullUpGrade()
	{
		
		if(nullUpGrade == null)
		{
			nullUpGrade = new NullUpGradeEventData(0, 0,0);
			nullUpGrade.level = 0;
			nullUpGrade.giftid = 0;
			nullUpGrade.level = 0;
		}

		return nullUpGrade;
	}
	
	public override void CheckLevelGift(int _eventType)
	{
		Debug.Log("have no tag :" + type);	
	}
}

public class FreeHeroUpGradeEvent : UpGradeEventData
{
	
	public FreeHeroUpGradeEvent(int _level, int _type, int _giftid):base(_level, _type, _giftid)
	{

	}
	
	public static FreeHeroUpGradeEvent CreatFreeHeroUpGradeEvent(int _level, int _type, int _giftid)
	{
		
		return new FreeHeroUpGradeEvent(_level, _type, _giftid);
	}
	
	/// <summary>
	/// Acts only when this level is above the main role's hero award level. The reward UI then
	/// opens unless the GameConfig switch for _eventType returns 0; an unlisted type leaves it
	/// open. The award level is raised to this level either way, so a second call for the same
	/// level does nothing. Example: award level 4 and event level 5 open the UI once and record 5.
	/// </summary>
	public override void CheckLevelGift(int _eventType)
	{
		Debug.LogError("FreeHeroUpGradeEvent:" + _eventType);
		
		if(CheckGetDiaGift())
		{
			bool isOpen = true;
			if(_eventType == UpGradType.Type_Hero)
			{
				Debug.LogError("H GameConfig.GetChargeUpdateHero :" + GameConfig.GetChargeUpdateHero());
				if(GameConfig.GetChargeUpdateHero() == 0)
				{
					isOpen = false;
				}
			}
			else if(_eventType == UpGradType.Type_Equip)
			{
				Debug.LogError("E GameConfig.GetChargeUpdateEquip :" + GameConfig.GetChargeUpdateEquip());
				if(GameConfig.GetChargeUpdateEquip() == 0)
				{
					isOpen = false;
				}
			}
			else if(_eventType == UpGradType.Type_Settle)
			{
				if(GameConfig.GetChargeUpdateSettle() == 0)
				{
					isOpen = false;
				}
			}
			if(isOpen)
			{
				UpGradeRewardController.getInstance().SetOpentype(this);
				UpGradeRewardController.getInstance().InitUI();
			}
			ServiceManager.ServiceScene.GetMainRole().UpdateHeroAwardLevel(level);
		}
	}
	
	private bool CheckGetDiaGift()
	{
		return this.level > ServiceManager.ServiceScene.GetMainRole().GetHeroAwardLevel();
	}
}

public  class FreeEquitUpGradeEvent : UpGradeEventData
{
	
	public FreeEquitUpGradeEvent(int _level, int _type, int _giftid):base(_level, _type, _giftid)
	{
		
	}
	
	public static FreeEquitUpGradeEvent CreatFreeEquitUpGradeEvent(int _level, int _type, int _giftid)
	{
		return new FreeEquitUpGradeEvent(_level, _type, _giftid);
	}
	
	/// <summary>
	/// Unlike the hero event, no GameConfig switch is checked: whenever this level is above the
	/// equip award level, the UI opens and the award level is recorded.
	/// </summary>
	public override void CheckLevelGift(int _eventType)
	{
		Debug.LogError("FreeEquitUpGradeEvent:" + _eventType);
		
		if(CheckGetDiaGift())
		{
			UpGradeRewardController.getInstance().SetOpentype(this);
			UpGradeRewardController.getInstance().InitUI();
			ServiceManager.ServiceScene.GetMainRole().UpdateEquipAwardLevel(level);
		}
	}

	private bool CheckGetDiaGift()
	{
		Debug.Log("reard level :" + ServiceManager.ServiceScene.GetMainRole().GetEquipAwardLevel());
		return this.level > ServiceManager.ServiceScene.GetMainRole().GetEquipAwardLevel();
	}
}

public class PayUpGradEvent : UpGradeEventData
{
	
	public PayUpGradEvent(int _level, int _type, int _giftid):base(_level, _type, _giftid)
	{
		
	}
	
	public static PayUpGradEvent CreatPayUpGradEvent(int _level, int _type, int _giftid)
	{
		return new PayUpGradEvent(_level, _type, _giftid);
	}
	
	/// <summary>
	/// Has no award-level check and records no level, so it acts on every call; only a GameConfig
	/// switch returning 0 for _eventType keeps the UI closed.
	/// </summary>
	public override void CheckLevelGift(int _eventType)
	{
		Debug.LogError("PayUpGradEvent:" + _eventType);
		
		//是否需要提示对话框
		bool isOpen = true;
		if(_eventType == UpGradType.Type_Hero)
		{
			Debug.LogError("GetChargeUpdateHero:" + GameConfig.GetChargeUpdateHero());
			if(GameConfig.GetChargeUpdateHero() == 0)
			{
				isOpen = false;
			}
		}
		else if(_eventType == UpGradType.Type_Equip)
		{
			if(GameConfig.GetChargeUpdateEquip() == 0)
			{
				isOpen = false;
			}
		}
		else if(_eventType == UpGradType.Type_Settle)
		{
			if(GameConfig.GetChargeUpdateSettle() == 0)
			{
				isOpen = false;
			}
		}
		if(isOpen)
		{
			UpGradeRewardController.getInstance().SetOpentype(this);
			UpGradeRewardController.getInstance().InitUI();
		}
	}
}

/// <summary>
/// Base for per-level upgrade events, holding the level, type and gift id taken from the tag; the
/// default CheckLevelGift does nothing.
/// </summary>
public class UpGradeEventData{
	
	protected int type;
	protected int giftid;
	protected int level;
	
	public UpGradeEventData(int _level, int _type, int _giftid){
		type = _type;
		giftid = _giftid;
		level = _level;
	}
	
	public int GetGiftType{
		get{
			return type;
		}
	}
	
	public int GetGiftId{
		get{
			return giftid;
		}
	}
	
	public int GetLevel{
		get{
			return level;
		}
	}
	
	public virtual void CheckLevelGift(int _eventType){

	}
}
