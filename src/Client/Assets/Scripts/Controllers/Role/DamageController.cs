/*
 * Handles both sides of a melee hit for one role. ReleaseDamageList scans the opposing side's
 * roles, keeps those within reach and inside the facing cone, counts them and reports each one
 * through the damage callback. Clear resets that count before the next swing. SetDamageAction
 * sends the hit-reaction command for the fly mode; if the role entered that state or is dying, it
 * faces the attacker and is tweened away. SetDamageDie fires the death callback once, and Update
 * rearms it when the role leaves the death state.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 角色的伤害: 普攻的伤害判定, 受击动作(受击, 击退, 击飞), 死亡回调
/// </summary>
public class DamageController : MonoBehaviour
{
    //受击动作 AttackFlyData.flymode: 0 受击(damage1) 1 击退(damage2) AttackFlyData.FlyMode_HitFly 击飞(damage3)
    private const int FlyMode_HitBack = 1;

    /// <summary>
    /// These are state and command ids of RoleController; after SendCommand, the current state is
    /// compared against them to see whether the command took effect.
    /// </summary>
    private const int Command_BeAttack = 304;
    private const int Command_BeAttackBack = 305;
    private const int Command_BeAttackFly = 306;
    private const int Command_Die = 500;

    /// <summary>
    /// The default is 1, so a role without SetRoleType targets the main roles, like a monster.
    /// </summary>
    private int mRoleType = 1;
    private int mAttackNum = 0;         //当前这一下攻击打中的个数
    private bool mDieCalled = false;    //本次死亡已经回调
    private IntIntDelegate mDamageCallBack;
    private VoidDelegate mDieCallBack;
    private RoleController mController;

    RoleController Controller
    {
        get
        {
            if (mController == null) mController = GetComponent<RoleController>();
            return mController;
        }
    }

    /// <summary>
    /// 设置回调
    /// </summary>
    /// <param name="damageCallBack">打中目标: 目标ID, 第几下攻击</param>
    /// <param name="dieCallBack">死亡动作完成</param>
    public void SetDamageCallBack(IntIntDelegate damageCallBack, VoidDelegate dieCallBack)
    {
        mDamageCallBack = damageCallBack;
        mDieCallBack = dieCallBack;
    }

    /// <summary>
    /// 角色类型 0 英雄 1 怪物 2 BOSS 3 宝宝
    /// </summary>
    public void SetRoleType(int type)
    {
        mRoleType = type;
    }

    public int GetAttackNum()
    {
        return mAttackNum;
    }

    /// <summary>
    /// 新的一下攻击开始
    /// </summary>
    public void Clear()
    {
        mAttackNum = 0;
    }

    /// <summary>
    /// 近战攻击的伤害判定: 攻击范围和角度内的对方角色
    /// </summary>
    /// <param name="attackIndex">第几下攻击</param>
    /// <param name="distance">攻击距离</param>
    /// <param name="angle">攻击角度(扇形的整个角度, 0 或 360 以上为一圈)</param>
    public void ReleaseDamageList(int attackIndex, float distance, float angle)
    {
        if (!enabled) return;
        List<RoleController> roles;
        // Heroes and babies (types 0 and 3) hit enemies; all other types hit the main roles.
        if (mRoleType == 0 || mRoleType == 3)
        {
            // The roles are copied into a new list, so callbacks in the loop cannot change the
            // collection being iterated.
            roles = new List<RoleController>(RoleManager.Instance.GetEnemyRoles());
        }
        else
        {
            roles = new List<RoleController>(RoleManager.Instance.GetMainRoles());
        }
        Vector3 forward = transform.forward;
        // Height is dropped from both the facing and the offset, so the cone test works on the
        // ground plane.
        forward.y = 0;
        for (int i = 0; i < roles.Count; i++)
        {
            RoleController target = roles[i];
            if (!CanBeAttack(target)) continue;
            Vector3 dir = target.transform.position - transform.position;
            dir.y = 0;
            // Distance is measured edge to edge. With centres 3 apart and radii of 0.5 each, dis
            // is 2, so an attack distance of 2 reaches the target.
            float dis = dir.magnitude - target.GetRoleNavRadius() - Controller.GetRoleNavRadius();
            if (dis > distance) continue;
            // A target that already overlaps (dis at most 0) is hit whatever the angle. The cone
            // test is also skipped for an angle of 0, an angle of 360 or more, or a zero forward
            // vector.
            if (dis > 0 && angle > 0 && angle < 360 && forward != Vector3.zero)
            {
                // The angle is the full cone width, so 90 allows 45 degrees on either side of
                // forward.
                if (Vector3.Angle(forward, dir) > angle * 0.5f) continue;
            }
            mAttackNum++;
            if (mDamageCallBack != null)
            {
                mDamageCallBack(target.GetId(), attackIndex);
            }
        }
    }

    bool CanBeAttack(RoleController target)
    {
        if (target == null || target == Controller) return false;
        if (!target.gameObject.activeInHierarchy) return false;
        if (target.GetState() == Command_Die) return false;
        BoxCollider box = target.GetComponent<BoxCollider>();
        if (box != null && !box.enabled) return false;
        return true;
    }

    /// <summary>
    /// 受到攻击: 按击飞数据播放受击动作, 并从攻击点被推开
    /// </summary>
    public void SetDamageAction(Vector3 attackpos, AttackFlyData data)
    {
        if (!enabled || data == null) return;
        RoleController ctr = Controller;
        if (ctr == null) return;
        // Fly mode 2 maps to the fly command, 1 to knock-back, and any other value to a plain hit.
        int cmd = Command_BeAttack;
        if (data.flymode == AttackFlyData.FlyMode_HitFly)
        {
            cmd = Command_BeAttackFly;
        }
        else if (data.flymode == FlyMode_HitBack)
        {
            cmd = Command_BeAttackBack;
        }
        ctr.SendCommand(cmd);
        //霸体状态不接受受击动作, 死亡时仍然被推开
        int state = ctr.GetState();
        // The check relies on reading the state right after SendCommand.
        if (state != cmd && state != Command_Die) return;

        Vector3 dir = transform.position - attackpos;
        dir.y = 0;
        // When the attacker is at the same ground position, there is no direction, so the role
        // neither turns nor moves.
        if (dir.sqrMagnitude < 0.0001f) return;
        dir.Normalize();
        // dir points away from the attacker, so facing -dir turns the role toward the attacker
        // while it slides back along dir.
        transform.forward = -dir;
        // A zero distance or time plays only the reaction. For example, distance 2 and time 0.3
        // move the role 2 units back over 0.3 seconds on the eased curve.
        if (data.distance > 0 && data.time > 0)
        {
            Vector3 posTarget = transform.position + dir * data.distance;
            iTween.MoveTo(gameObject, iTween.Hash("time", data.time, "position", posTarget, "easeType", ActionHelp.GetCommonTween(data.movetype)));
        }
    }

    /// <summary>
    /// 死亡动作完成
    /// </summary>
    public void SetDamageDie()
    {
        // Repeated calls during one death fire the callback only once.
        if (mDieCalled) return;
        mDieCalled = true;
        if (mDieCallBack != null)
        {
            mDieCallBack();
        }
    }

    void Update()
    {
        //复活之后可以再次死亡
        if (mDieCalled && Controller != null && Controller.GetState() != Command_Die)
        {
            mDieCalled = false;
        }
    }
}
