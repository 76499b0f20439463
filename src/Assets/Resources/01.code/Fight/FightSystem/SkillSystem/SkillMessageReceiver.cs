/*
 * SetCallBack stores the callbacks, empties the inside set and caches the child colliders; from
 * then on every LateUpdate gathers main and enemy roles from RoleManager, drops those CanTouch
 * rejects and tests the rest with Touch. The touching ids are compared with mInside: ids that left
 * are removed and reported first, then new ids are added and reported. Subclasses hook
 * OnSetCallBack and may replace Touch, using GetRadius, MaxScale and FlatDistance. SetCallBack
 * relies on Awake having created mInside.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 技能特效的触发区: 每帧找出进入和离开特效碰撞区的战斗角色, 用角色的ID回调
/// 碰撞区取特效(含子节点)上的 BoxCollider / SphereCollider / CapsuleCollider, 没有时为半径 1 的圆, 不计高度
/// </summary>
public class SkillMessageReceiver : MonoBehaviour
{
    protected const float DefaultRadius = 1f;

    protected Action<int> mEnterCallBack;
    protected Action<int> mExitCallBack;
    /// <summary>
    /// Ids currently inside, in order of entry; an id appears at most once because additions are
    /// checked with Contains.
    /// </summary>
    protected List<int> mInside;
    /// <summary>
    /// Captured once in SetCallBack, so colliders added later are not seen; disabled ones stay in
    /// the array and are skipped by Touch and GetRadius.
    /// </summary>
    protected Collider[] mColliders;

    protected virtual void Awake()
    {
        mInside = new List<int>();
    }

    /// <summary>
    /// 设置回调: 角色进入, 角色离开(可以为空)
    /// </summary>
    public void SetCallBack(Action<int> enterCallBack, Action<int> exitCallBack)
    {
        mEnterCallBack = enterCallBack;
        mExitCallBack = exitCallBack;
        // Roles already inside get no exit call here and fire enter again on the next LateUpdate.
        mInside.Clear();
        mColliders = GetComponentsInChildren<Collider>();
        OnSetCallBack();
    }

    protected virtual void OnSetCallBack()
    {
    }

    protected virtual void LateUpdate()
    {
        // Before SetCallBack, or with both callbacks null, the whole scan is skipped.
        if (mEnterCallBack == null && mExitCallBack == null) return;
        // A new list is built so appending the enemy roles leaves the collection from GetMainRoles
        // untouched.
        List<RoleController> roles = new List<RoleController>(RoleManager.Instance.GetMainRoles());
        roles.AddRange(RoleManager.Instance.GetEnemyRoles());
        List<int> touchs = new List<int>();
        for (int i = 0; i < roles.Count; i++)
        {
            RoleController role = roles[i];
            if (!CanTouch(role)) continue;
            if (Touch(role.transform.position, role.GetRoleNavRadius()))
            {
                touchs.Add(role.GetId());
            }
        }
        // Walks backwards so RemoveAt does not skip the following entry; all exits of a frame are
        // reported before any enter.
        for (int i = mInside.Count - 1; i >= 0; i--)
        {
            int id = mInside[i];
            if (touchs.Contains(id)) continue;
            mInside.RemoveAt(i);
            if (mExitCallBack != null) mExitCallBack(id);
        }
        // Example: mInside {3,5} and touchs {5,7}: id 3 exits, then 7 enters, leaving {5,7}.
        for (int i = 0; i < touchs.Count; i++)
        {
            int id = touchs[i];
            if (mInside.Contains(id)) continue;
            mInside.Add(id);
            if (mEnterCallBack != null) mEnterCallBack(id);
        }
    }

    /// <summary>
    /// Rejects null or inactive roles, dead roles, and roles whose BoxCollider exists but is
    /// disabled; a role with no BoxCollider still counts.
    /// </summary>
    bool CanTouch(RoleController role)
    {
        if (role == null || !role.gameObject.activeInHierarchy) return false;
        if (role.GetState() == (int)ACTION_STATE.Die) return false;
        BoxCollider box = role.GetComponent<BoxCollider>();
        if (box != null && !box.enabled) return false;
        return true;
    }

    /// <summary>
    /// 半径为 radius 的角色站在 pos 时是否碰到碰撞区
    /// </summary>
    protected virtual bool Touch(Vector3 pos, float radius)
    {
        // Set once any enabled box, sphere or capsule is seen; only if none is found is the
        // default circle around this object used, so other collider types alone leave the default
        // in place.
        bool hasCollider = false;
        if (mColliders != null)
        {
            for (int i = 0; i < mColliders.Length; i++)
            {
                Collider c = mColliders[i];
                if (c == null || !c.enabled) continue;
                if (c is BoxCollider)
                {
                    hasCollider = true;
                    BoxCollider box = (BoxCollider)c;
                    // The role position is moved into the collider's local space and offset by the
                    // box centre; local y is ignored. Example: scale.x 2, radius 1, size.x 4 gives
                    // a local limit of 2 + 0.5 = 2.5, which is 5 world units from the centre.
                    Vector3 local = c.transform.InverseTransformPoint(pos) - box.center;
                    Vector3 scale = c.transform.lossyScale;
                    // Dividing by the axis scale keeps the role radius in world units; a zero
                    // scale drops it instead of dividing by zero.
                    float rx = scale.x == 0 ? 0 : radius / Mathf.Abs(scale.x);
                    float rz = scale.z == 0 ? 0 : radius / Mathf.Abs(scale.z);
                    if (Mathf.Abs(local.x) <= box.size.x * 0.5f + rx && Mathf.Abs(local.z) <= box.size.z * 0.5f + rz) return true;
                }
                else if (c is SphereCollider || c is CapsuleCollider)
                {
                    hasCollider = true;
                    float r = c is SphereCollider ? ((SphereCollider)c).radius : ((CapsuleCollider)c).radius;
                    // Both shapes become a circle around the collider transform's position, with
                    // the radius scaled by the larger of the x and z scales.
                    if (FlatDistance(pos, c.transform.position) <= r * MaxScale(c.transform) + radius) return true;
                }
            }
        }
        if (!hasCollider)
        {
            return FlatDistance(pos, transform.position) <= DefaultRadius + radius;
        }
        // Colliders were present but none was touched.
        return false;
    }

    /// <summary>
    /// 碰撞区的半径 (球形或方形碰撞区的一半宽度)
    /// </summary>
    protected float GetRadius()
    {
        // Returns for the first enabled supported collider in array order, so with several
        // colliders only one decides the radius; a box gives half its larger scaled width, e.g.
        // size 2 by 4 at scale 1 gives 2.
        if (mColliders != null)
        {
            for (int i = 0; i < mColliders.Length; i++)
            {
                Collider c = mColliders[i];
                if (c == null || !c.enabled) continue;
                if (c is SphereCollider) return ((SphereCollider)c).radius * MaxScale(c.transform);
                if (c is CapsuleCollider) return ((CapsuleCollider)c).radius * MaxScale(c.transform);
                if (c is BoxCollider)
                {
                    BoxCollider box = (BoxCollider)c;
                    Vector3 scale = c.transform.lossyScale;
                    return Mathf.Max(box.size.x * Mathf.Abs(scale.x), box.size.z * Mathf.Abs(scale.z)) * 0.5f;
                }
            }
        }
        return DefaultRadius;
    }

    /// <summary>
    /// Only the ground-plane axes count, and the larger one wins so the circle covers a shape
    /// stretched in x or z.
    /// </summary>
    protected static float MaxScale(Transform t)
    {
        Vector3 scale = t.lossyScale;
        return Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.z));
    }

    /// <summary>
    /// Vector3 is a struct passed by value, so zeroing y here leaves the caller's vectors
    /// unchanged.
    /// </summary>
    protected static float FlatDistance(Vector3 a, Vector3 b)
    {
        a.y = 0;
        b.y = 0;
        return Vector3.Distance(a, b);
    }
}
