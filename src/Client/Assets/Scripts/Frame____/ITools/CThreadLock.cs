/*
 * Wraps Monitor enter and exit on a private object; each Lock must be matched by UnLock on the
 * same thread.
 */
using System.Threading;

/// <summary>
/// 线程锁：网络模块的回调不在主线程
/// </summary>
public class CThreadLock
{
    private object mLock = new object();

    public void Lock()
    {
        Monitor.Enter(mLock);
    }

    public void UnLock()
    {
        Monitor.Exit(mLock);
    }
}
