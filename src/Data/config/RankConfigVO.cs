/*
 * Parses a rank XML config from config/rank/field into RankData records keyed by id. The Data
 * setter picks the assigned XML, or a bundled TextAsset when IResManager.ResDebug is set. Config
 * parses once, guarded by LocalConfiged. GetRankData runs it lazily, but GetAllRankId and
 * GetAllRankData read the dictionary directly, so one of the other two must run first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class RankConfigVO : BaseConfigVO {

	public string XmlName = "Rank_conf";

	private string mData;
	private string mDebugPath = "force/config/Rank_conf";
	
	private Dictionary<int,RankData> mLocalDic;
	
	public RankConfigVO()
	{
		
	}
	
	public string Data
	{
		set
		{
			// Debug mode ignores the assigned value and loads the asset at mDebugPath.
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
			mLocalDic = new Dictionary<int, RankData>();
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(mData);
			XmlNodeList list = doc.SelectNodes("config/rank/field");
			foreach(XmlNode node in list)
			{
				int id = int.Parse(node.Attributes.GetNamedItem("id").Value);
				string name = node.Attributes.GetNamedItem("name").Value;
				int passnum = int.Parse(node.Attributes.GetNamedItem("passnum").Value);
				int time = int.Parse(node.Attributes.GetNamedItem("time").Value);
				// The XML attribute is named change and is stored as rankchange.
				int rankchange = int.Parse(node.Attributes.GetNamedItem("change").Value);
				
				RankData vo = new RankData();
				vo.id = id;
				vo.name = name;
				vo.passnum = passnum;
				vo.time = time;
				vo.rankchange = rankchange;
				// A repeated id makes Add throw and stops the parse.
				mLocalDic.Add(id,vo);
			}
			LocalConfiged = true;
		}
	}
	
	public RankData GetRankData(int id)
	{
		if(!LocalConfiged){
			Config();
		}
		if(mLocalDic.ContainsKey(id)){
			return mLocalDic[id];
		}
		return null;
	}
	
	public List<int> GetAllRankId()
	{
		List<int> lst = new List<int>();
		// The returned list is a new copy, in dictionary enumeration order.
		foreach(int id in mLocalDic.Keys)
		{
			lst.Add(id);
		}
		return lst;
	}
	
	public List<RankData> GetAllRankData()
	{
		List<RankData> lst = new List<RankData>();
		// Copies the references into a new list; the RankData objects themselves are shared with
		// the dictionary.
		foreach(RankData vo in mLocalDic.Values)
		{
			lst.Add(vo);
		}
		return lst;
	}
}

public class RankData{

	public int id;
	public string name;
	public int passnum;
	public int time;
	public int rankchange;//升级按照排名前多少名可获得升级

}
