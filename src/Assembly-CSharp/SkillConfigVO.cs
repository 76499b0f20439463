/*
 * Parses the skill XML into SkillData records keyed by id, one per config/skill_list/skill
 * element. GetSkillData serves them and runs Config on first use. Most attributes are required.
 * warning, param, effectparent and effect0 are optional, and frame is a packed list turned into a
 * dictionary. Floats are parsed with the invariant culture, so "0.5" reads the same under any
 * device locale.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

public class SkillConfigVO : BaseConfigVO
{
	private string mData;
	public string XmlName = "skill_conf";
	private string mDebugPath = "force/config/skill_conf";

	private Dictionary<int, SkillData> mLocalDic = null;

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
			mLocalDic = new Dictionary<int, SkillData>();

			XmlDocument document = new XmlDocument();
			document.LoadXml(mData);
			XmlNodeList skillNodeList = document.SelectNodes("config/skill_list/skill");

			foreach (XmlNode node2 in skillNodeList)
			{
				// The id is read first because it is both stored in the record and used as the
				// dictionary key. A repeated id makes Add throw and leaves LocalConfiged false.
				int id = int.Parse(node2.Attributes.GetNamedItem("id").Value);
				SkillData data = new SkillData();
				data.id = id;
				// The type field is filled from the clientType attribute.
				data.type = int.Parse(node2.Attributes.GetNamedItem("clientType").Value);
				data.hp = int.Parse(node2.Attributes.GetNamedItem("hp").Value);
				data.cd = float.Parse(node2.Attributes.GetNamedItem("cd").Value, CultureInfo.InvariantCulture);
				data.per = float.Parse(node2.Attributes.GetNamedItem("per").Value, CultureInfo.InvariantCulture);
				data.playanim = int.Parse(node2.Attributes.GetNamedItem("playanim").Value);
				data.hitType = int.Parse(node2.Attributes.GetNamedItem("hitType").Value);
				data.mp = int.Parse(node2.Attributes.GetNamedItem("mp").Value);
				// hurtnum and bufftype are always read here, so their class defaults of 1 and -1
				// never survive parsing.
				data.hurtnum = int.Parse(node2.Attributes.GetNamedItem("hurtnum").Value);

				data.name = node2.Attributes.GetNamedItem("name").Value;
				data.icon = node2.Attributes.GetNamedItem("icon").Value;
				data.desc = node2.Attributes.GetNamedItem("desc").Value;

				data.effect = node2.Attributes.GetNamedItem("effect").Value;
				data.sound = node2.Attributes.GetNamedItem("sound").Value;
				data.skillsound = node2.Attributes.GetNamedItem("skillsound").Value;
				data.shaketime = float.Parse(node2.Attributes.GetNamedItem("shaketime").Value, CultureInfo.InvariantCulture);
				data.shakedelay = float.Parse(node2.Attributes.GetNamedItem("shakedelay").Value, CultureInfo.InvariantCulture);
				data.shaketype = node2.Attributes.GetNamedItem("shaketype").Value;
				data.shakesize = float.Parse(node2.Attributes.GetNamedItem("shakesize").Value, CultureInfo.InvariantCulture);
				data.hurtframe = float.Parse(node2.Attributes.GetNamedItem("hurtframe").Value, CultureInfo.InvariantCulture);
				data.hurtdistance = float.Parse(node2.Attributes.GetNamedItem("hurtdistance").Value, CultureInfo.InvariantCulture);
				data.hurtparam = node2.Attributes.GetNamedItem("hurtparam").Value;
				data.bufftype = int.Parse(node2.Attributes.GetNamedItem("bufftype").Value);
				data.buffmodel = node2.Attributes.GetNamedItem("buffmodel").Value;

				// These attributes are optional. When one is absent, warning keeps its
				// empty-string default, while param, effectparent and effect0 stay null, so
				// readers must handle both.
				if (node2.Attributes.GetNamedItem("warning") != null)
				{
					data.warning = node2.Attributes.GetNamedItem("warning").Value;
				}

				// frame is required, even though it is parsed only after the optional attributes.
				string frame = node2.Attributes.GetNamedItem("frame").Value;
				if (node2.Attributes.GetNamedItem("param") != null)
				{
					data.param = node2.Attributes.GetNamedItem("param").Value;
				}

				if (node2.Attributes.GetNamedItem("effectparent") != null)
				{
					data.effectparent = node2.Attributes.GetNamedItem("effectparent").Value;
				}

				if (node2.Attributes.GetNamedItem("effect0") != null)
				{
					data.effect0 = node2.Attributes.GetNamedItem("effect0").Value;
				}

				Dictionary<int, float> frameDic = new Dictionary<int, float>();
				// frame holds key,value pairs separated by ';', so "5,0.3;12,0.8" becomes {5: 0.3,
				// 12: 0.8}. A trailing ';' yields an empty entry whose int.Parse throws, and a
				// repeated key makes Add throw.
				string[] frames = frame.Split(';');
				for (int i = 0; i < frames.Length; i++)
				{
					string[] framenumber = frames[i].Split(',');
					int key = int.Parse(framenumber[0]);
					float value = float.Parse(framenumber[1], CultureInfo.InvariantCulture);
					frameDic.Add(key, value);
				}

				data.frame = frameDic;

				mLocalDic.Add(id, data);
			}

			LocalConfiged = true;
		}
	}

	//获取技能数据
	public SkillData GetSkillData(int id)
	{
		if (!LocalConfiged)
			Config();

		// An unknown id returns null.
		if (mLocalDic.ContainsKey(id))
		{
			return mLocalDic[id];
		}

		return null;
	}
}
//------------------------------------------------------------------------------------//

public class SkillData
{
	public int id;
	public int type;
	public float cd;
	public int mp;
	public string name;
	public string icon;
	public string desc;
	public int hp;
	public float per;
	public float shaketime;
	public float shakedelay;
	public float hurtframe;
	public float hurtdistance;
	public string hurtparam;
	public int playanim;
	public int hitType;
	public string shaketype;
	public float shakesize;
	public int hurtnum = 1;
	public int bufftype = -1;
	public string buffmodel = string.Empty;
	public string warning = string.Empty;
	public string effect;
	public string sound;
	public string skillsound;
	public Dictionary<int, float> frame;
	public string param;
	public string effectparent;
	public string effect0;
};
