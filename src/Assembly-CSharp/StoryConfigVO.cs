/*
 * Parses the story XML into ordered lists of StoryData, one list per story element keyed by its
 * id. Each entry is built from a child element, in document order. GetStory runs Config on first
 * use.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class StoryConfigVO : BaseConfigVO
{
	private string mData;
	public string XmlName = "story_conf";
	private string mDebugPath = "force/config/story_conf";

	private Dictionary<int, List<StoryData>> mLocalDic = null;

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
			mLocalDic = new Dictionary<int, List<StoryData>>();

			XmlDocument document = new XmlDocument();
			document.LoadXml(mData);
			XmlNodeList signlist = document.SelectNodes("config/story");

			foreach (XmlNode node2 in signlist)
			{
				int storyid = int.Parse(node2.Attributes.GetNamedItem("id").Value);
				List<StoryData> storyDatas = new List<StoryData>();
				XmlNodeList nodeList = node2.ChildNodes;
				// Every child node is read as an element with id, name, text and icon. A comment
				// or text node inside a story has no attributes, so reading it would throw.
				foreach (XmlNode signnode in nodeList)
				{
					StoryData signData = new StoryData();

					int id = int.Parse(signnode.Attributes.GetNamedItem("id").Value);
					string name = signnode.Attributes.GetNamedItem("name").Value;
					string text = signnode.Attributes.GetNamedItem("text").Value;
					string icon = signnode.Attributes.GetNamedItem("icon").Value;

					// Each entry stores the parent story id, so all entries of one story carry the
					// same id.
					signData.id = storyid;
					signData.name = name;
					signData.text = text;
					signData.icon = icon;
					storyDatas.Add(signData);
				}

				mLocalDic.Add(storyid, storyDatas);
			}

			LocalConfiged = true;
		}
	}

	public List<StoryData> GetStory(int id)
	{
		if (!LocalConfiged)
			Config();

		// A missing id is only logged. The indexer below then throws KeyNotFoundException, so
		// callers never get null.
		if (!mLocalDic.ContainsKey(id))
		{
			UnityEngine.Debug.LogError("storyid:"+id);
		}

		return mLocalDic[id];
	}
}
//------------------------------------------------------------------------------------//

public class StoryData
{
	public int id;
	public string name;
	public string text;
	public string icon;
}
