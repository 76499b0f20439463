/*
 * Login message with ID 1: it writes the ID, then versionId, then the four string fields in
 * declaration order, each pushed with 128.
 */
using UnityEngine;

public class CMsgLogin : INetMsgBaseC2S
{
	public int versionId;

	public string openId;

	public string gameId;

	public string sessionId;

	public string whiteId;
	
	public override short GetC2SMsgID()
	{
		return 1;
	}
	
	public override void Serial(BetterList<byte> buffer)
	{
		base.Serial(buffer);

		LHelp.Push(buffer, versionId);

		LHelp.Push(buffer, openId, 128);

		LHelp.Push(buffer, gameId, 128);

		LHelp.Push(buffer, sessionId, 128);

		LHelp.Push(buffer, whiteId, 128);
    }
}
