/*
 * Forwards messages to Unity's Debug.Log, optionally prefixed with seconds since startup to two
 * decimals, such as "[12.34]".
 */
using UnityEngine;

public static class DebugTool
{
    public static void Log(object msg)
    {
        Debug.Log(msg);
    }

    /// <summary>
    /// 带时间的日志
    /// </summary>
    public static void LogWithTime(object msg)
    {
        Debug.Log("[" + Time.realtimeSinceStartup.ToString("F2") + "] " + msg);
    }
}
