/*
 * Decodes messages sent from the server into typed objects. DeserialFromServer reads an Int16
 * message ID at nStart, and Create_S2C picks the matching subclass and sets its read cursor just
 * past that ID. The subclass's Deserial override then reads its fields in wire order through the
 * Pop helpers, and each helper moves the shared index forward. An unknown ID gives null and
 * nothing is read. Messages that end in a property block copy the remaining bytes out unparsed,
 * SMsgPropertyTable fills CPropertyTable, and SMsgCustom hands its payload to CDataArray.
 */
using System;
using UnityEngine;
public abstract class INetMsgBaseS2C
{
    public abstract short GetS2CMsgID();
    /// <summary>
    /// Maps a message ID to a new, empty message object and sets its cursor to index. Any ID not
    /// listed returns null, so callers must check for null before deserializing.
    /// </summary>
    public static INetMsgBaseS2C Create_S2C(short msgID, int index)
    {
        INetMsgBaseS2C ret = null;
        switch (msgID)
        {

            case PacketID.MSG_LOGIN:
                ret = new SMsgLogin();
                break;
            case PacketID.MSG_LOGINGAME:
                ret = new SMsgLoginGame();
                break;
            case PacketID.MSG_NEEDCREATEROLE:
                ret = new SMsgNeedCreateRole();
                break;
            case PacketID.REQUEST_MSG_BASE:
                ret = new SMsgErrorCode();
                break;
            case PacketID.SMsg_PropertyTable:
                ret = new SMsgPropertyTable();
                break;
            case PacketID.SMsg_SceneProperty:
                ret = new SMsgSceneProperty();
                break;
            case PacketID.SMsg_AddObj:
                ret = new SMsgAddObj();
                break;
            case PacketID.SMsg_RemoveObj:
                ret = new SMsgRemoveObj();
                break;
            case PacketID.SMsg_ChangeProperty:
                ret = new SMsgChangeProperty();
                break;
            case PacketID.SMsg_RecordTable:
                ret = new SMsgRecordTable();
                break;
            case PacketID.MSG_CUSTOMMSG:
                ret = new SMsgCustom();
                break;
            default:
                break;
        }
        if (ret != null)
        {
            ret.index = index;
        }
        return ret;
    }

    public short GetMsgID() { return GetS2CMsgID(); }

    /// <summary>
    /// nStart must point at the 2-byte ID, so the payload begins at nStart + 2. The len argument is
    /// passed to Deserial unchanged, and the fixed-size subtractions in the subclasses treat it as
    /// the payload length after the ID.
    /// </summary>
    public static INetMsgBaseS2C DeserialFromServer(byte[] buffer, int nStart, int len)
    {
        short shMsgID = System.BitConverter.ToInt16(buffer, nStart);
        int nIndex = nStart + 2;
        INetMsgBaseS2C pMsgBase = Create_S2C(shMsgID, nIndex);
        if (pMsgBase != null)
        {
            pMsgBase.Deserial(buffer, len);
        }
        return pMsgBase;
    }
    //反序列化
    public virtual void Deserial(byte[] buffer, int len)
    {
    }

