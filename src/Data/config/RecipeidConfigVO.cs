/*
 * Parses recipe XML into PieceData records. The dictionary is keyed by the material id rather than
 * the recipe id, so GetData takes a piece id and returns the recipe that consumes it. Parsing runs
 * once under LocalConfiged, and GetData triggers it on first use.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;


public class RecipeidConfigVO : BaseConfigVO {

	public string XmlName = "recipe_conf";

	private string mData;
	private string mDebugPath = "force/config/recipe_conf";
	
	private Dictionary<int,PieceData> mLocalDic;
	
	public RecipeidConfigVO()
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
			mLocalDic = new Dictionary<int, PieceData>();
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(mData);
			string strPiece = string.Empty;
			string[] pData = null;
			XmlNodeList list = doc.SelectNodes("config/recipe/field");
			foreach(XmlNode node in list)
			{
				int id = int.Parse(node.Attributes.GetNamedItem("recipeid").Value);//合成规则ID
				int composeid = int.Parse(node.Attributes.GetNamedItem("destid").Value);//合成后ID
				
				// mtrl_item is a dash-separated triple of type, id and count, e.g. "2-301-10"
				// gives type 2, pieceid 301 and piecenum 10. Only one material per recipe is read.
				strPiece = node.Attributes.GetNamedItem("mtrl_item").Value;
				pData = strPiece.Split(new char[]{'-'});
				int type = int.Parse(pData[0]);
				int pieceid = int.Parse(pData[1]);
				int piecenum = int.Parse(pData[2]);
				
				PieceData pd = new PieceData();
				pd.index = id;
				pd.composeid = composeid;
				pd.type = type;
				pd.pieceid = pieceid;
				pd.piecenum = piecenum;

				// Keyed by pieceid, so two recipes using the same material make Add throw.
				mLocalDic.Add(pieceid,pd);
			}

			LocalConfiged = true;
		}
	}
	
	public PieceData GetData(int id)
	{
		if(!LocalConfiged){
			Config();
		}
		if(mLocalDic.ContainsKey(id)){
			return mLocalDic[id];
		}
		return null;
	}
}

public class PieceData{
	public int index;//选择规则
	public int type;//类别，1 装备，2 材料(灵魂石) ，3道具
	public int pieceid;//碎片ID/材料ID/装备ID/道具ID
	public int piecenum;//碎片、材料个数
	public int composeid;
}
