/*
 * Holds a set of typed property values keyed by each property's position in CPropertyTable.
 * DeserialStream parses a byte stream into the map and uses the table to choose each value's
 * width. The named Set and Get methods turn a name into that position, check its table type, and
 * then store or read a CPropertyData. ToUserProperty converts the map into a name-keyed
 * CDataProperty, and Append merges another set into this one.
 */
using UnityEngine;
using System.Collections.Generic;

public class CProperty : IProperty
{
    /// <summary>
    /// Key is the property's CPropertyTable index, and every value stored by this class was encoded
    /// with that index's table type.
    /// </summary>
    private Dictionary<int, CPropertyData> m_DicPropData;

	public CProperty()
	{
        m_DicPropData = new Dictionary<int, CPropertyData>();
	}

	public Dictionary<int, CPropertyData> GetData()
	{
		return m_DicPropData;
	}
	
	/// <summary>
	/// Returns the read position inherited from IProperty; after DeserialStream it points just past
	/// the parsed data.
	/// </summary>
	public int GetIndex()
	{
		return index;
	}

    /// <summary>
    /// 反序列化到属性对象中
    /// </summary>
    /// <param name="_buffer"></param>
    /// <param name="_index"></param>
    public void DeserialStream(byte[] _buffer, int _index)
    {
        // Sets the read position to _index and then parses; the one-argument overload continues
        // from the current position instead.
        index = _index;
        DeserialStream(_buffer);
    }
	//序列化到属性对象总
    public void DeserialStream(byte[] _buffer)
    {
        // Layout is a short entry count, then for each entry a short property index followed by a
        // value whose width comes from the table type: 1 byte, 2 for short, 4 for int and float, 8
        // for long, or a length-prefixed string. The map is not cleared first, so indices in the
        // stream overwrite existing values and the rest are kept.
        this.buffer = _buffer;
        // Example: a count of 1, index 5 and, if index 5 is an Int, four value bytes move the
        // position by 2 + 2 + 4 = 8.
        int count = PopShort(buffer);
        for (int i = 0; i < count; i++)
        {
            CPropertyData data = null;

            short propindex = PopShort(buffer);

            int unitType = CPropertyTable.GetType(propindex);
            switch (unitType)
            {
                case (int)UnitType.Byte:
                    byte byVal = PopByte(buffer);
                    data = new CPropertyData();
                    data.Init(unitType, byVal);
                    break;
                case (int)UnitType.Short:
                    short sVal = PopShort(buffer);
                    data = new CPropertyData();
                    data.Init(unitType, sVal);
                    break;
                case (int)UnitType.Int:
                    int nVal = PopInt(buffer);
                    data = new CPropertyData();
                    data.Init(unitType, nVal);
                    break;
                case (int)UnitType.Float:
                    float fVal = PopFloat(buffer);
                    data = new CPropertyData();
                    data.Init(unitType, fVal);
                    break;
                case (int)UnitType.Long:
                    ulong lVal = PopLong(buffer);
                    data = new CPropertyData();
                    data.Init(unitType, lVal);
                    break;
                case (int)UnitType.String:
                    string strVal = PopString(buffer);
                    data = new CPropertyData();
                    data.Init(unitType, strVal);
                    break;
                // A type without a case here produces no map entry.
                default:
                    data = null;
                    break;
            }

            if (data != null)
            {
                string keyname = GetKeyName(propindex);
                // Assigning by index rather than with Add means a repeated index within one stream
                // keeps its last value.
                m_DicPropData[propindex] = data;
            }
        }
    }

    /// <summary>
    /// 将属性对象解释成可读的类对象
    /// </summary>
    /// <returns></returns>
    public CDataProperty ToUserProperty()
    {
        // Byte values are widened to short; every other listed type is added under its table name
        // through its own getter.
        CDataProperty dataProperty = new CDataProperty();
        Dictionary<int, CPropertyData>.Enumerator itr = m_DicPropData.GetEnumerator();
        while (itr.MoveNext())
        {
            int unitType = CPropertyTable.GetType(itr.Current.Key);

            string name = CPropertyTable.GetName(itr.Current.Key);
            switch (unitType)
            {
                case (int)UnitType.Byte:
                    dataProperty.Add(name, (short)itr.Current.Value.GetByte());
                    break;
                case (int)UnitType.Short:
                    dataProperty.Add(name, itr.Current.Value.GetShort());
                    break;
                case (int)UnitType.Int:
                    dataProperty.Add(name, itr.Current.Value.GetInt());
                    break;
                case (int)UnitType.Float:
                    dataProperty.Add(name, itr.Current.Value.GetFloat());
                    break;
                case (int)UnitType.Long:
                    dataProperty.Add(name, itr.Current.Value.GetLong());
                    break;
                case (int)UnitType.String:
                    dataProperty.Add(name, itr.Current.Value.GetWideStr());
                    break;
                default:
                    break;
            }
        }
        return dataProperty;
    }



