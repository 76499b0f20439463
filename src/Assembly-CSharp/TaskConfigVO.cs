/*
 * Parses the task XML into lists of TaskData, grouped by the value attribute of each type element
 * and kept in child order within each list. Only Config parses. GetAllTask, GetTaskByType and
 * GetTaskByTypeId read mLocalDic directly, so Config must have run first or they fail on a null
 * dictionary.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class TaskConfigVO : BaseConfigVO
{
	private string mData;
	public string XmlName = "task_conf";
	private string mDebugPath = "force/config/task_conf";

	private Dictionary<int, List<TaskData>> mLocalDic = null;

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
			mLocalDic = new Dictionary<int, List<TaskData>>();

			XmlDocument document = new XmlDocument();
			document.LoadXml(mData);
			XmlNodeList typelist = document.SelectNodes("config/type");

			foreach (XmlNode node2 in typelist)
			{
				int type = int.Parse(node2.Attributes.GetNamedItem("value").Value);
				List<TaskData> tasks = new List<TaskData>();

				XmlNodeList taskNodeList = node2.ChildNodes;
				// Every child node must be an element with id, name, desc, award and condition. A
				// repeated type value makes the outer Add throw.
				foreach (XmlNode node3 in taskNodeList)
				{
					TaskData data = new TaskData();
					int id = int.Parse(node3.Attributes.GetNamedItem("id").Value);
					string name = node3.Attributes.GetNamedItem("name").Value;
					string desc = node3.Attributes.GetNamedItem("desc").Value;
					int award = int.Parse(node3.Attributes.GetNamedItem("award").Value);
					string condition = node3.Attributes.GetNamedItem("condition").Value;

					data.id = id;
					data.name = name;
					data.desc = desc;
					data.award = award;
					data.condition = condition;

					tasks.Add(data);
				}

				mLocalDic.Add(type, tasks);
			}

			LocalConfiged = true;
		}
	}

	/// <summary>
	/// Returns the live dictionary, so any change a caller makes to it or its lists shows up in
	/// every later lookup.
	/// </summary>
	public Dictionary<int, List<TaskData>> GetAllTask()
	{
		return mLocalDic;
	}

	public List<TaskData> GetTaskByType(int type)
	{
		// An unknown type returns null, which GetTaskByTypeId relies on to stop early.
		if (mLocalDic.ContainsKey(type))
		{
			return mLocalDic[type];
		}

		return null;
	}

	public TaskData GetTaskByTypeId(int type, int id)
	{
		List<TaskData> listTask = GetTaskByType(type);
		if (listTask == null)
			return null;

		// Linear search through one type's list that returns the first task with a matching id, or
		// null if none matches.
		for (int i = 0; i < listTask.Count; i++)
		{
			if (listTask[i].id == id)
				return listTask[i];
		}

		return null;
	}
}
//------------------------------------------------------------------------------------//

public class TaskData
{
	public int id;
	public string name;
	public string desc;
	public int type;
	public int award;
	public string condition;
}
