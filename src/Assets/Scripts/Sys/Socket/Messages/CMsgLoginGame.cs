/*
 * Message ID 2 that carries only userId, written after the ID.
 */
using UnityEngine;

public class CMsgLoginGame : INetMsgBaseC2S
{
    public ulong userId;

    public override short GetC2SMsgID()
    {
        return 2;
    }
    
    public override void Serial(BetterList<byte> buffer)
    {
        base.Serial(buffer);

        LHelp.Push(buffer, userId);
    }
}
