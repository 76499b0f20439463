/*
 * Parses an NPC XML config into NpcData records keyed by id. The Data setter supplies the XML, or
 * a bundled TextAsset when IResManager.ResDebug is set, and Config does a one-time parse guarded
 * by LocalConfiged. Most attributes are required: for a missing one GetNamedItem returns null and
 * the .Value access throws NullReferenceException. Only warning_time, h, s and v are optional.
 * Several numeric attributes are stored in hundredths and divided by 100 on load. GetNpcData runs
 * Config lazily and returns null for unknown ids.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

public class NpcConfigVO : BaseConfigVO {

	public string XmlName = "npc_conf";

	private string mData;
	private string mDebugPath = "force/config/npc_conf";
	
	private Dictionary<int,NpcData> mLocalDic;
	
	public NpcConfigVO()
	{
		
	}
	
	public string Data
	{
		set
		{
			// When ResDebug is on, the assigned value is ignored and the asset at mDebugPath
			// supplies the XML.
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
			mLocalDic = new Dictionary<int, NpcData>();
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(mData);
			XmlNodeList list = doc.SelectNodes("config/field");
			foreach(XmlNode node in list)
			{
				int id = int.Parse(node.Attributes.GetNamedItem("id").Value);
				string name = node.Attributes.GetNamedItem("name").Value;
				string desc = node.Attributes.GetNamedItem("desc").Value;
				int attack = int.Parse(node.Attributes.GetNamedItem("Attack").Value);
				
				// InvariantCulture keeps '.' as the decimal separator whatever the device locale.
				// The stored value is the attribute divided by 100, e.g. 150 becomes 1.5.
				float attackcd = float.Parse(node.Attributes.GetNamedItem("AttackCD").Value, CultureInfo.InvariantCulture);
				attackcd /= 100;
				
				// Same hundredths scale: 250 becomes 2.5.
				float attackDistance = float.Parse(node.Attributes.GetNamedItem("AttackDistance").Value, CultureInfo.InvariantCulture);
				attackDistance /= 100;
				
				int boomtime = int.Parse(node.Attributes.GetNamedItem("BoomTime").Value);
				int def = int.Parse(node.Attributes.GetNamedItem("Def").Value);
				int hp = int.Parse(node.Attributes.GetNamedItem("MaxHp").Value);
				int crit = int.Parse(node.Attributes.GetNamedItem("Crit").Value);
				string icon = node.Attributes.GetNamedItem("Icon").Value;
				string model = node.Attributes.GetNamedItem("Model").Value;
				int skillId = int.Parse(node.Attributes.GetNamedItem("SkillId").Value);
				int iq = int.Parse(node.Attributes.GetNamedItem("IQ").Value);
				int ai = int.Parse(node.Attributes.GetNamedItem("AI").Value);
				int isboss = int.Parse(node.Attributes.GetNamedItem("isBoss").Value);
				int hurtmiss = int.Parse(node.Attributes.GetNamedItem("HurtMiss").Value);
				int speed = int.Parse(node.Attributes.GetNamedItem("Speed").Value);
				
				string ast1 = node.Attributes.GetNamedItem("AttackSound1").Value;
				string ast2 = node.Attributes.GetNamedItem("AttackSound2").Value;
				string ast3 = node.Attributes.GetNamedItem("AttackSound3").Value;
				string beast = node.Attributes.GetNamedItem("BeAttackSound").Value;

				// scale is parsed here but divided by 100 a few lines below, before it is copied
				// into vo.
				float scale = float.Parse(node.Attributes.GetNamedItem("scale").Value, CultureInfo.InvariantCulture);
				int detailID = int.Parse(node.Attributes.GetNamedItem("detail_id").Value);
				int hpbarnum = int.Parse(node.Attributes.GetNamedItem("HpBarNum").Value);
				
				string type_desc = node.Attributes.GetNamedItem("type_desc").Value;
				string desc_feat = node.Attributes.GetNamedItem("desc_feat").Value;
				string skill_desc = node.Attributes.GetNamedItem("skill_desc").Value;
				
				scale /= 100;
				
				// Default of 3 matches the NpcData initializer and is used when the attribute is
				// absent.
				float warning_time = 3f;
				if(node.Attributes.GetNamedItem("warning_time") != null){
					warning_time = float.Parse(node.Attributes.GetNamedItem("warning_time").Value, CultureInfo.InvariantCulture);
				}
				
				NpcData vo = new NpcData();
				vo.id = id;
				vo.name = name;
				vo.desc = desc;
				vo.attack = attack;
				vo.attackcd = attackcd;
				vo.attackDistance = attackDistance;
				vo.boomtime = boomtime;
				vo.def = def;
				vo.hp = hp;
				vo.crit = crit;
				vo.icon = icon;
				vo.model = model;
				vo.skillId = skillId;
				vo.isBoss = isboss;
				vo.hurtmiss = hurtmiss;
				vo.speed = speed;
				
				vo.iq = iq;
				vo.ai = ai;

				vo.attacksound1 = ast1;
				vo.attacksound2 = ast2;
				vo.attacksound3 = ast3;
				vo.beattacksound = beast;
				vo.scale = scale;
				vo.detail_id = detailID;
				vo.hpbarnum = hpbarnum;
				vo.warning_time = warning_time;
				
				vo.trait = desc_feat;
				vo.type = type_desc;
				vo.skillname = skill_desc;
				
				// h, s and v are overwritten only when present, and each present value is divided
				// by 100, so 50 becomes 0.5. Absent ones keep the NpcData defaults of 100, 1 and
				// 1.
				if(node.Attributes.GetNamedItem("h") != null){
					float h = float.Parse(node.Attributes.GetNamedItem("h").Value, CultureInfo.InvariantCulture);
					h /= 100;
					vo.h = h;
				}
				if(node.Attributes.GetNamedItem("s") != null){
					float s = float.Parse(node.Attributes.GetNamedItem("s").Value, CultureInfo.InvariantCulture);
					s /= 100;
					vo.s = s;
				}
				if(node.Attributes.GetNamedItem("v") != null){
					float v = float.Parse(node.Attributes.GetNamedItem("v").Value, CultureInfo.InvariantCulture);
					v /= 100;
					vo.v = v;
				}
				// A repeated id makes Add throw, which ends the parse before LocalConfiged is set.
				mLocalDic.Add(id,vo);
			}
			LocalConfiged = true;
		}
	}
	
	public NpcData GetNpcData(int id)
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

/// <summary>
/// Plain record filled by NpcConfigVO.Config. attackcd, attackDistance, scale, h, s and v already
/// hold the attribute value divided by 100.
/// </summary>
public class NpcData{

	public int id;

	public string name;
	
	public string type;

	public string trait;
	
	public string skillname;

	public string desc;

	public int attack;
	
	public float attackcd;
	
	public int boomtime;

	public int def;

	public int hp;
	
	public int crit;

	public string icon;
	
	public string model;
	
	public int isBoss;
	
	public int skillId;
	
	public int iq;
	
	public int ai;
	
	public int hurtmiss;
	
	public int speed;
	
	public float attackDistance;
	
	public int hpbarnum;
	
	public string attacksound1;
	public string attacksound2;
	public string attacksound3;
	public string beattacksound;
	
	public float scale;
	
	public int detail_id;
	
	/// <summary>
	/// These initializers only survive when the config row omits the matching attribute.
	/// </summary>
	public float h=100;
	
	public float s=1;
	
	public float v=1;
	
	public float warning_time=3f;
}
