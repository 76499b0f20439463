/*
 * Runs the game inside the test process with Player.Runner and feeds it network and SDK input
 * directly. One test builds a raw login packet and checks that it reaches the listener for its id
 * only once a frame has run. The other sends a network error callback and checks that the hint's
 * label shows the error text.
 */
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
            runner.Start();
            List<object> heard = new List<object>();
            List<object> failed = new List<object>();
            INetService.Service.AddListener(PacketID.MSG_LOGIN, msg => heard.Add(msg));
            IClientEventManager.ClientDispatcher.AddEventListener("Event_NetConnectFail", e => failed.Add(e));

            // Packet layout: the id bytes, a result byte of 1, then an 8-byte user id of 42.
            List<byte> bytes = new List<byte>(BitConverter.GetBytes(PacketID.MSG_LOGIN));
            bytes.Add(1);
            bytes.AddRange(BitConverter.GetBytes(42UL));
            LSharpInterface.ReceiveS2C(bytes.ToArray(), 0, bytes.Count);
            // Nothing is delivered until the runner plays a frame.
            Assert.Empty(heard);
            runner.Frames(1);
            // After a link result of 0, one connect-fail event is raised and the net is reported
            // as not valid.
            LSharpInterface.OnLinkResult(0);

            SMsgLogin login = Assert.IsType<SMsgLogin>(Assert.Single(heard));
            Assert.Equal(1, login.result);
            Assert.Equal(42UL, login.userId);
            Assert.Single(failed);
            Assert.False(LSharpInterface.IsNetValid());
        }

        [Fact]
        public void WhenTheExchangeSdkCannotReachItsServerTheGameHintsANetworkError()
        {
            Debug.Quiet = true;
            Player.Runner runner = new Player.Runner(PlayerProcess.NewDataDir());
            runner.Start();
            runner.Wait(3);
            // the hint's view, as the main scene's preload gives it (the start screens show no hint)
            MsgHintController.getInstance().Init(IResManager.Instance.GetRes("force/ui/msgboxui/hintui", "hintui"));

            SdkMessage.Send("NetErrorCallBack", string.Empty);
            runner.Frames(1);
            List<string> shown = runner.Show();
            runner.Quit();

            Assert.Equal("Network error. Please try again later.", Fights.Label(shown, "UI Root/hintui(Clone)/label"));
        }
    }
}
