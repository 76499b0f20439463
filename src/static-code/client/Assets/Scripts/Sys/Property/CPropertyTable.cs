/*
 * Static registry that maps property names to positions and positions to UnitType numbers. The
 * order of Push calls fixes each property's index, which CProperty uses as its key; after ClearAll
 * the same order must be pushed again for stored indices to keep their meaning.
 */
using UnityEngine;
using System.Collections.Generic;

public static class CPropertyTable 
{
	static List<PropertyData> propAll = new List<PropertyData>();
	static Dictionary<string, int> propDic = new Dictionary<string, int>();
	
	/// <summary>
	/// A repeated name maps to its newest position while the old entry stays in the list; a null
	/// name gets a position but cannot be found by name.
	/// </summary>
	public static void Push(int unitType, string name)
	{
		PropertyData temp = new PropertyData();
		temp.propType = unitType;
		temp.propName = name;
        propAll.Add(temp);
		if(name != null) 
		{
			propDic[name] = propAll.Count - 1;
		}
	}
	
	public static int GetType(int nIndex)
	{
        if (propAll.Count <= nIndex)
        {
            Debug.LogError("propIndex:" + nIndex);
        }
        return propAll[nIndex].propType;
	}
	
	public static string GetName(int nIndex)
	{
        if (propAll.Count <= nIndex || 0 > nIndex)
		{
            return null;
		}
        return propAll[nIndex].propName;
	}
	
	public static int GetCount()
	{
        return propAll.Count;
	}
	
	public static int FindIndex(string name)
	{
		if(name == null)
		{
			return -1;
		}

		if (!propDic.ContainsKey(name))
		{
			return -1;
		}
		
		int index = propDic[name];
		return index;
		
	}
	
	public static void ClearAll()
	{
        propAll.Clear();
        propDic.Clear();
	}
}
