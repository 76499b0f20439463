using UnityEngine;


public class LTool
{
    /// <summary>
    /// 通过等级和属性增益系数获取英雄的hp的公式
    /// 公式：基础属性*level
    /// </summary>
    /// <returns>英雄的生命值</returns>
    /// <param name="_hp">基础生命</param>
    /// <param name="_level">英雄的等级</param>
    public static int GetHpByLevel(int _hp, int _level)
    {
        int hp = _hp * _level;
        return hp;
    }

    /// <summary>
    /// 通过等级和属性增益系数获取英雄的攻击力的公式
    /// 公式：基础属性*level
    /// </summary>
    /// <returns>英雄的攻击力</returns>
    /// <param name="_attack">基础攻击力</param>
    /// <param name="_level">英雄的等级</param>
    public static int GetAttackByLevel(int _attack, int _level)
    {
        int attack = _attack * _level;
        return attack;
    }
    /// <summary>
    /// 通过等级和属性增益系数获取英雄的防御的公式
    /// 公式：基础属性*level
    /// </summary>
    /// <returns>英雄的防御力</returns>
    /// <param name="_def">基础防御力</param>
    /// <param name="_level">英雄的等级</param>
    public static int GetDefByLevel(int _def, int _level)
    {
        int def = _def * _level;
        return def;
    }
    /// <summary>
    /// 通过等级和属性增益系数获取英雄的暴击值的公式
    /// 公式：基础暴击值+3*level
    /// </summary>
    /// <returns>英雄的暴击值</returns>
    /// <param name="_crit">基础暴击值</param>
    /// <param name="_level">英雄的等级</param>
    public static int GetCritByLevel(int _crit, int _level)
    {
        int crit = _crit + 3 * _level;
        return crit;
    }
    public static int GetHurt(int attack, int def,int hurtmiss)
    {
        // Returns 0 whenever defence exceeds attack.
        if (def > attack)
        {
            return 0;
        }
        //计算物理属性伤害值
        int hurt = (Mathf.FloorToInt((def - attack) * (100 - hurtmiss) / 100));
        return hurt;
    }
    //技能伤害=基础攻击伤害*技能基础伤害（改为没有暴击伤害）
    public static int GetSkillHurt(int attack, float per)
    {
        // Floors the result, so 105 * 1.5 gives 157.
        int hurt = Mathf.FloorToInt((attack) * per);
        return hurt;
    }
    /// <summary>
    ///  这里使from趋于to
    /// </summary>
    /// <param name="from"></param>
    /// <param name="to"></param>
    /// <param name="t">即每次减少的值</param>
    /// <returns></returns>
    public static float Lerp(float from, float to, float t)
    {
        if (from > to)
        {
            from -= t;
        }
        else if (from < to)
        {
            from += t;
        }
        return from;
    }

}
