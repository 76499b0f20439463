/*
 * Base for byte-stream readers. index is a read cursor into buffer, and each Pop method decodes at
 * the cursor with BitConverter in the platform's byte order, then advances the cursor by the bytes
 * it consumed.
 */
using UnityEngine;
using System;

public class IProperty 
{
	protected int index;
	protected byte[] buffer;

	public IProperty()
	{

	}
	
	protected byte PopByte(byte[] buffer)
	{
		if(buffer.Length <= index || 0 > index)
		{
			index = index + 1;
		}
		
		byte val = buffer[index];
		index++;

		return val;
	}
	protected short PopShort(byte[] buffer)
	{
		short val = BitConverter.ToInt16(buffer, index);
		index += 2;

		return val;
	}
	
	protected int PopInt(byte[] buffer)
	{
		int val = BitConverter.ToInt32(buffer, index);
		index += 4;
		
		return val;
	}
	
	protected float PopFloat(byte[] buffer)
	{
		float val = BitConverter.ToSingle(buffer, index);
		index += 4;
		
		return val;
	}
	
	protected ulong PopLong(byte[] buffer)
	{
		ulong val = BitConverter.ToUInt64(buffer, index);
		index += 8;

		return val;
	}
	
	/// <summary>
	/// Reads up to FixedCharLen two-byte chars and stops at a zero char or the buffer end, but
	/// always advances by 2 * FixedCharLen, so 4 moves the cursor 8 bytes.
	/// </summary>
	protected string PopFixedString(byte[] buffer, int FixedCharLen)
	{
		string val = string.Empty;
		int tempindex = index;

		for(int i = 0; i < FixedCharLen; i++)
		{
			try
			{
				if(buffer[tempindex] == ((byte)0) &&
				   buffer[tempindex + 1] == ((byte)0))
				{
					break;
				}
				char temp = BitConverter.ToChar(buffer, tempindex);
				tempindex += 2;
				val += temp;
			}
			catch
			{
				break;
			}
		}
		
		index += 2 * FixedCharLen;

		return val;
	}
	
	/// <summary>
	/// A short byte length comes before the text; len / 2 chars are read and index moves by 2 +
	/// len, so len 6 reads three chars and moves the cursor 8 bytes.
	/// </summary>
	protected string PopString(byte[] buffer)
	{
		string val = string.Empty;
        short len = PopShort(buffer);
        
        int tempindex = index;
        int wcharLen = len / 2;
        for (int i = 0; i < wcharLen; i++)
        {
            try
            {
                if (buffer[tempindex] == ((byte)0) &&
                   buffer[tempindex + 1] == ((byte)0))
                {
                    break;
                }
                char temp = BitConverter.ToChar(buffer, tempindex);
                tempindex += 2;
                val += temp;
            }
            catch
            {
                break;
            }
        }

        index += len;

		return val;
	}
}
