/*
 * Integer codes for label display types; NumLabel uses them to pick sprite prefixes and
 * animations.
 */
using UnityEngine;

public class LabelType
{
    public const int RoleDamge = 1;
    public const int Heal = 2;
    public const int Crit = 3;
    public const int Sp = 4;
    public const int Miss = 5;
    public const int EnemyDamge = 6;
    public const int Other = 1000;
}
