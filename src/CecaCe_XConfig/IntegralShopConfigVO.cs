/*
 * Parses the integral shop XML into entries keyed by id, and offers lookups by id plus id lists
 * filtered by tab or by the hot flag. Data supplies the text, or the bundled asset in
 * resource-debug mode, and Config fills mLocaDic once. getShopsData triggers Config itself, while
 * the list methods read mLocaDic directly and need Config to have run.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class IntegralShopConfigVO : BaseConfigVO
{
	public string XmlName = "integralshop_conf" ;
	
	private string mData;
	
	//id Integralshops
	private Dictionary<int,IntegralShopsData> mLocaDic;
	
	public IntegralShopConfigVO ()
	{
		
	}

	
	private string mDebugPath = "force/config/integralshop_conf";
	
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
			mLocaDic = new Dictionary<int,IntegralShopsData>();

			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(mData);
			
			XmlNodeList nodelist = xmlDoc.SelectNodes("config/integral/field");
			
			foreach(XmlNode node in nodelist)
			{
				IntegralShopsData idatas = new IntegralShopsData();
				idatas.tab = int.Parse(node.Attributes.GetNamedItem ("tab").Value);
				idatas.type = int.Parse(node.Attributes.GetNamedItem ("type").Value);
				idatas.id = int.Parse(node.Attributes.GetNamedItem ("id").Value);
				idatas.num = int.Parse(node.Attributes.GetNamedItem ("num").Value);
				idatas.integral = int.Parse(node.Attributes.GetNamedItem ("integral").Value);
				idatas.sales = int.Parse(node.Attributes.GetNamedItem ("sales").Value);
				idatas.hot = int.Parse(node.Attributes.GetNamedItem ("hot").Value);
				// Keyed by id, so a duplicate id in the XML makes Add throw ArgumentException;
				// every attribute read above must be present and parse as an int.
				mLocaDic.Add(idatas.id,idatas);
			}
			LocalConfiged = true;
		}
	}
	/// <summary>
	/// //Integralshops
	/// </summary>
	/// <returns>The hero data.</returns>
	/// <param name="id">Identifier.</param>
	public IntegralShopsData getShopsData(int id)
	{
		if(!LocalConfiged)
		{
			Config();
		}
		// Parses lazily on first use, then returns null for unknown ids.
		if(mLocaDic.ContainsKey(id))
		{
			return mLocaDic[id];
		}
		return null;
	}
	public List<int> GetAllShopsId()
	{
		List<int> resultList = new List<int>();
		// Copies the keys into a new list, so callers can change the result without touching
		// mLocaDic.
		foreach(int id in mLocaDic.Keys)
		{
			resultList.Add(id);
		}
		return resultList;
	}
	
	
	/// <summary>
	/// Collects ids of entries with tab 1; the sibling methods do the same for tabs 3, 2, 4 and 5.
	/// Order follows the dictionary's enumeration, and an empty list means no match.
	/// </summary>
	public List<int> GetAllHeroShopId()
	{
		List<int> resultList = new List<int>();
		foreach(IntegralShopsData data in mLocaDic.Values)
		{
			if(data.tab == 1)
			{
				resultList.Add(data.id);
			}
		}
		return resultList;
	}
	
	
	public List<int> GetAllPanterShopId()
	{
		List<int> resultList = new List<int>();
		foreach(IntegralShopsData data in mLocaDic.Values)
		{
			if(data.tab == 3)
			{
				resultList.Add(data.id);
			}
		}
		return resultList;
	}
	
	public List<int> GetAllEquipmentShopId()
	{
		List<int> resultList = new List<int>();
		foreach(IntegralShopsData data in mLocaDic.Values)
		{
			if(data.tab == 2)
			{
				resultList.Add(data.id);
			}
		}
		return resultList;
	}
	
	public List<int> GetAllGemShopId()
	{
		List<int> resultList = new List<int>();
		foreach(IntegralShopsData data in mLocaDic.Values)
		{
			if(data.tab == 4)
			{
				resultList.Add(data.id);
			}
		}
		return resultList;
	}

	public List<int> GetAllPropShopId()
	{
		List<int> resultList = new List<int>();
		foreach(IntegralShopsData data in mLocaDic.Values)
		{
			if(data.tab == 5)
			{
				resultList.Add(data.id);
			}
		}
		return resultList;
	}
	/// <summary>
	/// ///换宝数据
	/// </summary>
	/// <returns>The hot shop identifier.</returns>
	public List<int> GetAllHotShopId()
	{
		// Filters on hot == 1 rather than on tab, so an item can appear both here and in its tab's
		// list.
		List<int> resultList = new List<int>();
		foreach(IntegralShopsData data in mLocaDic.Values)
		{
			if(data.hot == 1)
			{
				resultList.Add(data.id);
			}
		}
		return resultList;
	}
}
public class IntegralShopsData
{
	public int id;
	public int tab;
	public int hot;
	public int type;
	public int num;
	public int integral;
	public int sales;
}