    //弹出1Byte
    protected byte PopByte(byte[] buffer)
    {
        if (buffer.Length <= index || 0 > index)
        {
            index++;
        }
        byte val = buffer[index];
        index++;
        return val;
    }
    //弹出1Short
    protected short PopShort(byte[] buffer)
    {
        // Each numeric Pop uses BitConverter, so values are read in the platform's native byte
        // order. It advances the cursor by the value's width: 2, 4, 4 or 8 bytes.
        short val = System.BitConverter.ToInt16(buffer, index);
        index += 2;
        return val;
    }
    //弹出1Int
    protected int PopInt(byte[] buffer)
    {
        int val = System.BitConverter.ToInt32(buffer, index);
        index += 4;
        return val;
    }
    //弹出1Float
    protected float PopFloat(byte[] buffer)
    {
        float val = System.BitConverter.ToSingle(buffer, index);
        index += 4;
        return val;
    }
    //弹出1Long
    protected ulong PopLong(byte[] buffer)
    {
        ulong val = System.BitConverter.ToUInt64(buffer, index);
        index += 8;
        return val;
    }
    //弹出1限定长度字符串
    protected string PopFixedString(byte[] buffer, int FixedCharLen)
    {
        // Reads a fixed field of FixedCharLen UTF-16 units and stops early at a 00 00 pair or when
        // a read throws. The cursor still moves by the full field width. For example, FixedCharLen
        // 16 holding "ab" returns "ab" and moves index by 32.
        string val = string.Empty;
        int nBufferIndex = index;
        for (int i = 0; i < FixedCharLen; ++i)
        {
            try
            {
                if (0 == buffer[nBufferIndex] && 0 == buffer[nBufferIndex + 1])
                {
                    break;
                }
                char c = System.BitConverter.ToChar(buffer, nBufferIndex);
                nBufferIndex += 2;
                val += c;
            }
            catch
            {
                break;
            }
        }
        index += 2 * FixedCharLen;
        return val;
    }
    //弹出1宽字符字符串
    protected string PopString(byte[] buffer)
    {
        // Reads an Int16 byte count and then that many bytes as UTF-16 characters, stopping early
        // at a 00 00 pair. The cursor moves by 2 + wordsLen whatever was decoded. A count of 6
        // gives at most 3 characters; an odd count drops its last byte from decoding but still
        // skips it.
        string val = string.Empty;
        short wordsLen = this.PopShort(buffer);
        int nBufferIndex = index;
        int nWordsCount = wordsLen / 2;
        for (int i = 0; i < nWordsCount; ++i)
        {
            try
            {
                if (0 == buffer[nBufferIndex] && 0 == buffer[nBufferIndex + 1])
                {
                    break;
                }
                char c = System.BitConverter.ToChar(buffer, nBufferIndex);
                nBufferIndex += 2;
                val += c;
            }
            catch
            {
                break;
            }
        }
        index += wordsLen;
        return val;
    }

    /// <summary>
    /// Read cursor shared by every Pop helper and by the Deserial overrides. It is an absolute
    /// position in the buffer, set by Create_S2C.
    /// </summary>
    protected int index;
    protected int length;
}
//服务器发送的custom消息
public class SMsgCustom : INetMsgBaseS2C
{
    public SMsgCustom() { dataArray = new CDataArray(); }
    public CDataArray dataArray;
    public override short GetS2CMsgID() { return PacketID.MSG_CUSTOMMSG; }

    public override void Deserial(byte[] buffer, int len)
    {
        if (dataArray == null) dataArray = new CDataArray();
        else dataArray.Clear();
        // Parsing starts at the current cursor, which is just past the message ID, so the custom
        // payload begins directly with the CDataArray layout.
        dataArray.ParseFromStream(buffer, index, len);
    }
}
//登陆包
public class SMsgLogin : INetMsgBaseS2C
{

    public byte result;			//登陆是否成功
    public ulong userId;

    public override short GetS2CMsgID() { return PacketID.MSG_LOGIN; }

    public override void Deserial(byte[] buffer, int len)
    {
        // The wire order is a 1-byte result followed by an 8-byte user ID.
        result = PopByte(buffer);
        userId = PopLong(buffer);
    }
}
//警告
public class SMsgErrorCode : INetMsgBaseS2C
{
    public int error;

    public override short GetS2CMsgID() { return PacketID.REQUEST_MSG_BASE; }

    public override void Deserial(byte[] buffer, int len)
    {
        error = PopInt(buffer);
    }
}
//登陆包Game
public class SMsgLoginGame : INetMsgBaseS2C
{
    public override short GetS2CMsgID() { return PacketID.MSG_LOGINGAME; }

    public override void Deserial(byte[] buffer, int len)
    {
    }
}
public class SMsgNeedCreateRole : INetMsgBaseS2C
{
    public override short GetS2CMsgID() { return PacketID.MSG_NEEDCREATEROLE; }

    public override void Deserial(byte[] buffer, int len)
    {
    }
}
//发送基础属性表
public class SMsgPropertyTable : INetMsgBaseS2C
{

    public short nCount;

