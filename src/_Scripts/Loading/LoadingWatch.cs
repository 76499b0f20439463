/*
 * Shows a loading screen and chooses a loader for the next scene from the scene name. Awake either
 * builds the progress bar UI at once or first queues its prefab for loading and builds it when the
 * completion event arrives. Each Update creates the matching loader if there is none yet and
 * drives it until its LoadComplete is set. It then waits until at least mLoadingTime seconds have
 * passed, starts the async level load, destroys the loader and unregisters itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadingWatch : IMonoBase
{
    private string mNextLoadingSceneName = string.Empty;
    /// <summary>
    /// The screen stays up for at least this many seconds, even when the loader finishes earlier.
    /// </summary>
    private float mLoadingTime = 2.0f;
    private float mLoadingIndex = 0.0f;
    private float mCurrentProgress = 0.0f;
    private float mMaxProgress = 1.0f;
    private UILabel mTips;
    private ILoadingBase mLoadBase = null;
    private AsynTexture mTexture;
    UILabel label;
    /// <summary>
    /// Must be called before the first Update with a name containing "Fight", or equal to "Main" or
    /// "Login", because Update picks the loader from this name.
    /// </summary>
    public void SetNextLoadingSceneName(string name)
    {
        mNextLoadingSceneName = name;
    }

    public override void Awake()
    {
        base.Awake();
        mLoadingIndex = 0.0f;

        string ab = ComTool.GetABNameByPath("force/ui/progressbarui/progressbarui");
        UnityEngine.Object obj = IResManager.Instance.GetRes("force/ui/progressbarui/progressbarui", ab);
        // A null result means the prefab is not cached yet, so building the UI waits for the
        // loading task in Preload.
        if (obj == null)
            Preload();
        else
            Init();
    }

    void OnLoadingPreLoadComplete(object cea)
    {
        Init();
        // Removing the listener after the first callback keeps a later dispatch of the same event
        // from building a second progress bar.
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_LoadingWatchLoadComplete", OnLoadingPreLoadComplete);
    }

    void Preload()
    {
        List<string> list = new List<string>();
        list.Add("force/ui/progressbarui/progressbarui");
        IClientEventManager.ClientDispatcher.AddEventListener("Event_LoadingWatchLoadComplete", OnLoadingPreLoadComplete);
        // The task's event name matches the listener added above, which links completion to
        // OnLoadingPreLoadComplete.
        IResManager.Instance.AddResTask(list, "Event_LoadingWatchLoadComplete");
    }

    void Init()
    {
        Transform rootTrans = GameObjectTool.Find("UI Root").GetComponent<Transform>();
        string ab = ComTool.GetABNameByPath("force/ui/progressbarui/progressbarui");
        UnityEngine.Object obj = IResManager.Instance.GetRes("force/ui/progressbarui/progressbarui", ab);
        GameObject go = GameObjectTool.Instantiate(obj);
        go.name = "progressbarui";
        go.transform.parent = rootTrans;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        mTips = go.transform.FindChild("content/CB/Label").GetComponent<UILabel>();
        mTips.text = TextItemManager.getInstance().GetRandomTips();

        /// 图片数据的加载;
        mTexture = go.transform.FindChild("content/CC/Panel/Texture").GetComponent<AsynTexture>();
        label = go.transform.FindChild("content/CC/Panel/time").GetComponent<UILabel>();
        // Unity's integer Random.Range excludes its upper bound, so count is 1, 2 or 3.
        int count = Random.Range(1, 4);
        mTexture.SetData("force/icons/loading/loading" + count,Vector3.zero);
    }



    public override void Start()
    {
        base.Start();
    }

    public override void Update()
    {
        base.Update();

        mLoadingIndex += Time.deltaTime;
        // The label is null until Init has run, which can be several frames after Awake when the
        // prefab had to be loaded first.
        if (label != null)
        {
            label.text = mLoadingIndex.ToString();
        }
        if (mLoadBase == null)
        {
            if (mNextLoadingSceneName.Contains("Fight"))
            {
                mLoadBase = new LoadingFight();
                mLoadBase.Init();
            }
            else if (mNextLoadingSceneName == "Main")
            {
                mLoadBase = new LoadingMain();
                mLoadBase.Init();
            }
            else if(mNextLoadingSceneName == "Login")
            {
                mLoadBase = new LoadingLogin();
                mLoadBase.Init();
            }
        }

        if (mLoadBase.LoadComplete)
        {
            // If the loader finishes at 0.8 s, the switch waits until the elapsed time reaches 2.0
            // s.
            if (mLoadingIndex >= mLoadingTime)
            {
                if (mNextLoadingSceneName.Contains("Fight"))
                {
                    Application.LoadLevelAsync(mNextLoadingSceneName);
                }
                else if (mNextLoadingSceneName == "Main")
                {
                    Application.LoadLevelAsync("Main");
                }
                else if (mNextLoadingSceneName == "Login")
                {
                    Application.LoadLevelAsync("Login");
                }
                mLoadBase.Destroy();
                mLoadBase = null;
                SceneScriptManager.UnReg(this);
            }
        }
        else
        {
            mLoadBase.OnUpdate();
        }
    }

    public void SetProgress(float progress)
    {
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }

}
