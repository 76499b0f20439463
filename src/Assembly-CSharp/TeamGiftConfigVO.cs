/*
 * Parses the team gift XML into TeamGiftData records keyed by their position attribute. GetData
 * returns one by position, running Config first if needed, and returns null for an unknown
 * position.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class TeamGiftConfigVO : BaseConfigVO
{
	private string mData;
	public string XmlName = "teamgift_conf";
	private string mDebugPath = "force/config/teamgift_conf";

	private Dictionary<int, TeamGiftData> mLocalDic = null;

	public string Data
	{
		set
		{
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
			mLocalDic = new Dictionary<int, TeamGiftData>();

			XmlDocument document = new XmlDocument();
			document.LoadXml(mData);
			XmlNodeList TotalCardNodeList = document.SelectNodes("config/field");

			foreach (XmlNode node2 in TotalCardNodeList)
			{
				// All three attributes are required. position doubles as the key, so two fields
				// with the same position make Add throw.
				int pos = int.Parse(node2.Attributes.GetNamedItem("position").Value);
				string icon = node2.Attributes.GetNamedItem("icon").Value;
				int click = int.Parse(node2.Attributes.GetNamedItem("click_type").Value);
				TeamGiftData data = new TeamGiftData();
				data.position = pos;
				// The icon attribute is stored as iconpath, and click_type as clicktype.
				data.iconpath = icon;
				data.clicktype = click;
				mLocalDic.Add(data.position, data);
			}

			LocalConfiged = true;
		}
	}

	public TeamGiftData GetData(int pos)
	{
		if (!LocalConfiged)
			Config();

		if (mLocalDic.ContainsKey(pos))
		{
			return mLocalDic[pos];
		}

		return null;
	}
}
//------------------------------------------------------------------------------------//

public class TeamGiftData
{
	public int position;
	public string iconpath;
	public int clicktype;
}
