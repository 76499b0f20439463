/*
 * Each time this object is enabled, restarts every tweener on it and on its children, inactive
 * ones included, forward from the start.
 */
using UnityEngine;

/// <summary>
/// 界面动画组：启用时让自己和子节点上所有的UITweener从头正向播放
/// </summary>
public class UiTweenGroup : MonoBehaviour {

    void OnEnable()
    {
        UITweener[] tweens = GetComponentsInChildren<UITweener>(true);
        for (int i = 0; i < tweens.Length; i++)
        {
            tweens[i].PlayForward();
            tweens[i].ResetToBeginning();
        }
    }
}
