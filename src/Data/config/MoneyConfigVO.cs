/*
 * Reads a money XML config into MoneyData entries keyed by id and answers lookups by id and by
 * type. The Data setter stores the raw XML. When IResManager.ResDebug is set, it ignores the
 * assigned value and loads a bundled TextAsset instead. Config parses once, guarded by
 * LocalConfiged, reading gold fields and then diamond fields into one shared dictionary.
 * GetMoneyData runs Config on first use, but the two list methods read the dictionary directly, so
 * Config or GetMoneyData must have run before them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;


public class MoneyConfigVO : BaseConfigVO {

	public string XmlName = "money_conf";

	private string mData;
	private string mDebugPath = "force/config/money_conf";
	
	private Dictionary<int,MoneyData> mLocalDic;
	
	public MoneyConfigVO()
	{
		
	}
	
	public string Data
	{
		set
		{
			// In debug mode the assigned value is discarded and the text of the asset at
			// mDebugPath is stored instead.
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
			mLocalDic = new Dictionary<int, MoneyData>();
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(mData);
			// Gold and diamond rows share one dictionary keyed by id, so an id repeated across
			// both sections makes Add throw. Gold rows fill diamond and diamond rows fill rmb,
			// leaving the other at 0.
			XmlNodeList list = doc.SelectNodes("config/gold/field");
			foreach(XmlNode node in list)
			{
				MoneyData vo = new MoneyData();
				vo.typ = int.Parse(node.Attributes.GetNamedItem("typ").Value);
				vo.id = int.Parse(node.Attributes.GetNamedItem("id").Value);
				vo.diamond = int.Parse(node.Attributes.GetNamedItem("diamond").Value);
				vo.num = int.Parse(node.Attributes.GetNamedItem("num").Value);
				vo.icon = node.Attributes.GetNamedItem("icon").Value;
				vo.payid = node.Attributes.GetNamedItem("payid").Value;
				mLocalDic.Add(vo.id,vo);
			}
			
			list = doc.SelectNodes("config/diamond/field");
			foreach(XmlNode node in list)
			{
				MoneyData vo = new MoneyData();
				vo.typ = int.Parse(node.Attributes.GetNamedItem("typ").Value);
				vo.id = int.Parse(node.Attributes.GetNamedItem("id").Value);
				vo.rmb = int.Parse(node.Attributes.GetNamedItem("rmb").Value);
				vo.num = int.Parse(node.Attributes.GetNamedItem("num").Value);
				vo.icon = node.Attributes.GetNamedItem("icon").Value;
				vo.payid = node.Attributes.GetNamedItem("payid").Value;
				mLocalDic.Add(vo.id,vo);
			}
			LocalConfiged = true;
		}
	}
	
	public MoneyData GetMoneyData(int id)
	{
		if(!LocalConfiged){
			Config();
		}
		// Unknown ids return null rather than throwing.
		if(mLocalDic.ContainsKey(id)){
			return mLocalDic[id];
		}
		return null;
	}
	
	public List<int> GetAllGoldShopId()
	{
		List<int> lst = new List<int>();
		// Type 1 selects gold rows. The order of the result follows dictionary enumeration, not
		// necessarily config order.
		foreach(MoneyData vo in mLocalDic.Values)
		{
			if(vo.typ == 1){
				lst.Add(vo.id);
			}
		}
		return lst;
	}
	
	public List<int> GetAllDiamondShop()
	{
		List<int> lst = new List<int>();
		foreach(MoneyData vo in mLocalDic.Values)
		{
			if(vo.typ == 2){
				lst.Add(vo.id);
			}
		}
		return lst;
	}
}

public class MoneyData{
	public int typ;//1金币，2，钻石
	public int id;
	public int diamond;//对应钻石多少
	public int rmb;
	public int num;//玩家获得数值
	public string icon;
	public string payid;
}
