/*
 * Defines typed value units that write themselves to a byte list and read themselves back from a
 * byte array, plus CDataArray, an ordered list of such units with a type tag per entry. Each unit
 * reports its wire size, appends its bytes through BitConverter in the platform's byte order, and
 * on reading returns the index just past what it consumed, so reads are chained by passing that
 * index to the next unit. CDataArray writes a count, then a one-byte type tag and the unit's bytes
 * for each entry; parsing reads each tag, builds the unit with CreateUnitByType and lets it
 * consume its own bytes. Lerp makes a new unit between two units of the same type.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
//属性数据
public class PropertyData
{
    public string propName;
    public int propType;
}
//////////////////// 对象的类型定义 ///////////////////////////////
public class ObjectType
{
    //////////////////////////////////////////////////////////////////////////
    // 场景
    public const short OBJ_SCENE = 1;
    // 玩家
    public const short OBJ_TYPE_MAINROLE = 2;
    // 召唤兽类型
    public const short OBJ_TYPE_HERO = 4;
    // 道具
    public const short OBJ_TYPE_ITEM = 8;
    //////////////////////////////////////////////////////////////////////////
}
/// <summary>
/// A pair of ints that together form one id; the two constructors give different "no value" states,
/// (0,0) for EMPTY_ID and (-1,-1) for the parameterless constructor, so compare against the one the
/// caller actually uses.
/// </summary>
public class UNIQUE_ID
{
    public static UNIQUE_ID EMPTY_ID = new UNIQUE_ID(0, 0);

    public UNIQUE_ID(int foo, int bar) { nMain = foo; nSerial = bar; }

    public UNIQUE_ID() { nMain = -1; nSerial = -1; }

    public int nMain;

    public int nSerial;

    /// <summary>
    /// Wire size of the two int fields, 4 + 4 = 8 bytes.
    /// </summary>
    public static int GetBytesSize()
    {
        return sizeof(int)
             + sizeof(int);
    }
}
public abstract class IDataUnit
{
    /// <summary>
    /// Units that do not override this (vector and quaternion) yield an empty string rather than
    /// their value.
    /// </summary>
    public virtual string GetStringData()
    {
        return string.Empty;
    }
    public abstract int GetUnitType();    //获取内嵌数据类型
    public abstract int GetBytesSize();
    /// <summary>
    /// Reads this unit's value starting at index and returns the index of the first byte after it,
    /// so a caller can chain reads: next = unit.FromStream(buf, next).
    /// </summary>
    public abstract int FromStream(byte[] buffer, int index);
    /// <summary>
    /// Appends this unit's wire bytes to the end of buffer, in the same layout FromStream expects.
    /// </summary>
    public abstract bool ToStream(BetterList<byte> buffer);
    /// <summary>
    /// Returns a new unit, or null when other is null or of another unit type; fOtherRate is the
    /// weight kept from this unit, since the subclasses pass 1 - fOtherRate as the interpolation
    /// factor toward other.
    /// </summary>
    public abstract IDataUnit Lerp(IDataUnit other, float fOtherRate);
    public abstract string ToWString(); // 使用.ToString产生中间代码太多。。。
}
public class CDataByte : IDataUnit
{
    public CDataByte() { }
    public override IDataUnit Lerp(IDataUnit other, float fOtherRate)
    {
        // Mathf.Lerp clamps its factor to 0..1, so rates outside that range give this or other
        // unchanged.
        if (other == null || other.GetUnitType() != GetUnitType()) return null;
        CDataByte dataByte = new CDataByte();
        // The float result is truncated by the cast; e.g. Data 10, other 20, fOtherRate 0.25 gives
        // factor 0.75, 17.5, stored as 17.
        dataByte.Data = (byte)Mathf.Lerp(Data, ((CDataByte)other).Data, 1f - fOtherRate);
        return dataByte;
         
    }
    public byte Data { set; get; }
    public override int GetUnitType() { return (int)enumUnitType.DUT_BYTE; }
    public override int GetBytesSize() { return sizeof(byte); }
    public override int FromStream(byte[] buffer, int index)
    {
        // A null buffer leaves Data unchanged and consumes nothing; an index past the end still
        // throws from the array access.
        if (buffer == null) return index;
        Data = buffer[index];
        index++;
        return index;
    }
    public override bool ToStream(BetterList<byte> buffer)
    {
        buffer.Add(Data);
        return true;
    }
    public override string ToWString() { return "[Byte]:" + Data.ToString(); }
    public override string GetStringData()
    {
        return Data.ToString();
    }
}
public class CDataShort : IDataUnit
{
    public short Data { set; get; }
    public CDataShort() { }
    public override IDataUnit Lerp(IDataUnit other, float fOtherRate)
    {
        if (other == null || other.GetUnitType() != GetUnitType()) return null;
        CDataShort dataShort = new CDataShort();
        // Same truncating cast as the byte unit; e.g. 100 and -100 with fOtherRate 0.5 gives 0.
        dataShort.Data = (short)Mathf.Lerp(Data, ((CDataShort)other).Data, 1f - fOtherRate);
        return dataShort;

    }
    public override int GetUnitType() { return (int)enumUnitType.DUT_SHORT; }
    public override int GetBytesSize()
    {
        int nSize = 2;
        return nSize;
    }
    public override int FromStream(byte[] buffer, int index)
    {
        if (buffer == null) return index;
        // Two bytes in the platform's byte order; ToStream writes with the same BitConverter, so
        // both ends must share that order.
        Data = System.BitConverter.ToInt16(buffer, index);
        index += 2;
        return index;
    }
    public override bool ToStream(BetterList<byte> buffer)
    {
        short val = Data;
        byte[] src = System.BitConverter.GetBytes(val);
        foreach (byte temp in src)
        {
            buffer.Add(temp);
        }
        return true;
    }
    public override string ToWString() { return "[Short]:" + Data.ToString(); }
    public override string GetStringData()
    {
        return Data.ToString();
    }
}
public class CDataInt : IDataUnit
{
    public int Data { set; get; }
    public CDataInt() { }
    public override IDataUnit Lerp(IDataUnit other, float fOtherRate)
    {
        if (other == null || other.GetUnitType() != GetUnitType()) return null;
        CDataInt dataInt = new CDataInt();
        dataInt.Data = (int)Mathf.Lerp(Data, ((CDataInt)other).Data, 1f - fOtherRate);
        return dataInt;
         
    }
    public override int GetUnitType() { return (int)enumUnitType.DUT_INT; }
    public override int GetBytesSize()
    {
        int nSize = 4;
        return nSize;
    }
    public override int FromStream(byte[] buffer, int index)
    {
        if (buffer == null) return index;
        Data = System.BitConverter.ToInt32(buffer, index);
        index += 4;
        return index;
    }
    public override bool ToStream(BetterList<byte> buffer)
    {
        int val = Data;
        byte[] src = System.BitConverter.GetBytes(val);
        foreach (byte temp in src)
        {
            buffer.Add(temp);
        }
        return true;
    }
    public override string ToWString() { return "[Int]:" + Data.ToString(); }
    public override string GetStringData()
    {
        return Data.ToString();
    }
}
public class CDataFloat : IDataUnit
{

    public float Data { set; get; }
    public CDataFloat() { }
    public override IDataUnit Lerp(IDataUnit other, float fOtherRate)
    {
        if (other == null || other.GetUnitType() != GetUnitType()) return null;
        CDataFloat dataFloat = new CDataFloat();
        // No cast, so the interpolated float is kept exactly; with fOtherRate 1 the result is this
        // value, with 0 it is other's.
        dataFloat.Data = Mathf.Lerp(Data, ((CDataFloat)other).Data, 1f - fOtherRate);
        return dataFloat;
    }
    public override int GetUnitType() { return (int)enumUnitType.DUT_FLOAT; }
    public override int GetBytesSize()
    {
        int nSize = 4;
        return nSize;
    }
    public override int FromStream(byte[] buffer, int index)
    {
        if (buffer == null) return index;
        Data = System.BitConverter.ToSingle(buffer, index);
        index += 4;
        return index;
    }
    public override bool ToStream(BetterList<byte> buffer)
    {
        float val = Data;
        byte[] src = System.BitConverter.GetBytes(val);
        foreach (byte temp in src)
        {
            buffer.Add(temp);
        }
        return true;
    }
    public override string ToWString() { return "[Float]:" + Data.ToString(); }
    public override string GetStringData()
    {
        return Data.ToString();
    }
}
/// <summary>
/// Raw byte string: a 2-byte signed length followed by that many bytes, with no terminator.
/// </summary>
public class CDataString : IDataUnit
{
    public CDataString()
    {
        Data = null;
    }
    public override IDataUnit Lerp(IDataUnit other, float fOtherRate)
    {
        return null;
    }

    public byte[] Data { set; get; }

    public override int GetUnitType() { return (int)enumUnitType.DUT_STRING; }
    public override int GetBytesSize()
    {
        int nLen = 2;
        // Data must be set; a unit read with a zero length has Data null and this throws.
        nLen += Data.Length;
        return nLen;
    }
    public override int FromStream(byte[] buffer, int index)
    {
        Data = null;
        Int16 iLen = System.BitConverter.ToInt16(buffer, index);
        index += 2;
        // A zero or negative length leaves Data null and consumes only the 2-byte prefix, so the
        // next unit starts right after it.
        if (0 >= iLen) return index;
        Data = new byte[iLen];
        for (int i = 0; i < iLen; ++i)
        {
            byte b = buffer[index];
            index++;
            Data[i] = b;
        }
        return index;
    }
    public override bool ToStream(BetterList<byte> buffer)
    {
        // The prefix is the byte count of Data, and Data must be non-null here.
        byte[] src = System.BitConverter.GetBytes((Int16)Data.Length);
        foreach (byte temp in src)
        {
            buffer.Add(temp);
        }
        foreach (byte b in Data)
        {
            buffer.Add(b);
        }
        return true;
    }
    public override string ToWString() { return "[CharString]:" + Data; }
    public override string GetStringData()
    {
        return Data.ToString();
    }
}
/// <summary>
/// UTF-16 string written as a 2-byte length, one 2-byte code unit per char, then two zero bytes;
/// the length counts the chars plus that terminator but not the prefix itself.
/// </summary>
public class CDataWideStr : IDataUnit
{
    public CDataWideStr() { }
    public string Data { set; get; }
    public override IDataUnit Lerp(IDataUnit other, float fOtherRate)
    {
        return null;
    }
    public override int GetUnitType() { return (int)enumUnitType.DUT_WIDESTR; }
    public override int GetBytesSize()
    {
        // E.g. "ab": 2*2 char bytes + 2 prefix + 2 terminator = 8 bytes, matching what ToStream
        // appends.
        int nLen = Data.Length * 2 + 2 + 2;  // 前后0
        return nLen;
    }
    public override int FromStream(byte[] buffer, int index)
    {
        Data = String.Empty;
        Int16 iLen = System.BitConverter.ToInt16(buffer, index);
        index += 2;
        // Removes the terminator from the length so the loop reads only character bytes; for "ab"
        // the prefix 6 becomes 4, two chars.
        iLen -= 2;
        if (0 >= iLen)
        {
            // An empty string was written with prefix 2, which drops to 0 here; the two terminator
            // bytes still have to be skipped to stay aligned with the next unit.
            index += 2;
            return index;
        }
        for (int i = 0; i < iLen; i += 2)
        {
            char c = System.BitConverter.ToChar(buffer, index);
            index += 2;
            // Builds the string one char at a time from each 2-byte unit read with ToChar.
            Data += c;
        }
        // Skips the two zero terminator bytes written after the characters.
        index += 2;
        return index;
    }
    public override bool ToStream(BetterList<byte> buffer)
    {
        // Length field = chars * 2 + 2, e.g. 6 for "ab"; FromStream subtracts the 2 again.
        Int16 nDataLen = (Int16)(Data.Length * 2 + 2);
        byte[] zeroArr = System.BitConverter.GetBytes(nDataLen);
        buffer.Add(zeroArr[0]);
        buffer.Add(zeroArr[1]);

        // An empty string writes only the prefix and the terminator, 4 bytes in all.
        if (0 < Data.Length)
        {
            char[] dataArr = Data.ToCharArray();
            foreach (char c in dataArr)
            {
                byte[] temp = System.BitConverter.GetBytes(c);
                buffer.Add(temp[0]);
                buffer.Add(temp[1]);
            }
        }
        buffer.Add(0);
        buffer.Add(0);
        return true;
    }
    public override string ToWString() { return "[WideStr]:" + Data; }
    public override string GetStringData()
    {
        return Data.ToString();
    }
}
/// <summary>
/// Three floats x, y, z, 12 bytes on the wire; each axis is interpolated on its own.
/// </summary>
public class CDataVector : IDataUnit
{

    private Vector3 _Value;
    public CDataVector()
    {
        _Value = new Vector3(0.0f, 0.0f, 0.0f);
    }
    public override IDataUnit Lerp(IDataUnit other, float fOtherRate)
    {
        if (other == null || other.GetUnitType() != GetUnitType())
            return null;
        CDataVector dataVec = new CDataVector();
        Vector3 vec;
        vec = new Vector3();
        vec.x = Mathf.Lerp(this.Data.x, ((CDataVector)other).Data.x, 1f - fOtherRate);
        vec.y = Mathf.Lerp(this.Data.y, ((CDataVector)other).Data.y, 1f - fOtherRate);
        vec.z = Mathf.Lerp(this.Data.z, ((CDataVector)other).Data.z, 1f - fOtherRate);
        dataVec.Data = vec;
        return dataVec;
    }
    public Vector3 Data
    {
        get { return _Value; }
        set { _Value = value; }
    }
    public override int GetUnitType() { return (int)enumUnitType.DUT_VECTOR; }
    public override int GetBytesSize()
    {
        int nSize = 12;
        return nSize;
    }

    public override int FromStream(byte[] buffer, int index)
    {
        if (buffer == null) return index;
        // Components are written into the private field because the Data property returns a copy
        // of the struct, so assigning through it would not change the stored value.
        _Value.x = System.BitConverter.ToSingle(buffer, index);
        index += 4;
        _Value.y = System.BitConverter.ToSingle(buffer, index);
        index += 4;
        _Value.z = System.BitConverter.ToSingle(buffer, index);
        index += 4;
        return index;
    }
    public override bool ToStream(BetterList<byte> buffer)
    {
        byte[] src = System.BitConverter.GetBytes(_Value.x);
        for (int i = 0; i < src.Length; ++i)
        {
            buffer.Add(src[i]);
        }
        src = System.BitConverter.GetBytes(_Value.y);
        for (int i = 0; i < src.Length; ++i)
        {
            buffer.Add(src[i]);
        }
        src = System.BitConverter.GetBytes(_Value.z);
        for (int i = 0; i < src.Length; ++i)
        {
            buffer.Add(src[i]);
        }
        return true;
    }
    public override string ToWString() { return "[Vector]:x:" + Data.x.ToString() + ",y:" + Data.y.ToString() + ",z:" + Data.z.ToString(); }
}
/// <summary>
/// Four floats x, y, z, w, 16 bytes; starts as the identity rotation so an unread unit is a valid
/// rotation.
/// </summary>
public class CDataQuaternion : IDataUnit
{
    private Quaternion _Value;

    public CDataQuaternion()
    {
        _Value = Quaternion.identity;
    }
    public override IDataUnit Lerp(IDataUnit other, float fOtherRate)
    {
        if (other == null || other.GetUnitType() != GetUnitType())
            return null;
        CDataQuaternion dataFloat = new CDataQuaternion();
        // Unity's Quaternion.Lerp clamps the factor and normalizes the result, so the blend is a
        // unit rotation but not a constant-speed arc.
        Quaternion v = Quaternion.Lerp(Data, ((CDataQuaternion)other).Data, 1f - fOtherRate);
        dataFloat.Data = v;
        return dataFloat;
    }

    public Quaternion Data
    {
        get { return _Value; }
        set { _Value = value; }
    }
    public override int GetUnitType() { return (int)enumUnitType.DUT_QUATERNION; }
    public override int GetBytesSize()
    {
        int nSize = 16;
        return nSize;
    }
    public override int FromStream(byte[] buffer, int index)
    {
        if (buffer == null) return index;
        _Value.x = System.BitConverter.ToSingle(buffer, index);
        index += 4;
        _Value.y = System.BitConverter.ToSingle(buffer, index);
        index += 4;
        _Value.z = System.BitConverter.ToSingle(buffer, index);
        index += 4;
        _Value.w = System.BitConverter.ToSingle(buffer, index);
        index += 4;
        return index;
    }
    public override bool ToStream(BetterList<byte> buffer)
    {
        byte[] src = System.BitConverter.GetBytes(_Value.x);
        for (int i = 0; i < src.Length; ++i)
        {
            buffer.Add(src[i]);
        }
        src = System.BitConverter.GetBytes(_Value.y);
        for (int i = 0; i < src.Length; ++i)
        {
            buffer.Add(src[i]);
        }
        src = System.BitConverter.GetBytes(_Value.z);
        for (int i = 0; i < src.Length; ++i)
        {
            buffer.Add(src[i]);
        }
        src = System.BitConverter.GetBytes(_Value.w);
        for (int i = 0; i < src.Length; ++i)
        {
            buffer.Add(src[i]);
        }
        return true;
    }
    public override string ToWString() { return "Quaternion:" + Data.x.ToString() + "," + Data.y.ToString() + "," + Data.z.ToString() + "," + Data.w.ToString(); }
}
/// <summary>
/// Unsigned 64-bit value, 8 bytes on the wire.
/// </summary>
public class CDataLong : IDataUnit
{
    public ulong Data { set; get; }
    public CDataLong() { }
    public override IDataUnit Lerp(IDataUnit other, float fOtherRate)
    {
        if (other == null || other.GetUnitType() != GetUnitType()) return null;
        CDataLong data = new CDataLong();
        ulong otherData = ((CDataLong)other).Data;
        double t = Mathf.Clamp01(1f - fOtherRate);
        // Always adds or subtracts the non-negative gap so the unsigned subtraction cannot wrap;
        // e.g. Data 100, other 200, fOtherRate 0.25 gives factor 0.75 and 100 + 75 = 175.
        data.Data = Data <= otherData ? Data + (ulong)((otherData - Data) * t) : Data - (ulong)((Data - otherData) * t);
        return data;

    }
    public override int GetUnitType() { return (int)enumUnitType.DUT_long; }
    public override int GetBytesSize()
    {
        int nSize = 8;
        return nSize;
    }
    public override int FromStream(byte[] buffer, int index)
    {
        if (buffer == null) return index;
        Data = System.BitConverter.ToUInt64(buffer, index);
        index += 8;
        return index;
    }
    public override bool ToStream(BetterList<byte> buffer)
    {
        ulong val = Data;
        byte[] src = System.BitConverter.GetBytes(val);
        foreach (byte temp in src)
        {
            buffer.Add(temp);
        }
        return true;
    }
    public override string ToWString() { return "[Long]:" + Data.ToString(); }
    public override string GetStringData()
    {
        return Data.ToString();
    }
}
public class CDataDouble : IDataUnit
{
    public CDataDouble() { }
    public double Data { set; get; }
    public override IDataUnit Lerp(IDataUnit other, float fOtherRate)
    {
        if (other == null || other.GetUnitType() != GetUnitType()) return null;
        CDataDouble dataDouble = new CDataDouble();
        // Weighted sum written out directly, with no clamping, so a rate outside 0..1
        // extrapolates; e.g. 10 and 20 with fOtherRate 0.25 gives 2.5 + 15 = 17.5.
        dataDouble.Data = Data * fOtherRate + ((CDataDouble)other).Data * (1.0f - fOtherRate);
        return dataDouble;

    }
    public override int GetUnitType() { return (int)enumUnitType.DUT_Double; }
    public override int GetBytesSize()
    {
        int nSize = 8;
        return nSize;
    }
    public override int FromStream(byte[] buffer, int index)
    {
        if (buffer == null) return index;
        Data = System.BitConverter.ToDouble(buffer, index);
        index += 8;
        return index;
    }
    public override bool ToStream(BetterList<byte> buffer)
    {
        double val = Data;
        byte[] src = System.BitConverter.GetBytes(val);
        foreach (byte temp in src)
        {
            buffer.Add(temp);
        }
        return true;
    }
    public override string ToWString() { return "[double]:" + Data.ToString(); }
    public override string GetStringData()
    {
        return Data.ToString();
    }
}
/// <summary>
/// Ordered list of typed units that can be filled by Push and read by index, written to a byte list
/// or parsed from a byte array.
/// </summary>
public class CDataArray
{

    /// <summary>
    /// Read cursor shared by PopShort and ParseFromStream; after a parse it holds the position
    /// where reading stopped.
    /// </summary>
    public int index;


    public CDataArray()
    {
     

    }
    public int GetCount() { return m_dataList.Count; }

    /// <summary>
    /// Empties the list; units already handed out through GetItem stay usable by whoever holds
    /// them.
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < m_dataList.Count; ++i)
        {
            m_dataList[i] = null;
        }
        m_dataList.Clear();
    }

    public int GetUnitType(int nIndex)
    {
        // An out-of-range index yields DUT_MAX rather than throwing, so callers can test the type
        // before reading.
        if (0 > nIndex || GetCount() <= nIndex) return (int)enumUnitType.DUT_MAX;
        return m_dataList[nIndex].GetUnitType();
    }

    public IDataUnit GetItem(int nIndex)
    {
        if (0 > nIndex || GetCount() <= nIndex) return null;
        return m_dataList[nIndex];
    }

    /// <summary>
    /// Maps a wire type tag to a new empty unit; any tag not listed here yields null, which
    /// ParseFromStream treats as a failed parse.
    /// </summary>
    public static IDataUnit CreateUnitByType(int unitType)
    {
        IDataUnit ret = null;
        if (unitType == (int)enumUnitType.DUT_BYTE)
        {
            ret = new CDataByte();
        }
        else if (unitType == (int)enumUnitType.DUT_SHORT)
        {
            ret = new CDataShort();
        }
        else if (unitType == (int)enumUnitType.DUT_INT)
        {
            ret = new CDataInt();
        }
        else if (unitType == (int)enumUnitType.DUT_FLOAT)
        {
            ret = new CDataFloat();
        }
        else if (unitType == (int)enumUnitType.DUT_WIDESTR)
        {
            ret = new CDataWideStr();
        }
        else if (unitType == (int)enumUnitType.DUT_long)
        {
            ret = new CDataLong();
        }
        else if (unitType == (int)enumUnitType.DUT_Double)
        {
            ret = new CDataDouble();
        }
        else if (unitType == (int)enumUnitType.DUT_STRING)
        {
            ret = new CDataString();
        }
        else if (unitType == (int)enumUnitType.DUT_VECTOR)
        {
            ret = new CDataVector();
        }
        else if (unitType == (int)enumUnitType.DUT_QUATERNION)
        {
            ret = new CDataQuaternion();
        }
        return ret;
    }

    /// <summary>
    /// Reads a 2-byte value at the shared cursor and advances the cursor past it.
    /// </summary>
    protected short PopShort(byte[] buffer)
    {
        short val = System.BitConverter.ToInt16(buffer, index);
        index += 2;
        return val;
    }

    /// <summary>
    /// Parsed units are appended to whatever the list already holds; call Clear first to parse into
    /// an empty array.
    /// </summary>
    public bool ParseFromStream(byte[] bytesIn, int nStartIndex, int nParseLen)
    {
        index = nStartIndex;
        // The count is read only to move past it; the loop below stops by position, not by this
        // count.
        short nUnitCount = PopShort(bytesIn);
        // index is compared directly with nParseLen, so nParseLen acts as an absolute end offset
        // in bytesIn; it equals a length only when nStartIndex is 0.
        while (index < nParseLen)
        {
            // One tag byte precedes each unit, matching the byte ToStream writes before each
            // unit's data.
            int nextType = bytesIn[index++];
            IDataUnit newData = CreateUnitByType(nextType);
            if (newData == null)
            {
                // Units parsed before the bad tag stay in the list, and index is left just past
                // that tag.
                return false;			// 类型错误
            }
            // Each unit returns the position after its own bytes, which becomes the start of the
            // next tag.
            index = newData.FromStream(bytesIn, index);
            m_dataList.Add(newData);
        }
        return true;
    }
    public bool ToStream(BetterList<byte> buffOut)
    {
        // The count written first is the one ParseFromStream later reads with PopShort.
        LHelp.Push(buffOut, (Int16)GetCount());
        foreach (IDataUnit unit in m_dataList)
        {
            // The unit type is cast to one byte, the same single-byte tag that CreateUnitByType
            // maps back to a unit.
            byte newuint8 = (byte)unit.GetUnitType();
            LHelp.Push(buffOut, newuint8);
            unit.ToStream(buffOut);
        }
        return true;
    }
    /// <summary>
    /// Overload resolution chooses the unit type from the argument's static type: an int literal
    /// goes to the Int32 overload, so a byte or short unit needs an explicit cast.
    /// </summary>
    public void Push(byte val)
    {
        CDataByte newUnit = new CDataByte();
        newUnit.Data = val;
        m_dataList.Add(newUnit);
    }
    public void Push(Int16 val)
    {
        CDataShort newUnit = new CDataShort();
        newUnit.Data = val;
        m_dataList.Add(newUnit);
    }
    public void Push(Int32 val)
    {
        CDataInt newUnit = new CDataInt();
        newUnit.Data = val;
        m_dataList.Add(newUnit);
    }
    public void Push(float val)
    {
        CDataFloat newUnit = new CDataFloat();
        newUnit.Data = val;
        m_dataList.Add(newUnit);
    }
    /// <summary>
    /// A byte array becomes the raw length-prefixed string unit, while a .NET string goes to the
    /// wide UTF-16 unit below.
    /// </summary>
    public void Push(byte[] val)
    {
        CDataString newUnit = new CDataString();
        newUnit.Data = val;
        m_dataList.Add(newUnit);
    }
    public void Push(string val)
    {
        CDataWideStr newUnit = new CDataWideStr();
        newUnit.Data = val;
        m_dataList.Add(newUnit);
    }
    public void Push(ulong val)
    {
        CDataLong newUnit = new CDataLong();
        newUnit.Data = val;
        m_dataList.Add(newUnit);
    }
    public void Push(double val)
    {
        CDataDouble newUnit = new CDataDouble();
        newUnit.Data = val;
        m_dataList.Add(newUnit);
    }
    public void Push(Vector3 val)
    {
        CDataVector newUnit = new CDataVector();
        newUnit.Data = val;
        m_dataList.Add(newUnit);
    }
    public void Push(Quaternion val)
    {
        CDataQuaternion newUnit = new CDataQuaternion();
        newUnit.Data = val;
        m_dataList.Add(newUnit);
    }
    // Get
    public byte GetByte(int nIndex, byte defaultVal)
    {
        // Each getter returns defaultVal for a bad index or a type mismatch; there is no
        // conversion between types, so a value pushed as Int32 read with GetShort yields the
        // default.
        if (0 > nIndex || GetCount() <= nIndex || m_dataList[nIndex].GetUnitType() != (int)enumUnitType.DUT_BYTE) return defaultVal;
        return (m_dataList[nIndex] as CDataByte).Data;
    }
    public short GetShort(int nIndex, short defaultVal)
    {
        if (0 > nIndex || GetCount() <= nIndex || m_dataList[nIndex].GetUnitType() != (int)enumUnitType.DUT_SHORT) return defaultVal;
        return (m_dataList[nIndex] as CDataShort).Data;
    }
    public int GetInt(int nIndex, int defaultVal)
    {
        if (0 > nIndex || GetCount() <= nIndex || m_dataList[nIndex].GetUnitType() != (int)enumUnitType.DUT_INT) return defaultVal;
        return (m_dataList[nIndex] as CDataInt).Data;
    }
    public float GetFloat(int nIndex, float defaultVal)
    {
        if (0 > nIndex || GetCount() <= nIndex || m_dataList[nIndex].GetUnitType() != (int)enumUnitType.DUT_FLOAT) return defaultVal;
        return (m_dataList[nIndex] as CDataFloat).Data;
    }
    public ulong GetLong(int nIndex, ulong defaultVal)
    {
        if (0 > nIndex || GetCount() <= nIndex || m_dataList[nIndex].GetUnitType() != (int)enumUnitType.DUT_long) return defaultVal;
        return (m_dataList[nIndex] as CDataLong).Data;
    }
    /// <summary>
    /// May return null for a raw string unit that was parsed with a zero length.
    /// </summary>
    public byte[] GetString(int nIndex, byte[] defaultVal)
    {
        if (0 > nIndex || GetCount() <= nIndex || m_dataList[nIndex].GetUnitType() != (int)enumUnitType.DUT_STRING) return defaultVal;
        return (m_dataList[nIndex] as CDataString).Data;
    }
    public string GetWideStr(int nIndex, string defaultVal)
    {
        if (0 > nIndex || GetCount() <= nIndex || m_dataList[nIndex].GetUnitType() != (int)enumUnitType.DUT_WIDESTR) return defaultVal;
        return (m_dataList[nIndex] as CDataWideStr).Data;
    }
    public double GetDouble(int nIndex, double dDefault)
    {
        if (0 > nIndex || GetCount() <= nIndex || m_dataList[nIndex].GetUnitType() != (int)enumUnitType.DUT_Double) return dDefault;
        return (m_dataList[nIndex] as CDataDouble).Data;
    }
    public Vector3 GetVector(int nIndex, Vector3 defaultVal)
    {
        if (0 > nIndex || GetCount() <= nIndex || m_dataList[nIndex].GetUnitType() != (int)enumUnitType.DUT_VECTOR) return defaultVal;
        return (m_dataList[nIndex] as CDataVector).Data;
    }
    public Quaternion GetQuaternion(int nIndex, Quaternion defaultVal)
    {
        if (0 > nIndex || GetCount() <= nIndex || m_dataList[nIndex].GetUnitType() != (int)enumUnitType.DUT_QUATERNION) return defaultVal;
        return (m_dataList[nIndex] as CDataQuaternion).Data;
    }

    /// <summary>
    /// Entries are kept in push or parse order, which is also the order they are written by
    /// ToStream.
    /// </summary>
    List<IDataUnit> m_dataList = new List<IDataUnit>();


    /// <summary>
    /// Hands this whole array to the network service's custom-message send; the list is not cleared
    /// here.
    /// </summary>
    public void Flush()
    {
        INetService.Service.SendCustomMsg(this);
    }

};
