using UnityEngine;

/// <summary>
/// 动画播放类型
/// </summary>
public enum TweenPlayType
{
    /// <summary>
    /// 轮流播放
    /// </summary>
    InTurn,

    /// <summary>
    /// 同时播放
    /// </summary>
    ConCurrent,
}
