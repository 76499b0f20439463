/*
 * Routes client-side messages. Callers register ObjectDelegate callbacks under a string key, and
 * DispatchEvent calls every callback registered for that key with one payload object.
 * ClientEventArgs and ClientNotificationArgs are plain payload holders. The listener table is the
 * only state: Destroy drops it, and the next AddEventListener rebuilds it.
 */
using System;
using System.Collections.Generic;

public class ClientEventArgs
{
    public object data = null;
}
public class ClientNotificationArgs
{
    public string msg;
    public object data = null;
}

public class ClientEventDispatcher
{
    private Dictionary<string, List<ObjectDelegate>> mListeners;
    public ClientEventDispatcher()
    {
        mListeners = new Dictionary<string, List<ObjectDelegate>>();
    }

    /// <summary>
    /// The same delegate can be added twice, and it is then called twice per dispatch; each
    /// RemoveEventListener call takes out one occurrence.
    /// </summary>
    public void AddEventListener(string msg, ObjectDelegate listener)
    {
        if (mListeners == null)
            mListeners = new Dictionary<string, List<ObjectDelegate>>();

        if (!mListeners.ContainsKey(msg))
        {
            List<ObjectDelegate> l = new List<ObjectDelegate>();
            l.Add(listener);
            mListeners[msg] = l;
        }
        else
            mListeners[msg].Add(listener);
    }
    public void RemoveEventListener(string msg, ObjectDelegate listener)
    {
        if (mListeners == null)
        {
            return;
        }
        if (!mListeners.ContainsKey(msg))
            return;

        List<ObjectDelegate> l = mListeners[msg];

        if (l.Contains(listener))
            l.Remove(listener);
    }

    public void DispatchEvent(string msg,object e)
    {
        if (mListeners == null)
            return;
        if (!mListeners.ContainsKey(msg))
            return;

        // Dispatch iterates over a snapshot so listeners may add or remove listeners while it
        // runs. Listeners added now wait for the next dispatch, and the Contains check skips any
        // listener that an earlier callback removed.
        List<ObjectDelegate> l = new List<ObjectDelegate>(mListeners[msg]);

        ObjectDelegate a;
        int i=0;
        int iLen = l.Count;
        for (i = 0; i < l.Count; i++)
        {
            a = l[i];
            if (a != null && mListeners[msg].Contains(a))
            {
                a(e);
            }
        }
    }

    public void Destroy()
    {
        if (mListeners != null)
        {
            mListeners.Clear();
            mListeners = null;
        }
    }

}
