/*
 * Holds combat stats for a battle object. Init sets attack, attF, def, maxHp and crit, and leaves
 * attackSpeed and moveSpeed at their default of 10.
 */
using UnityEngine;
public class IBaseObject
{
    public int attack;
    public float attF = 0.05f;
    public int def;
    public int maxHp;
    public int currentHp;
    public int attackSpeed = 10;
    public int moveSpeed = 10;
    public int crit;
    public IBaseObject()
    {

    }
    public virtual void Init(int _attack,float _attF, int _def, int _maxHp, int _crit)
    {
		attack = _attack;
		attF = _attF;
		def = _def;
		maxHp = _maxHp;
		crit = _crit;
    }
    public virtual void Destroy()
    {

    }
}
