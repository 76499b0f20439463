/*
 * Parses an occ XML config into OccData records keyed by id. The Data setter takes the assigned
 * XML, or a bundled TextAsset when IResManager.ResDebug is set. Config runs once, guarded by
 * LocalConfiged. GetOccData runs it on first use, while GetAllOcc reads the dictionary directly
 * and needs Config to have run first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class OccConfigVO : BaseConfigVO {

	public string XmlName = "occ_conf";

	private string mData;
	private string mDebugPath = "force/config/occ_conf";
	
	private Dictionary<int,OccData> mLocalDic;
	
	public OccConfigVO()
	{
		
	}
	
	public string Data
	{
		set
		{
			// In debug mode the assigned value is ignored in favour of the asset at mDebugPath.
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
			mLocalDic = new Dictionary<int, OccData>();
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(mData);
			XmlNodeList list = doc.SelectNodes("config/field");
			foreach(XmlNode node in list)
			{
				int id = int.Parse(node.Attributes.GetNamedItem("id").Value);
				string name = node.Attributes.GetNamedItem("name").Value;
				string desc = node.Attributes.GetNamedItem("desc").Value;
				// The attribute name QuityLevel must match the XML exactly; its value becomes
				// OccData.quality.
				int qlevel = int.Parse(node.Attributes.GetNamedItem("QuityLevel").Value);
				string icon = node.Attributes.GetNamedItem("Icon").Value;
				string modelicon = node.Attributes.GetNamedItem("ModelIcon").Value;
				int skillId = int.Parse(node.Attributes.GetNamedItem("SkillId").Value);
				int sale = int.Parse(node.Attributes.GetNamedItem("sale").Value);
				
				OccData vo = new OccData();
				vo.id = id;
				vo.name = name;
				vo.desc = desc;
				vo.quality = qlevel;
				vo.icon = icon;
				vo.modelicon = modelicon;
				vo.skillId = skillId;
				vo.sale = sale;
				// Duplicate ids make Add throw, leaving LocalConfiged false.
				mLocalDic.Add(id,vo);
			}
			LocalConfiged = true;
		}
	}
	
	public OccData GetOccData(int id)
	{
		if(!LocalConfiged){
			Config();
		}
		if(mLocalDic.ContainsKey(id)){
			return mLocalDic[id];
		}
		return null;
	}
	
	public List<int> GetAllOcc()
	{
		List<int> lst = new List<int>();
		// Copies the keys into a new list, so callers can change it without touching the
		// dictionary.
		foreach(int id in mLocalDic.Keys)
		{
			lst.Add(id);
		}
		return lst;
	}
}

public class OccData{

	public int id;

	public string name;

	public string desc;
	
	public int quality;

	public string icon;
	
	public string modelicon;
	
	public int skillId;
	
	public int sale;
}
