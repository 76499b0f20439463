/*
 * Parses the user guide XML into StepDataDic entries keyed by step id. Each entry holds a start
 * condition and an ordered list of UserGuideStepData built from the step's child elements. Config
 * parses only once. GetAllSteps and GetTotalStepCount run it on demand, while GetTargetStep and
 * GetIndexData read mLocalDic directly and need it parsed already. Vectors, flags and rewards are
 * decoded from packed strings in each child.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class UserGuideVO : BaseConfigVO
{
	private string mData;
	public string XmlName = "userguide_conf";
	private string mDebugPath = "force/config/userguide_conf";

	private Dictionary<int, StepDataDic> mLocalDic = null;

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
			mLocalDic = new Dictionary<int, StepDataDic>();

			XmlDocument document = new XmlDocument();
			document.LoadXml(mData);
			XmlNodeList stepList = document.SelectNodes("config/step");

			foreach (XmlNode stepnode in stepList)
			{
				StepDataDic mDataDic = new StepDataDic();

				int nowstep = int.Parse(stepnode.Attributes.GetNamedItem("id").Value);
				mDataDic.id = nowstep;
				mDataDic.mUserSteps = new List<UserGuideStepData>();

				string strcondition = stepnode.Attributes.GetNamedItem("condition").Value;
				// condition is type and parameter joined by '-', so "1-5" gives type 1 and parme
				// "5". For Type_None the text may be just "0", and parme becomes empty. Any other
				// type needs the dash, or conditionData[1] throws.
				string[] conditionData = strcondition.Split('-');
				UserGuideCondition conditiondata = new UserGuideCondition();
				conditiondata.type = int.Parse(conditionData[0]);
				if (conditiondata.type == UserGuideConditionType.Type_None)
				{
					conditiondata.parme = string.Empty;
				}
				else
				{
					conditiondata.parme = conditionData[1];
				}
				mDataDic.condition = conditiondata;

				XmlNodeList childNodeList = stepnode.ChildNodes;
				// Every child node must be an element carrying all the attributes read below; a
				// missing attribute makes the Value read throw.
				foreach (XmlNode childNode in childNodeList)
				{
					UserGuideStepData data = new UserGuideStepData();

					int index = int.Parse(childNode.Attributes.GetNamedItem("stepindex").Value);
					data.index = index;

					string arrowRotation = childNode.Attributes.GetNamedItem("arrowrotation").Value;
					string[] arrowRotations = arrowRotation.Split(',');
					// Vectors are three comma-separated integers, such as "0,0,90". Each part goes
					// through int.Parse, so a part like "1.5" throws FormatException and fewer
					// than three parts throws on indexing.
					UnityEngine.Vector3 vecrotation = new Vector3(int.Parse(arrowRotations[0]), int.Parse(arrowRotations[1]), int.Parse(arrowRotations[2]));
					data.arrowRotation = vecrotation;

					string arrowpos = childNode.Attributes.GetNamedItem("arrowpos").Value;
					string[] arrowposs = arrowpos.Split(',');
					UnityEngine.Vector3 vecarrowpos = new Vector3((float)int.Parse(arrowposs[0]), (float)int.Parse(arrowposs[1]), (float)int.Parse(arrowposs[2]));
					data.arrowPos = vecarrowpos;

					string textpos = childNode.Attributes.GetNamedItem("textpos").Value;
					string[] textposs = textpos.Split(',');
					UnityEngine.Vector3 vectextpos = new Vector3((float)int.Parse(textposs[0]), (float)int.Parse(textposs[1]), (float)int.Parse(textposs[2]));
					data.textPos = vectextpos;

					string triggertype = childNode.Attributes.GetNamedItem("triggertype").Value;
					data.triggertype = triggertype;

					string strclickOffset = childNode.Attributes.GetNamedItem("clickOffset").Value;
					string[] clickOffset = strclickOffset.Split(',');
					UnityEngine.Vector3 vectorclick = new Vector3(int.Parse(clickOffset[0]), int.Parse(clickOffset[1]), int.Parse(clickOffset[2]));
					data.clickOffset = vectorclick;

					string texttype = childNode.Attributes.GetNamedItem("texttype").Value;
					data.texttype = texttype;

					string text = childNode.Attributes.GetNamedItem("text").Value;
					data.text = text;

					string clickAnchor = childNode.Attributes.GetNamedItem("anchors").Value;
					data.clickAnchor = clickAnchor;

					string clickPath = childNode.Attributes.GetNamedItem("clickpath").Value;
					data.clickPath = clickPath;

					string lightPath = childNode.Attributes.GetNamedItem("lightPath").Value;
					data.lightPath = lightPath;

					// clickdaley feeds clickDelay and is parsed with the invariant culture, so
					// "0.5" works under any locale.
					float clickDelay = float.Parse(childNode.Attributes.GetNamedItem("clickdaley").Value, System.Globalization.CultureInfo.InvariantCulture);
					data.clickDelay = clickDelay;

					string picpath = childNode.Attributes.GetNamedItem("picpath").Value;
					data.picpath = picpath;

					int over = int.Parse(childNode.Attributes.GetNamedItem("sendover").Value);
					int find = int.Parse(childNode.Attributes.GetNamedItem("findNext").Value);
					int indexadd = int.Parse(childNode.Attributes.GetNamedItem("indexadd").Value);
					// Only the value 1 turns a flag on; 0, 2 or any other integer gives false.
					data.sendOver = over == 1 ? true : false;
					data.findNext = find == 1 ? true : false;
					data.indexadd = indexadd;

					CarbonReward rewarddata = new CarbonReward();
					string strreward = childNode.Attributes.GetNamedItem("reward").Value;
					// An empty reward sets type -1 and leaves id and num unassigned. Otherwise the
					// text is type-id-num, so "2-1001-3" gives type 2, id 1001 and num 3.
					// conditionData is reused here as scratch, after the condition has already
					// been stored.
					if (strreward == string.Empty)
					{
						rewarddata.type = -1;
					}
					else
					{
						conditionData = strreward.Split('-');
						rewarddata.type = int.Parse(conditionData[0]);
						rewarddata.id = int.Parse(conditionData[1]);
						rewarddata.num = int.Parse(conditionData[2]);
					}
					data.reward = rewarddata;

					mDataDic.mUserSteps.Add(data);
				}

				// A repeated step id makes Add throw and leaves LocalConfiged false.
				mLocalDic.Add(nowstep, mDataDic);
			}

			LocalConfiged = true;
		}
	}

	//获得对应步骤数据
	public StepDataDic GetTargetStep(int index)
	{
		if (mLocalDic.ContainsKey(index))
		{
			return mLocalDic[index];
		}

		return null;
	}

	// 获取对应步骤数据index
	public UserGuideStepData GetIndexData(int step, int index)
	{
		// Matches on each sub-step's stepindex value, not on list position, and returns the first
		// match. Returns null when the step or the index is missing.
		List<UserGuideStepData> listData = null;

		if (mLocalDic.ContainsKey(step))
		{
			listData = mLocalDic[step].mUserSteps;
		}
		else
		{
			return null;
		}

		for (int i = 0; i < listData.Count; i++)
		{
			if (listData[i].index == index)
				return listData[i];
		}

		return null;
	}

	//获取所有userguide数据
	public Dictionary<int, StepDataDic> GetAllSteps()
	{
		// Returns the live dictionary, so callers share and can change the parsed data.
		if (!LocalConfiged)
			Config();

		return mLocalDic;
	}

	//获取所有步骤个数
	public int GetTotalStepCount()
	{
		if (!LocalConfiged)
			Config();

		// Counts step ids, not the sub-steps inside them.
		return mLocalDic.Count;
	}
}

/// <summary>
/// One guide step: its id, its start condition and its sub-steps in document order.
/// </summary>
public class StepDataDic
{
	public int id;
	public List<UserGuideStepData> mUserSteps;
	public UserGuideCondition condition;
}

public class UserGuideStepData
{
	public int index;
	public Vector3 arrowRotation;
	public Vector3 arrowPos;
	public Vector3 textPos;
	public string textAnchor;
	public Vector3 clickOffset;
	public string texttype;
	public string text;
	public string clickAnchor;
	public string clickPath;
	public string lightPath;
	public string triggertype;
	public float clickDelay;
	public bool sendOver;
	public bool findNext;
	public int indexadd;
	public string picpath;
	public CarbonReward reward;
}

public class UserGuideCondition
{
	public int type;
	public string parme;
}

public class UserGuideConditionType
{
	/// <summary>
	/// Codes compared against UserGuideCondition.type. Only Type_None changes how Config parses the
	/// condition string.
	/// </summary>
	public const int Type_None = 0;
	public const int Type_FightLevel = 1;
	public const int Type_FightStar = 2;
	public const int Type_GetItemId = 3;
	public const int Type_GetItemNum = 4;
	public const int Type_FightPower = 5;
	public const int Type_CloseUIPath = 10;
	public const int Type_HeroEquitState = 21;
}
