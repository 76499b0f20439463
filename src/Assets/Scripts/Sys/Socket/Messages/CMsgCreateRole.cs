/*
 * Role creation message with ID 3: after the ID it writes userId, sex, occupation and nickName in
 * this order, so reordering the Push calls changes the byte layout.
 */
using UnityEngine;

public class CMsgCreateRole : INetMsgBaseC2S
{
	public ulong userId;

	public byte sex;

	public byte occupation;

	public string nickName;

	public override short GetC2SMsgID()
	{
		return 3;
	}
	
	public override void Serial(BetterList<byte> buffer)
	{
		base.Serial(buffer);

        LHelp.Push(buffer, userId);

        LHelp.Push(buffer, sex);

		LHelp.Push(buffer, occupation);

		LHelp.Push(buffer, nickName, 128);
	}
}
