/*
 * Checks every frame whether the current main role is within reach of this object, and fires the
 * callback given to Init once. Distance is measured on the horizontal plane against this object's
 * radius plus the role's navigation radius. Checks are skipped while the game is paused or the
 * fight is over, and when the role is missing, inactive or dead.
 */
using UnityEngine;

/// <summary>
/// 魔法点: 主角走到点上时回调一次
/// 触碰范围取自身的 SphereCollider / BoxCollider, 没有时为 1
/// </summary>
public class MagicPointTouchCheck : MonoBehaviour
{
    const float DefaultRadius = 1f;

    VoidDelegate mCallBack;

    public void Init(VoidDelegate callback)
    {
        mCallBack = callback;
    }

    void Update()
    {
        if (mCallBack == null) return;
        if (IHelp.GetGamePause() || IHelp.GetFightOver()) return;
        RoleController role = RoleManager.Instance.GetCurrentMainRole();
        if (role == null || !role.gameObject.activeInHierarchy || role.GetState() == (int)ACTION_STATE.Die) return;
        Vector3 offset = role.transform.position - transform.position;
        offset.y = 0;
        if (offset.magnitude <= GetRadius() + role.GetRoleNavRadius())
        {
            VoidDelegate callback = mCallBack;
            // The field is cleared before the call, so the callback cannot fire twice, and an Init
            // made inside the callback sets up a new one.
            mCallBack = null;
            callback();
        }
    }

    float GetRadius()
    {
        Vector3 scale = transform.lossyScale;
        float s = Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.z));
        SphereCollider sphere = GetComponent<SphereCollider>();
        if (sphere != null && sphere.enabled)
        {
            return sphere.radius * s;
        }
        BoxCollider box = GetComponent<BoxCollider>();
        if (box != null && box.enabled)
        {
            // Uses the larger scaled half-extent. For example, a box of size x 2, z 4 at scale 1
            // gives a radius of 2.
            return Mathf.Max(box.size.x * Mathf.Abs(scale.x), box.size.z * Mathf.Abs(scale.z)) * 0.5f;
        }
        return DefaultRadius;
    }
}
