/*
 * Places this node relative to screen center, using the first two letters of its own name as its
 * horizontal and vertical anchors.
 */
using UnityEngine;

/// <summary>
/// 按屏幕适配锚点：节点名的第一个字母L/C/R为左中右，第二个T/C/B为上中下
/// </summary>
public class SetUIRoot : MonoBehaviour
{
    public void SetAdapte()
    {
        string anchor = gameObject.name;
        if (anchor.Length < 2)
        {
            return;
        }
        float halfW = Screen.width * 0.5f;
        float halfH = Screen.height * 0.5f;
        // Example: the name "RB" on a 1280x720 screen gives (640, -360).
        float x = anchor[0] == 'L' ? -halfW : anchor[0] == 'R' ? halfW : 0;
        float y = anchor[1] == 'T' ? halfH : anchor[1] == 'B' ? -halfH : 0;
        transform.localPosition = new Vector3(x, y, transform.localPosition.z);
    }
}
