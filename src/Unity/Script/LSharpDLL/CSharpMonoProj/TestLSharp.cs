/*
 * Static entry points called by the host. After Init, Update, FixedUpdate and LateUpdate forward
 * per-frame work to scene scripts, the user database and the network service. Server bytes become
 * dispatched messages, and connect, payment, exchange-code and quit callbacks become client events
 * or hint popups. FunctionType completes a scene switch: on the Loading scene it registers a
 * LoadingWatch, and on any other scene it removes that script and initializes the scene's manager.
 */
using System;
using UnityEngine;

namespace LSharpDLL
{
    public static class LSharpInterface
    {

        /// <summary>
        /// 初始化CSharp工程
        /// </summary>
        private static bool mInit = false;
        public static void Init()
        {
            DebugTool.LogWithTime("LSharpInterface->Start Init");

            // The order matters: settings, scene scripts, networking, services, event dispatcher,
            // UI, then configs.
            IHelp.SetSettings();
            SceneScriptManager.Init();
            INetService.Init();
            ServiceManager.Init();
            IClientEventManager.Init();
            UIManager.Init();
            ConfigManager.Instance.Init();
            // mInit is set only after every subsystem is up, so Update, FixedUpdate and LateUpdate
            // do nothing until Init has finished.
            mInit = true;
            DebugTool.LogWithTime("LSharpInterface->End Init");

        }

        public static void AllLoaded()
        {

            //切换场景
            SwitchLevel.LoadLevel("Login");//切换到准备场景
        }
	

        /// <summary>
        /// 通知网络服务器是否有效
        /// </summary>
        public static bool IsNetValid()
        {
            return CSharpInterface.IsValid();
        }

        /// <summary>
        /// C++网络模块接受到服务器消息后回调CSharp代码
        /// </summary>
        public static void ReceiveS2C(byte[] buff, int startIndex, int len)
        {
            DebugTool.Log("LSharpReceiveS2C:" + len);
            // Deserialization reads len bytes starting at offset 0 of buff; startIndex is not
            // passed on. A null result means the message is dropped without being dispatched.
            INetMsgBaseS2C msgbase = INetMsgBaseS2C.DeserialFromServer(buff, 0, len);
            if (msgbase != null)
            {
                DebugTool.Log("DispatchMessage:" + msgbase.GetS2CMsgID());
                INetService.Service.DispatchMessage(msgbase);
            }
        }
        /// <summary>
        /// C++网络模块接连接服务器结果时回调CSharp代码
        /// </summary>
        /// <param name="result"></param>
        public static void OnLinkResult(int result)
        {
            // Only 0 counts as failure; any other value raises the success event.
            if (result == 0) //0代表失败,1代表成功
            {
                DebugTool.Log("connect server failure...");
                IClientEventManager.ClientDispatcher.DispatchEvent("Event_NetConnectFail", null);
            }
            else
            {
                DebugTool.Log("connect server success...");
                IClientEventManager.ClientDispatcher.DispatchEvent("Event_NetConnectSuccess", null);
            }
        }
        /// <summary>
        /// C#部分Update调用
        /// </summary>
        public static void Update()
        {
            if (!mInit)
            {
                return;
            }
            SceneScriptManager.OnUpdate();
            //数据持久池更新
            DBUserInfoManager.Update();
        }

        /// <summary>
        /// C#部分FixedUpdate调用
        /// </summary>
        public static void FixedUpdate()
        {
            if (!mInit)
            {
                return;
            }
            SceneScriptManager.OnFixedUpdate();
        }

        //支付成功回调
        public static void PlayCallBack(string id)
        {              
            // Payment results are dispatched only when the event dispatcher exists, which means
            // Init has run.
            if (IClientEventManager.ClientDispatcher != null)
            {
                IClientEventManager.ClientDispatcher.DispatchEvent("Event_PayCallBack", id);
            }
        }

        //兑换码回调
        public static void ExchangeCallBack(string id)
        {
            if (IClientEventManager.ClientDispatcher != null)
            {
                // "-1" shows the error hint text. Any other id is checked against the four exact
                // codes below.
                if (id == "-1")
                {
                    string text = TextItemManager.getInstance().GetText("exchange_error");
                    MsgHintController.getInstance().Hint(text);

                }              
                else
                {
                    ChargeData data =null;
                    // Each known code selects one charge entry, 2001 to 2004. An unknown id leaves
                    // data null, so nothing is granted and no hint is shown.
                    if (id == "dl10001")
                    {
                        data = ConfigManager.Instance.ChargeConfigClass.GetChargeData(2001);
                    }
                    if (id == "dl10002")
                    {
                        data = ConfigManager.Instance.ChargeConfigClass.GetChargeData(2002);
                    }
                    if (id == "10003")
                    {
                        data = ConfigManager.Instance.ChargeConfigClass.GetChargeData(2003);
                    }
                    if (id == "10004")
                    {
                        data = ConfigManager.Instance.ChargeConfigClass.GetChargeData(2004);
                    }
                    if (data != null)
                    {
                        string str=data.items;
                        // items holds entries split by ';', each with three comma-separated ints:
                        // type, item id and count. For example, "1,0,100;3,501,2" calls
                        // AddGold(100) and then adds two of item 501.
                        string[] strarray = str.Split(new char[] { ';' });
                        string itemstr=string.Empty;
                        for (int i = 0; i < strarray.Length; i++)
                        {           
                            int type=int.Parse(strarray[i].Split(new char[]{','})[0]);
                            int itmeid=int.Parse(strarray[i].Split(new char[]{','})[1]);
                            int num=int.Parse(strarray[i].Split(new char[]{','})[2]);
                            // Type 1 goes to AddGold, type 2 to AddCoin and type 3 to
                            // ServiceManager.AddItem. Every granted entry is added to the hint
                            // text as name*count.
                            if (type == 1)//钻石           
                            {
                                ServiceManager.ServiceScene.GetMainRole().AddGold(num);
                                itemstr += TextItemManager.getInstance().GetText("diamond") + "*" + num + " ";
                            }
                            if (type == 2)//金币           
                            {
                              
                                ServiceManager.ServiceScene.GetMainRole().AddCoin(num);
                                itemstr += TextItemManager.getInstance().GetText("gold") + "*" + num + " ";
                            }
                            if (type == 3)//物品           
                            {
                                ServiceManager.AddItem(itmeid,num);
                                ItemsData itemdata = ConfigManager.Instance.ItemsConfigClass.GetItemData(itmeid);
                                itemstr += itemdata.name + "*" + num + " ";
                            }
                        }
                        string text = TextItemManager.getInstance().GetText("lottery_hint_get_hint");
                        // The collected reward text is passed as the single format argument of the
                        // hint template.
                        string hint = string.Format(text, itemstr);
                        MsgHintController.getInstance().Hint(hint);
                    }
                }
            }
        }

