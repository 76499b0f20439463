/*
 * Replaces the base hit test with a swept one: a role touches when its flat distance to the
 * segment moved since the previous LateUpdate is within GetRadius plus the role's radius.
 */
using UnityEngine;

/// <summary>
/// 飞行道具(弹丸)的触发区: 按这一帧飞过的整段路径检查碰到的角色, 飞得快也不会穿过去
/// </summary>
public class BalliMessageReceiver : SkillMessageReceiver
{
    Vector3 mLastPos;

    protected override void OnSetCallBack()
    {
        mLastPos = transform.position;
    }

    protected override void LateUpdate()
    {
        base.LateUpdate();
        // Stored after the base pass, so the next frame's sweep starts where this one ended.
        mLastPos = transform.position;
    }

    protected override bool Touch(Vector3 pos, float radius)
    {
        //路径上离角色最近的点
        Vector3 from = mLastPos;
        Vector3 to = transform.position;
        from.y = 0;
        to.y = 0;
        pos.y = 0;
        Vector3 path = to - from;
        float t = 0f;
        if (path.sqrMagnitude > 0.0001f)
        {
            t = Mathf.Clamp01(Vector3.Dot(pos - from, path) / path.sqrMagnitude);
        }
        Vector3 nearest = from + path * t;
        return Vector3.Distance(pos, nearest) <= GetRadius() + radius;
    }
}
