/*
 * Base for outgoing messages: Serial writes the subclass's ID first, so overrides call it before
 * writing their fields.
 */
using UnityEngine;
public abstract class INetMsgBaseC2S
{
    public abstract short GetC2SMsgID();

	protected	INetMsgBaseC2S()
    {
    }

    public	short GetMsgID()
	{
		return GetC2SMsgID();
	}

    public virtual void Serial(BetterList<byte> buffer)
	{
		LHelp.Push(buffer, GetMsgID());
	}
}