	/// <summary>
	/// Each setter resolves the name to a table index and silently does nothing when the name is
	/// unknown or its table type differs. Otherwise it stores a new CPropertyData, replacing any
	/// earlier value for that index.
	/// </summary>
	public void SetByte(string propname, byte val)
    {
		int index = CPropertyTable.FindIndex(propname);
		if (index == -1)
		{
			return;
		}
		
		if(CPropertyTable.GetType(index) != (int)UnitType.Byte)
		{
			return;
		}
		
		CPropertyData temp = new CPropertyData();
		temp.Init((int)UnitType.Byte, val);
		m_DicPropData[index] = temp;
	}

	public void SetShort(string propname, short val)
	{
		int index = CPropertyTable.FindIndex(propname);
		if (index == -1)
		{
			return;
		}
		
		if(CPropertyTable.GetType(index) != (int)UnitType.Short)
		{
			return;
		}
		
		CPropertyData temp = new CPropertyData();
		temp.Init((int)UnitType.Short, val);
		m_DicPropData[index] = temp;
	}
    /// <summary>
    /// 设置当前的属性
    /// </summary>
    /// <param name="propname"></param>
    /// <param name="val"></param>
    public void SetInt(string propname, int val)
    {
        int index = CPropertyTable.FindIndex(propname);
        if (index == -1)
        {
            return;
        }

        if (CPropertyTable.GetType(index) != (int)UnitType.Int)
        {
            return;
        }

        CPropertyData temp = new CPropertyData();
        temp.Init((int)UnitType.Int, val);
        m_DicPropData[index] = temp;
    }

	public void SetFloat(string propname, float val)
	{
		int index = CPropertyTable.FindIndex(propname);
		if (index == -1)
		{
			return;
		}
		
		if(CPropertyTable.GetType(index) != (int)UnitType.Float)
		{
			return;
		}
		
		CPropertyData temp = new CPropertyData();
		temp.Init((int)UnitType.Float, val);
		m_DicPropData[index] = temp;
	}

	public void SetString(string propname, string val)
	{
		int index = CPropertyTable.FindIndex(propname);
		if (index == -1)
		{
			return;
		}
		
		if(CPropertyTable.GetType(index) != (int)UnitType.String)
		{
			return;
		}
		
		CPropertyData temp = new CPropertyData();
		temp.Init((int)UnitType.String, val);
		m_DicPropData[index] = temp;
	}

	public void SetDouble(string propname, double val)
	{
		int index = CPropertyTable.FindIndex(propname);
		if (index == -1)
		{
			return;
		}
		
		if(CPropertyTable.GetType(index) != (int)UnitType.Double)
		{
			return;
		}
		
		CPropertyData temp = new CPropertyData();
		temp.Init((int)UnitType.Double, val);
		m_DicPropData[index] = temp;
	}

	public void SetLong(string propname, ulong val)
	{
		int index = CPropertyTable.FindIndex(propname);
		if (index == -1)
		{
			return;
		}
		
		if(CPropertyTable.GetType(index) != (int)UnitType.Long)
		{
			return;
		}
		
		CPropertyData temp = new CPropertyData();
		temp.Init((int)UnitType.Long, val);
		m_DicPropData[index] = temp;
	}

	/// <summary>
	/// Returns the stored object itself, so changing it with its own setters changes this set;
	/// returns null when the name is unknown or no value is stored.
	/// </summary>
	public CPropertyData GetPropData(string propname)
	{
		int index = CPropertyTable.FindIndex(propname);
		if (index == -1)
		{
			return null;
		}
		
		if(!m_DicPropData.ContainsKey(index))
		{
			return null;
		}

		return m_DicPropData[index];
	}

