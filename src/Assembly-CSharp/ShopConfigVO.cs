/*
 * Parses the shop XML into ShopsData records keyed by item id and answers lookups over them. Data
 * must be set before parsing; its setter keeps the given text or, in ResDebug mode, loads the
 * bundled text asset instead. Config parses only once, guarded by LocalConfiged, and getShopsData
 * runs it on demand. The id-list methods read mLocaDic directly, so Config must already have run.
 * Each tab or hot filter scans every record and returns ids in the dictionary's enumeration order.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class ShopConfigVO : BaseConfigVO
{
	private string mData;
	public string XmlName = "shop_conf";
	private string mDebugPath = "force/config/shop_conf";

	/// <summary>
	/// Keyed by each record's id attribute; null until Config runs.
	/// </summary>
	private Dictionary<int, ShopsData> mLocaDic = null;

	public string Data
	{
		set
		{
			// In ResDebug mode the assigned value is ignored and the text comes from the Resources
			// path instead.
			if (IResManager.ResDebug)
			{
				TextAsset textAsset = Resources.Load(mDebugPath, typeof(TextAsset)) as TextAsset;
				mData = textAsset.text;
			}
			else
			{
				mData = value;
			}
		}
	}

	public override void Config()
	{
		if (!LocalConfiged)
		{
			mLocaDic = new Dictionary<int, ShopsData>();

			XmlDocument document = new XmlDocument();
			document.LoadXml(mData);
			XmlNodeList TotalCardNodeList = document.SelectNodes("config/shop/field");

			// Every field element needs all eight attributes as integers. A missing one makes
			// GetNamedItem return null, so the Value read throws; a repeated id makes Add throw.
			// Either way LocalConfiged stays false.
			foreach (XmlNode node2 in TotalCardNodeList)
			{
				ShopsData data = new ShopsData();
				data.tab = int.Parse(node2.Attributes.GetNamedItem("tab").Value);
				data.type = int.Parse(node2.Attributes.GetNamedItem("type").Value);
				data.id = int.Parse(node2.Attributes.GetNamedItem("id").Value);
				data.num = int.Parse(node2.Attributes.GetNamedItem("num").Value);
				data.coin = int.Parse(node2.Attributes.GetNamedItem("coin").Value);
				data.gold = int.Parse(node2.Attributes.GetNamedItem("gold").Value);
				data.sales = int.Parse(node2.Attributes.GetNamedItem("sales").Value);
				data.hot = int.Parse(node2.Attributes.GetNamedItem("hot").Value);
				mLocaDic.Add(data.id, data);
			}

			LocalConfiged = true;
		}
	}

	public ShopsData getShopsData(int id)
	{
		if (!LocalConfiged)
			Config();

		// An unknown id yields null rather than throwing.
		if (mLocaDic.ContainsKey(id))
		{
			return mLocaDic[id];
		}

		return null;
	}

	public List<int> GetAllShopsId()
	{
		List<int> ids = new List<int>();
		// Copies the keys into a new list, so the caller can change it without touching mLocaDic.
		foreach (int id in mLocaDic.Keys)
		{
			ids.Add(id);
		}

		return ids;
	}

	//获取所有hero商店物品id集合
	public List<int> GetAllHeroShopId()
	{
		List<int> ids = new List<int>();
		foreach (ShopsData data in mLocaDic.Values)
		{
			if (data.tab == 1)
			{
				ids.Add(data.id);
			}
		}

		return ids;
	}

	//获取所有宝宝商店物品id结合
	public List<int> GetAllBabyShopId()
	{
		List<int> ids = new List<int>();
		foreach (ShopsData data in mLocaDic.Values)
		{
			if (data.tab == 6)
			{
				ids.Add(data.id);
			}
		}

		return ids;
	}

	//获取所有宠物商店物品id集合
	public List<int> GetAllPanterShopId()
	{
		List<int> ids = new List<int>();
		foreach (ShopsData data in mLocaDic.Values)
		{
			if (data.tab == 3)
			{
				ids.Add(data.id);
			}
		}

		return ids;
	}

	//获取所有装备商店物品id集合
	public List<int> GetAllEquipmentShopId()
	{
		List<int> ids = new List<int>();
		foreach (ShopsData data in mLocaDic.Values)
		{
			if (data.tab == 2)
			{
				ids.Add(data.id);
			}
		}

		return ids;
	}

	//获取所有宝石商店物品id集合
	public List<int> GetAllGemShopId()
	{
		List<int> ids = new List<int>();
		foreach (ShopsData data in mLocaDic.Values)
		{
			if (data.tab == 4)
			{
				ids.Add(data.id);
			}
		}

		return ids;
	}

	//获取所有道具商店物品id集合
	public List<int> GetAllPropShopId()
	{
		List<int> ids = new List<int>();
		foreach (ShopsData data in mLocaDic.Values)
		{
			if (data.tab == 5)
			{
				ids.Add(data.id);
			}
		}

		return ids;
	}

	//获取所有热销物品IDs
	public List<int> GetAllHotShopId()
	{
		List<int> ids = new List<int>();
		foreach (ShopsData data in mLocaDic.Values)
		{
			// Only a hot value of exactly 1 counts; 0, 2 or any other value is treated as not hot.
			if (data.hot == 1)
			{
				ids.Add(data.id);
			}
		}

		return ids;
	}
}
//------------------------------------------------------------------------------------//

public class ShopsData
{
	public int id;
	public int tab;		//页面id，1=英雄商店，2=装备商店，3=宠物商店，4=宝石商店,5=道具商店
	public int hot;		//是否热销
	public int type;
	public int num;
	public int coin;
	public int gold;
	public int sales;
}
