/*
 * Message ID 4: it writes the ID, then the CDataArray's own stream, or only the ID when dataArray
 * is null.
 */
using UnityEngine;

public class CMsgCustom : INetMsgBaseC2S
{
    public CDataArray dataArray;

    public override short GetC2SMsgID()
    {
        return 4;
    }
    public override void Serial(BetterList<byte> buffer)
    {
        base.Serial(buffer);
        if (dataArray != null)
        {
            dataArray.ToStream(buffer);
        }
    }
}
