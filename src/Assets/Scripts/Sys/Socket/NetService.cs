/*
 * Links game code to the network layer reached through CSharpInterface. Incoming messages arrive
 * through DispatchMessage on threads other than the main one and are queued under a lock. OnUpdate
 * pops one message per call and hands it to the callback registered for its ID. Outgoing messages
 * are serialised into a reused buffer and passed to the send call.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetService
{
    
    // cache
    private BetterList<byte> m_varOutBuffer;
    private BetterList<byte> m_varStructBuffer;
    // cache

    private List<INetMsgBaseS2C> m_msgFromServer;

    private CThreadLock m_MsgListLock;

    private CThreadLock m_Lock;

	/// <summary>
	/// Holds at most one callback per message ID; a second AddListener for the same ID is logged
	/// and ignored.
	/// </summary>
	private Dictionary<int, ObjectDelegate> mNetCallBack;

    public NetService()
    {
        m_Lock = new CThreadLock();
        m_MsgListLock = new CThreadLock();

        // cache
        m_varOutBuffer = new BetterList<byte>();
        m_varStructBuffer = new BetterList<byte>();
        // cache
        
        m_msgFromServer = new List<INetMsgBaseS2C>();

		mNetCallBack = new Dictionary<int, ObjectDelegate>();
    }

    public void Close()
    {
        m_Lock.Lock();
        m_Lock.UnLock();
        CSharpInterface.CloseNet();

		mNetCallBack.Clear();
    }

	public void AddListener(int msgId, ObjectDelegate callBack)
	{
		if (!mNetCallBack.ContainsKey(msgId))
		{
			mNetCallBack.Add(msgId, callBack);
		}
		else
		{
			DebugTool.Log("AddListener error: " + msgId + " call back exist");
		}
	}

	public void RemoveListener(int msgId)
	{
		if (mNetCallBack.ContainsKey(msgId))
		{
			mNetCallBack[msgId] = null;
			mNetCallBack.Remove(msgId);
		}
		else
		{
			DebugTool.Log("RemoveListener error: " + msgId + " call back exist");
		}
	}

    /// <summary>
    /// Only the queue access is locked; the callback runs after unlocking, so a slow handler does
    /// not hold up DispatchMessage. Messages with a negative ID are dropped, and IDs with no
    /// registered callback are logged.
    /// </summary>
    public void OnUpdate() 
    {
        INetMsgBaseS2C msg = null;
        m_MsgListLock.Lock();
        if (m_msgFromServer.Count != 0)
        {
            // Taking index 0 keeps arrival order; when several messages are queued, each one takes
            // its own OnUpdate call.
            msg = m_msgFromServer[0];
            m_msgFromServer.RemoveAt(0);
        }
        m_MsgListLock.UnLock();
        if (msg != null)
        {

			int protocolId = msg.GetS2CMsgID();
			if (0 > protocolId)
            {
				return;
			}
			if (mNetCallBack.ContainsKey(protocolId))
            {
				mNetCallBack[protocolId](msg);
			}
            else
            {
                DebugTool.Log("protocol error: " + protocolId + " call back not register");
			}
		}
    }
    public void Link(string serverIP, int port)
    {
        CSharpInterface.InitNet(serverIP, port);
    }

    public bool IsValid()
    {
        return CSharpInterface.IsValid();
    }

	public void SendCustomMsg(CDataArray dr)
	{
		CMsgCustom msg = new CMsgCustom();
		msg.dataArray = dr;
		
		SendMsgStruct(msg);
	}
	
    // callback from c++, all callback is not in main thread
    public void DispatchMessage(INetMsgBaseS2C msgFromS)
    {
        if (msgFromS != null)
        {
            // This lock pairs with the one in OnUpdate so the receiving thread and the reader
            // don't change the list at the same time.
            m_MsgListLock.Lock();
            m_msgFromServer.Add(msgFromS);
            m_MsgListLock.UnLock();
        }
    }

    /// <summary>
    /// 用通用结构方式发送数据包
    /// </summary>
    /// <param name="msg"></param>
    /// <returns></returns>
    public bool SendMsgStruct(INetMsgBaseC2S msg)
    {
        // Returns false without sending when msg is null or the connection is not valid.
        if (msg != null && IsValid())
        {
            m_varStructBuffer.Clear();
            m_varOutBuffer.Clear();
            // Serial writes the message ID first and then the fields into the cleared shared
            // buffer, whose used length is size.
            msg.Serial(m_varOutBuffer);
            
            CSharpInterface.SendC2S(m_varOutBuffer, 0, m_varOutBuffer.size);
            m_varOutBuffer.Clear();
            return true;
        }
        return false;
    }
}
