/*
 * Registration message with ID 2: it serialises the ID, then account and then secrte, passing 128
 * and 32 to LHelp.Push.
 */
using UnityEngine;

public class CMsgAccRegister : INetMsgBaseC2S
{
    public string account;

    public string secrte;
    
    public override short GetC2SMsgID()
    {
        return 2;
    }
    
    public override void Serial(BetterList<byte> buffer)
    {
        base.Serial(buffer);

        LHelp.Push(buffer, account, 128);

        LHelp.Push(buffer, secrte, 32);
    }
}