        //兑换码网络连接不上
        public static void NetErrorCallBack()
        {
            string str = TextItemManager.getInstance().GetText("net_error");
            MsgHintController.getInstance().Hint(str);
        }
        /// <summary>
        /// 游戏退出
        /// </summary>
        public static void Quit()
        {
            Debug.LogError("quit");
            // The local database is closed and the profile signed off before the quit event is
            // sent. The event goes out only if the dispatcher exists.
            DBUserInfoManager.CloseLocalDB();
            CSharpRoot.Instance.ProfileSignOff();
            if (IClientEventManager.ClientDispatcher != null)
            {
                IClientEventManager.ClientDispatcher.DispatchEvent("Event_QuitGame",null);
            }
            
        }
        
        public static void LateUpdate()
        {
            if (!mInit)
            {
                return;
            }
            // The network service is driven from LateUpdate, after the scene scripts have run in
            // Update.
            INetService.Service.OnUpdate();
        }

        public static void AssetsLoadComplete(string callBackEvent)
        {
            // The event name comes from the caller; the event carries no payload.
            IClientEventManager.ClientDispatcher.DispatchEvent(callBackEvent, null);
        }

        /// <summary>
        /// cpp调用C#函数接口
        /// </summary>
        /// <param name="type"> 0：场景加载完回调</param>
        /// <param name="param">其他参数,场景加载完回调时参数为需要导入的第一场景名称</param>
        public static void FunctionType(int type, string param)
        {
            // Only type 0, scene switch complete, is handled; any other type does nothing.
            switch (type)
            {
                case 0:
                    DebugTool.Log("switch scene complete:" + param);
                    // The current scene name, loading state, UI container and hint root are reset
                    // before any scene-specific setup.
                    SwitchLevel.SetCurrentSceneName(param);
                    SceneScriptManager.SetLoadingState(false);    
                    UIManager.SetContainer();
                    MsgHintController.getInstance().SetRoot(IHelp.GetUICamera().transform.parent);                   
                    // The new LoadingWatch is registered under the name "LoadingWatch", which is
                    // how LoadingLogin and LoadingFight look it up. A next scene containing
                    // "Fight" is passed on in full, while "Main" and "Login" must match exactly.
                    if (param == "Loading")
                    {
                        //注册LoadingWatch脚本
                        string nextname=SwitchLevel.GetNextSceneName();
                        LoadingWatch lw = new LoadingWatch();
                        lw.ClassName = "LoadingWatch";
                        SceneScriptManager.Reg(lw);
                        if (nextname.Contains("Fight"))//进入战斗
                        {
                            lw.SetNextLoadingSceneName(nextname);
                        }
                        else if (nextname == "Main")//进入主页
                        {
                            lw.SetNextLoadingSceneName("Main");
                        }
                        else if (nextname == "Login")//进入登录
                        {
                            lw.SetNextLoadingSceneName("Login");
                        }
                    }
                    else
                    {
                        //反注册LoadingWatch脚本
                        SceneScriptManager.UnReg("LoadingWatch");
                        if (param.Contains("Fight"))
                        {
                            // While StartCheckFirstFight returns true, guide step 0 runs
                            // FirstFightInit and step 1 runs SecondFightInit. Any other step
                            // initializes neither.
                            if (UserGuideController.getInstance().StartCheckFirstFight())
                            {
                                Debug.LogError("in first fight");
                                if (UserGuideController.getInstance().GetStep() == 0)
                                {
                                    FightManager.GetInstance().FirstFightInit();
                                }
                                else if (UserGuideController.getInstance().GetStep() == 1)
                                {
                                    FightManager.GetInstance().SecondFightInit();
                                }
                            }
                            else
                            {
                                Debug.LogError("in other fight");
                                FightManager.GetInstance().Init();
                            }
                        }
                        else if (param == "Main")
                        {
                            MainSceneManager.GetInstance().Init();
                        }
                        else if (param == "Login")
                        {
                            LoginSceneManager.GetInstance().Init();
                        }
                    }
                    break;
            }
        }
      
        public static void MsgSceneLoaded()
        {
            DebugTool.Log("Send sceneloaded ready...");
            // Tells the server that the scene has finished loading by sending a CMsgSceneLoaded
            // through the network service.
            CMsgSceneLoaded msg = new CMsgSceneLoaded();
            INetService.Service.SendMsgStruct(msg);
        }
    }
}