    public override short GetS2CMsgID() { return PacketID.SMsg_PropertyTable; }

    public override void Deserial(byte[] buffer, int len)
    {
        // Reads nCount entries, each a length-prefixed wide string name followed by a type byte,
        // and registers them in CPropertyTable in order. A count of zero or less registers
        // nothing.
        nCount = PopShort(buffer);
        for (int i = 0; i < nCount; ++i)
        {
            string name = PopString(buffer);
            byte eType = PopByte(buffer);
            CPropertyTable.Push(eType, name);
        }
    }
}
//进入游戏前，发送你应该知道的属性
public class SMsgSceneProperty : INetMsgBaseS2C
{
    public byte[] m_PropBuf;
    public SMsgSceneProperty()
    {
        m_PropBuf = null;
    }

    public override short GetS2CMsgID() { return PacketID.SMsg_SceneProperty; }

    public override void Deserial(byte[] buffer, int len)
    {
        // Copies len raw bytes starting at the cursor into m_PropBuf. A len of zero or less leaves
        // the buffer null.
        int nLen = len;
        if (0 < nLen)
        {
            m_PropBuf = new byte[nLen];
            for (int i = 0; i < nLen; ++i)
            {
                m_PropBuf[i] = buffer[i + index];
            }
        }
        else
        {
            m_PropBuf = null;
        }
    }
}
//创建对象
public class SMsgAddObj : INetMsgBaseS2C
{

    public ulong ObjectId;
    public short nType;
    public int nModelId;
    public byte[] m_PropBuf;

    public override short GetS2CMsgID() { return PacketID.SMsg_AddObj; }

    public override void Deserial(byte[] buffer, int len)
    {
        ObjectId = PopLong(buffer);
        nType = PopShort(buffer);
        // 10 is the 8-byte ObjectId plus the 2-byte nType already popped. For example, len 30
        // leaves 20 bytes of properties to copy from the cursor.
        int nLen = len - 10;
        if (0 < nLen)
        {
            m_PropBuf = new byte[nLen];
            for (int i = 0; i < nLen; ++i)
            {
                m_PropBuf[i] = buffer[i + index];
            }
        }
        else
        {
            m_PropBuf = null;
        }

    }
}
//删除对象
public class SMsgRemoveObj : INetMsgBaseS2C
{


    public ulong ObjectId;
    public short nType;

    public override short GetS2CMsgID() { return PacketID.SMsg_RemoveObj; }

    public override void Deserial(byte[] buffer, int len)
    {
        ObjectId = PopLong(buffer);
        nType = PopShort(buffer);
    }
}
//某个对象的某个属性有所变化
public class SMsgChangeProperty : INetMsgBaseS2C
{
     
    public ulong ObjectId;
    public byte nType;
    public byte[] m_PropBuf;
    public override short GetS2CMsgID() { return PacketID.SMsg_ChangeProperty; }

    public override void Deserial(byte[] buffer, int len)
    {
        ObjectId = PopLong(buffer);
        nType = PopByte(buffer);
        // 9 is the 8-byte ObjectId plus the 1-byte nType. For example, len 9 means no property
        // bytes and m_PropBuf becomes null.
        int nLen = len - 9;
        if (0 < nLen)
        {
            m_PropBuf = new byte[nLen];
            for (int i = 0; i < nLen; ++i)
            {
                m_PropBuf[i] = buffer[i + index];
            }
        }
        else
        {
            m_PropBuf = null;
        }
    }
}
public class SMsgRecordTable : INetMsgBaseS2C
{
     
    public short tableCount;
    public byte[] m_PropBuf;
    public override short GetS2CMsgID() { return PacketID.SMsg_RecordTable; }

    public override void Deserial(byte[] buffer, int len)
    {
        tableCount = PopShort(buffer);
        // 2 is the Int16 tableCount. The rest of the payload is kept raw for a later parse.
        int nLen = len - 2;
        if (0 < nLen)
        {
            m_PropBuf = new byte[nLen];
            for (int i = 0; i < nLen; ++i)
            {
                m_PropBuf[i] = buffer[i + index];
            }
        }
        else
        {
            m_PropBuf = null;
        }
    }
}
