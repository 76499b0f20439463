/*
 * Runs delayed callbacks on a lazily created GameObject that persists across scene loads, so code
 * without a MonoBehaviour can schedule them. Each YieldReturn starts a coroutine that waits in
 * real time and then invokes the callback. The two-int overload wraps its arguments in a
 * parameterless closure.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 协程代理：热更代码没有MonoBehaviour，延迟回调由这里执行
/// </summary>
public class CSharpEnumerator : MonoBehaviour
{
    private static CSharpEnumerator _self;
    public static CSharpEnumerator Instance
    {
        get
        {
            if (_self == null)
            {
                GameObject go = new GameObject("CSharpEnumerator");
                DontDestroyOnLoad(go);
                _self = go.AddComponent<CSharpEnumerator>();
            }
            return _self;
        }
    }

    /// <summary>
    /// delay秒后回调
    /// </summary>
    public void YieldReturn(float delay, VoidDelegate callBack)
    {
        StartCoroutine(DelayCall(delay, callBack));
    }

    /// <summary>
    /// delay秒后带两个参数回调
    /// </summary>
    public void YieldReturn(float delay, int param1, int param2, IntIntDelegate callBack)
    {
        // param1 and param2 are captured when this is called, not when the delay ends.
        StartCoroutine(DelayCall(delay, delegate() { callBack(param1, param2); }));
    }

    private IEnumerator DelayCall(float delay, VoidDelegate callBack)
    {
        //按真实时间等待：剧情等暂停时（timeScale为0）也要回调
        float end = Time.realtimeSinceStartup + delay;
        while (Time.realtimeSinceStartup < end)
        {
            yield return null;
        }
        // A null callback just lets the wait run out, with no effect.
        if (callBack != null)
        {
            callBack();
        }
    }
}
