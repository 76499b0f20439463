/*
 * Holds one property value as raw bytes produced by BitConverter, tagged with a UnitType number.
 * Init picks the encoding from its overload, and the typed setters re-encode only when the tag
 * matches. The typed getters decode from the start of the buffer without checking the tag, while
 * GetValue picks a getter by tag to produce display text.
 */
using UnityEngine;
using System;

public class CPropertyData
{
    /// <summary>
    /// Layout depends on m_nType: 2 bytes for byte and short, 4 for int and float, 8 for long and
    /// double, two bytes per char for strings, and null for an empty string.
    /// </summary>
    private byte[] m_buffer;
    private int m_nType;

	public CPropertyData()
	{

	}

	public int GetUnitType()
	{
		return m_nType;
	}

	/// <summary>
	/// An unknown tag gives an empty string.
	/// </summary>
	public string GetValue()
	{
		switch (m_nType) 
		{
			case (int)UnitType.Byte:
				return GetByte().ToString();

			case (int)UnitType.Short:
				return GetShort().ToString();
			
			case (int)UnitType.Int:
				return GetInt().ToString();

			case (int)UnitType.Float:
				return GetFloat().ToString();

			case (int)UnitType.Double:
				return GetDouble().ToString();

			case (int)UnitType.Long:
				return GetLong().ToString();
			
			case (int)UnitType.String:
				return GetWideStr();

			default:
				break;
		}

		return string.Empty;
	}

	/// <summary>
	/// Stores the byte widened to a two-byte short, so GetByte reads element 0, which holds the
	/// byte's value on little-endian systems.
	/// </summary>
	public void Init(int type, byte val)
	{
		m_buffer = new byte[sizeof(byte)];
		m_nType = type;
		m_buffer = BitConverter.GetBytes((short)val);
	}

	public void Init(int type, short val)
	{
		m_buffer = new byte[sizeof(short)];
		m_nType = type;
		m_buffer = BitConverter.GetBytes(val);
	}

	public void Init(int type, int val)
	{
		m_buffer = new byte[sizeof(int)];
		m_nType = type;
		m_buffer = BitConverter.GetBytes(val);
	}

	public void Init(int type, float val)
	{
		m_buffer = new byte[sizeof(float)];
		m_nType = type;
		m_buffer = BitConverter.GetBytes(val);
	}

	public void Init(int type, ulong val)
	{
		m_buffer = new byte[sizeof(ulong)];
		m_nType = type;
		m_buffer = BitConverter.GetBytes(val);
	}

	public void Init(int type, double val)
	{
		m_buffer = new byte[sizeof(double)];
		m_nType = type;
		m_buffer = BitConverter.GetBytes(val);
	}

	/// <summary>
	/// Null or empty text leaves m_buffer null, and GetWideStr turns that back into an empty
	/// string. Otherwise each char becomes two bytes, so "ab" gives four bytes in char order.
	/// </summary>
	public void Init(int type, string val)
	{
        if (val == null || val.Length == 0)
        {
            m_buffer = null;
        }
        else
        {
            m_buffer = new byte[val.Length * sizeof(char)];
            char[] szTmp = val.ToCharArray();
            for (int nIndex = 0; nIndex < szTmp.Length; ++nIndex)
            {
                byte[] pTmpBuffer = BitConverter.GetBytes(szTmp[nIndex]);
                m_buffer[2 * nIndex] = pTmpBuffer[0];
                m_buffer[2 * nIndex + 1] = pTmpBuffer[1];
            }
        }
        m_nType = type;
	}

    /// <summary>
    /// Each setter logs and returns false when the stored tag is a different type, leaving the
    /// value untouched; setters never change the tag.
    /// </summary>
    public bool SetByte(byte val)
    {
        if (m_nType != (int)UnitType.Byte)
        {
            Debug.Log("SetByte type error!");
            return false;
        }

        m_buffer = BitConverter.GetBytes((short)val);
        return true;
    }

    public bool SetShort(short val)
    {
        if (m_nType != (int)UnitType.Short)
        {
            Debug.Log("SetShort type error!");
            return false;
        }

        m_buffer = BitConverter.GetBytes(val);
        return true;
    }

    public bool SetInt(int val)
    {
        if (m_nType != (int)UnitType.Int)
        {
            Debug.Log("SetInt type error!");
            return false;
        }

        m_buffer = BitConverter.GetBytes(val);
        return true;
    }

    public bool SetFloat(float val)
    {
        if (m_nType != (int)UnitType.Float)
        {
            Debug.Log("SetFloat type error!");
            return false;
        }

        m_buffer = BitConverter.GetBytes(val);
        return true;
    }

    public bool SetLong(ulong val)
    {
        if (m_nType != (int)UnitType.Long)
        {
            Debug.Log("SetLong type error!");
            return false;
        }

        m_buffer = BitConverter.GetBytes(val);
        return true;
    }

    public bool SetWideStr(string val)
    {
        if (m_nType != (int)UnitType.String)
        {
            Debug.Log("SetWideStr type error!");
            return false;
        }

        m_buffer = new byte[val.Length * sizeof(char)];
        char[] szTmp = val.ToCharArray();
        for (int nIndex = 0; nIndex < szTmp.Length; ++nIndex)
        {
            byte[] pTmpBuffer = BitConverter.GetBytes(szTmp[nIndex]);
            m_buffer[2 * nIndex] = pTmpBuffer[0];
            m_buffer[2 * nIndex + 1] = pTmpBuffer[1];
        }

        return true;
    }

    public bool SetDouble(double val)
    {
        if (m_nType != (int)UnitType.Double)
        {
            Debug.Log("SetDouble type error!");
            return false;
        }

        m_buffer = BitConverter.GetBytes(val);
        return true;
    }

    /// <summary>
    /// Getters do not check m_nType, and reading a type wider than the buffer throws from
    /// BitConverter, for example GetInt on a two-byte short value.
    /// </summary>
    public byte GetByte()
    {
        return m_buffer[0];
    }

    public short GetShort()
    {
        return BitConverter.ToInt16(m_buffer, 0);
    }

    public int GetInt()
    {
        return BitConverter.ToInt32(m_buffer, 0);
    }

    public float GetFloat()
    {
        return BitConverter.ToSingle(m_buffer, 0);
    }

    public ulong GetLong()
    {
        return BitConverter.ToUInt64(m_buffer, 0);
    }

    public double GetDouble()
    {
        return BitConverter.ToDouble(m_buffer, 0);
    }

    /// <summary>
    /// Decodes two bytes per char from the start of the buffer; string buffers built by Init or
    /// SetWideStr have an even length.
    /// </summary>
    public string GetWideStr()
    {
        if (m_buffer == null || m_buffer.Length == 0)
        {
            return string.Empty;
        }

        string strReturn = string.Empty;
        for (int nIndex = 0; nIndex < m_buffer.Length; nIndex += 2)
        {
            char wTmp = BitConverter.ToChar(m_buffer, nIndex);
            strReturn += wTmp;
        }
        return strReturn;
    }

    /// <summary>
    /// Deep-copies this value into other, giving it the same tag and a fresh byte array, so later
    /// changes to either one do not affect the other.
    /// </summary>
    public void Copy(CPropertyData other)
    {
        other.m_nType = m_nType;
        if (m_buffer == null)
        {
            other.m_buffer = null;
        }
        else
        {
            other.m_buffer = new byte[m_buffer.Length];
            Buffer.BlockCopy(m_buffer, 0, other.m_buffer, 0, m_buffer.Length);
        }
    }
}