    /// <summary>
    /// 根据给定的key获取对应的字节
    /// </summary>
    /// <param name="propname"></param>
    /// <param name="defaultVal"></param>
    /// <returns></returns>
	public byte GetByte(string propname, byte defaultVal)
    {
		// Each typed getter returns the default when the name is unknown, when its table type
		// differs from the requested type, or when no value has been stored yet.
		int index = CPropertyTable.FindIndex(propname);

		if (index == -1)
		{
			return defaultVal;
		}
		
		if(CPropertyTable.GetType(index) != (int)UnitType.Byte)
		{
			return defaultVal;
		}
		
		if(!m_DicPropData.ContainsKey(index))
		{
			return defaultVal;
		}
		
		return m_DicPropData[index].GetByte();
	}

    public short GetShort(string propname, short sDefault)
    {
        int index = CPropertyTable.FindIndex(propname);
        if (index == -1)
        {
            return sDefault;
        }

        if (CPropertyTable.GetType(index) != (int)UnitType.Short)
        {
            return sDefault;
        }

        if (!m_DicPropData.ContainsKey(index))
        {
            return sDefault;
        }

        return m_DicPropData[index].GetShort();
    }
    /// <summary>
    /// 根据python配置文件获取int值
    /// </summary>
    /// <param name="propname"></param>
    /// <param name="nDefault"></param>
    /// <returns></returns>
    public int GetInt(string propname, int nDefault)
    {
        int index = CPropertyTable.FindIndex(propname);
        if (index == -1)
        {
            return nDefault;
        }

        if (CPropertyTable.GetType(index) != (int)UnitType.Int)
        {
            return nDefault;
        }

        if (!m_DicPropData.ContainsKey(index))
        {
            return nDefault;
        }

        return m_DicPropData[index].GetInt();
    }
	
	public ulong GetLong(string propname, ulong lDefault)
    {
		int index = CPropertyTable.FindIndex(propname);
		if (index == -1)
		{
			return lDefault;
		}
		
		if(CPropertyTable.GetType(index) != (int)UnitType.Long)
		{
			return lDefault;
		}
		
		if(!m_DicPropData.ContainsKey(index))
		{
			return lDefault;
		}

		return m_DicPropData[index].GetLong();
	}

	public float GetFloat(string propname, float fDefault)
    {
		int index = CPropertyTable.FindIndex(propname);
		if (index == -1)
		{
			return fDefault;
		}
		
		if(CPropertyTable.GetType(index) != (int)UnitType.Float)
		{
			return fDefault;
		}
		
		if(!m_DicPropData.ContainsKey(index))
		{
			return fDefault;
		}

		return m_DicPropData[index].GetFloat();
	}

	public string GetWideStr(string propname, string strDefault)
    {
		int index = CPropertyTable.FindIndex(propname);
		if (index == -1)
		{
			return strDefault;
		}
		
		if(CPropertyTable.GetType(index) != (int)UnitType.String)
		{
			return strDefault;
		}

		if(!m_DicPropData.ContainsKey(index))
		{
			return strDefault;
		}

		return m_DicPropData[index].GetWideStr();
	}

	/// <summary>
	/// Puts each entry of other into this set, replacing values at the same index. The
	/// CPropertyData objects are shared, not cloned, so mutating one through GetPropData is seen by
	/// both sets.
	/// </summary>
	public void Append(CProperty other)
	{
		if (other == null)
		{
			return;
		}

		// A null or empty source leaves this set unchanged.
		if(0 >= other.GetCount())
		{
			return;
		}

		Dictionary<int, CPropertyData> other_data = other.GetData();
		var en = other_data.GetEnumerator();
		while (en.MoveNext())
		{
			int propindex = en.Current.Key;
            string keyname = other.GetKeyName(propindex);
		 if (m_DicPropData.ContainsKey(propindex))
			{
				m_DicPropData[propindex] = other_data[propindex];
			}
			else
			{
				m_DicPropData.Add(propindex,other_data[propindex]);
			}

		}

	}

    /// <summary>
    /// Returns null for an index outside the table, through CPropertyTable.GetName.
    /// </summary>
    private string GetKeyName(int nIndex)
    {
        string result;
        result = CPropertyTable.GetName(nIndex);

        return result;
    }

    public int GetCount()
    {
        return m_DicPropData.Count;
    }

    /// <summary>
    /// Drops all values and the parse buffer; the read position index is left as it is.
    /// </summary>
    public void Clear()
    {
        m_DicPropData.Clear();
        buffer = null;
    }
}
