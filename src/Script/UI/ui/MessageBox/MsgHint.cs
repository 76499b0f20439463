/*
 * Shows a text on the first child label found, then destroys the hint object three seconds later.
 */
using UnityEngine;

/// <summary>
/// 飘字提示：显示文本，几秒后消失
/// </summary>
public class MsgHint : MonoBehaviour
{
    private float mLifeTime = 3f;

    public void Init(string txt)
    {
        UILabel label = GetComponentInChildren<UILabel>();
        if (label != null)
        {
            label.text = txt;
        }
        Destroy(gameObject, mLifeTime);
    }
}
