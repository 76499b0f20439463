/*
 * Loads assets by path from Resources and caches them in a dictionary on a lazily created
 * component that persists across scene loads. AddResTask copies the path list and starts a
 * coroutine. The coroutine waits one frame, loads each path synchronously, advances the shared
 * counters that GetProgress reads, and then notifies LSharpInterface with the task's event name.
 * Overlapping tasks share the counters, which reset only once every added path has been counted.
 * Load checks the cache first, so UnLoadRes and UnLoadAllSingleRes only drop dictionary entries
 * and cause a fresh Resources.Load on the next request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 资源管理：按路径从Resources加载资源并缓存，加载任务完成后发出任务的事件
/// </summary>
public class IResManager : MonoBehaviour
{
    /// <summary>
    /// 配置直接从Resources读取（否则由ConfigManager传入）
    /// </summary>
    public static bool ResDebug = false;

    private static IResManager _self;
    public static IResManager Instance
    {
        get
        {
            if (_self == null)
            {
                GameObject go = new GameObject("IResManager");
                DontDestroyOnLoad(go);
                _self = go.AddComponent<IResManager>();
            }
            return _self;
        }
    }

    private Dictionary<string, Object> mResDic = new Dictionary<string, Object>();
    private int mTaskCount;
    private int mTaskLoaded;

    /// <summary>
    /// 加载一组资源，全部加载后派发callBackEvent
    /// </summary>
    public void AddResTask(List<string> paths, string callBackEvent)
    {
        // Copies the list so that changes the caller makes afterwards do not affect the running
        // task.
        StartCoroutine(LoadTask(new List<string>(paths), callBackEvent));
    }

    private IEnumerator LoadTask(List<string> paths, string callBackEvent)
    {
        mTaskCount += paths.Count;
        // The total is raised before the one-frame wait, so GetProgress reports the pending work
        // right away.
        yield return null;
        for (int i = 0; i < paths.Count; i++)
        {
            Load(paths[i]);
            // Counts a path even when its load fails, so progress still reaches 1 when resources
            // are missing.
            mTaskLoaded++;
        }
        // For example, tasks of 3 and 2 paths give a total of 5. After the first task finishes,
        // progress is 3/5 = 0.6. When the second finishes, both counters return to 0.
        if (mTaskLoaded >= mTaskCount)
        {
            mTaskCount = 0;
            mTaskLoaded = 0;
        }
        LSharpDLL.LSharpInterface.AssetsLoadComplete(callBackEvent);
    }

    private Object Load(string path)
    {
        Object obj;
        // A cached entry that now compares as null, such as a destroyed Unity object, is loaded
        // again. Failed loads are never cached.
        if (!mResDic.TryGetValue(path, out obj) || obj == null)
        {
            obj = Resources.Load(path);
            if (obj == null)
            {
                Debug.LogError("IResManager: no resource " + path);
                return null;
            }
            mResDic[path] = obj;
        }
        return obj;
    }

    /// <summary>
    /// 当前加载进度 0-1
    /// </summary>
    public float GetProgress()
    {
        // With no pending work the result is 1, not a division by zero.
        return mTaskCount == 0 ? 1f : (float)mTaskLoaded / mTaskCount;
    }

    /// <summary>
    /// 取资源：abName是路径自己的名字时取该路径，否则取同一包（同目录）中名为abName的资源
    /// </summary>
    public Object GetRes(string path, string abName)
    {
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }
        // For example, path "ui/hero/icon" with abName "frame" loads "ui/hero/frame". An abName of
        // "icon" or the full path keeps the path unchanged.
        if (!string.IsNullOrEmpty(abName) && abName != path && abName != ComTool.GetABNameByPath(path))
        {
            int index = path.LastIndexOf('/');
            path = (index < 0 ? string.Empty : path.Substring(0, index + 1)) + abName;
        }
        return Load(path);
    }

    public bool HasRes(string path)
    {
        // Reports only what is in the cache; a path that was never loaded or failed to load
        // reports false.
        return mResDic.ContainsKey(path);
    }

    public void UnLoadRes(List<string> paths)
    {
        for (int i = 0; i < paths.Count; i++)
        {
            mResDic.Remove(paths[i]);
        }
    }

    /// <summary>
    /// 切换场景时卸载所有场景资源
    /// </summary>
    public void UnLoadAllSingleRes()
    {
        mResDic.Clear();
    }
}
