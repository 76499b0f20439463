using System;
using System.Collections.Generic;
using LSharpDLL;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class NetTests
    {
        [Fact]
        public void AServerMessageReachesTheListenerForItsIdOnTheNextFrame()
        {
            Debug.Quiet = true;
            Player.Runner runner = new Player.Runner(PlayerProcess.NewDataDir());
            Assert.True(runner.Start());
            List<object> heard = new List<object>();
            List<object> failed = new List<object>();
            INetService.Service.AddListener(PacketID.MSG_LOGIN, msg => heard.Add(msg));
            IClientEventManager.ClientDispatcher.AddEventListener("Event_NetConnectFail", e => failed.Add(e));

            List<byte> bytes = new List<byte>(BitConverter.GetBytes(PacketID.MSG_LOGIN));
            bytes.Add(1);
            bytes.AddRange(BitConverter.GetBytes(42UL));
            LSharpInterface.ReceiveS2C(bytes.ToArray(), 0, bytes.Count);
            Assert.Empty(heard);
            runner.Frames(1);
            LSharpInterface.OnLinkResult(0);

            SMsgLogin login = Assert.IsType<SMsgLogin>(Assert.Single(heard));
            Assert.Equal(1, login.result);
            Assert.Equal(42UL, login.userId);
            Assert.Single(failed);
            Assert.False(LSharpInterface.IsNetValid());
        }
    }
}
