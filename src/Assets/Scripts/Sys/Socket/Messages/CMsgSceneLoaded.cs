/*
 * Message ID 5 with no payload; serialising it writes only the ID.
 */
using UnityEngine;

public class CMsgSceneLoaded : INetMsgBaseC2S
{
    public override short GetC2SMsgID()
    {
        return 5;
    }
    public override void Serial(BetterList<byte> buffer)
    {
        base.Serial(buffer);
    }
}
