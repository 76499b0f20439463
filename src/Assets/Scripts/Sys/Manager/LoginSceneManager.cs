/*
 * Manages the login scene's resources. PreLoadRes listens for a completion event and queues the
 * login UI and background sound under that event name. The handler sets the flag that ResLoaded
 * reports, Init shows the UI and plays the preloaded sound fetched through GetRes, and UnLoad
 * releases the queued paths.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 游戏登陆界面管理类
/// </summary>
public class LoginSceneManager 
{
    /// <summary>
    /// 资源加载是否完成
    /// </summary>
    private bool mResLoaded = false;
    private List<string> mPreLoadList;

	private static 	LoginSceneManager _self = null;
	/// <summary>
	/// Creates the shared instance on the first call and returns that same object afterwards.
	/// </summary>
	public static LoginSceneManager GetInstance()
	{
		if (_self != null)
		{
			return _self;			
		}
		_self = new LoginSceneManager();

		return _self;
	}
    /// <summary>
    /// 资源是否加载完成
    /// </summary>
    /// <returns></returns>
	public bool ResLoaded()
	{
		return mResLoaded;
	}
    /// <summary>
    /// Removing the listener makes this handler run once per PreLoadRes, and PreLoadRes adds it
    /// again.
    /// </summary>
    private void OnLoginPreLoadComplete(object cea)
    {
        mResLoaded = true;
        //注销预加载完成事件
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_LoginSceneLoadComplete", OnLoginPreLoadComplete);
    }
    /// <summary>
    /// 开始预加载资源
    /// </summary>
    public void PreLoadRes()
    {
        //登陆资源加载完成事件
        IClientEventManager.ClientDispatcher.AddEventListener("Event_LoginSceneLoadComplete", OnLoginPreLoadComplete);

        mPreLoadList = new List<string>();
        mPreLoadList.Add("force/ui/loginui/loginui");
        mPreLoadList.Add("force/sound/loginbg");

        IResManager.Instance.AddResTask(mPreLoadList, "Event_LoginSceneLoadComplete");
    }
    /// <summary>
    /// 展示出界面
    /// </summary>
	public void Init()
	{
        LoginController.getInstance().InitUI();
		IHelp.SetSettings();
        //设置背景声音
        SceneBGSoundManager.Instance.SetVolume(0.5f);
        Object bgsound = IResManager.Instance.GetRes("force/sound/loginbg", "loginbg");
        SceneBGSoundManager.Instance.Play(bgsound);
	}
    /// <summary>
    /// Needs a prior PreLoadRes, because mPreLoadList is null before it and after an UnLoad.
    /// </summary>
    public void UnLoad()
    { 
        mResLoaded = false;
        IResManager.Instance.UnLoadRes(mPreLoadList);
        mPreLoadList.Clear();
        mPreLoadList = null;
    }
}
