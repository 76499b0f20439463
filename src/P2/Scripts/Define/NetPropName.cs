/// <summary>
/// Groups string constants whose values exactly equal their own identifiers. Callers can then name
/// a property key through a compile-time constant instead of a typed literal, so a misspelled
/// constant name fails to build. The sections follow the file's headings, from general and stamina
/// values through currency, combat stats and team slots to item fields. Nothing here holds state or
/// runs code.
/// </summary>
public static class NetPropName
{
    // 通用属性
    public const string OccId = "OccId";
    public const string ModelId = "ModelId";
    public const string NickName = "NickName";
    public const string Level = "Level";
    public const string EvolveLevel = "EvolveLevel";
    public const string Exp = "Exp";
    /// <summary>
    /// Each max key is a separate entry beside its current-value key (Exp and ExpMax, Manual and
    /// ManualMax, Energy and EnergyMax), not a single combined value.
    /// </summary>
    public const string ExpMax = "ExpMax";
    public const string SkillInfo = "SkillInfo";
    public const string MissionProgress = "MissionProgress";

    // 体力
    public const string Manual = "Manual";
    public const string ManualMax = "ManualMax";
    public const string Energy = "Energy";
    public const string EnergyMax = "EnergyMax";

    // 游戏币
    public const string Gold = "Gold";
    public const string Diamond = "Diamond";
    public const string VipLevel = "VipLevel";

    // 战斗力
    public const string FightPower = "FightPower";

    // 恒星信息
    public const string StarId = "StarId";
    public const string AvailableStars = "AvailableStars";
    public const string NextManualMaxTime = "NextManualMaxTime";
    public const string NextEnergyMaxTime = "NextEnergyMaxTime";

    // 英雄和水晶属性
    public const string HeroId = "HeroId";

    // 水晶属性
    public const string TotalExp = "TotalExp";
    public const string LightShade = "LightShade";
    public const string Attribute = "Attribute";
    public const string QuityLevel = "QuityLevel";

    // 战斗属性
    public const string MaxHp = "MaxHp";
    /// <summary>
    /// MaxHp, Attack and Def each have both a Per and a PerLock companion key. Hit, Miss, Crit and
    /// Upri have only a Lock companion, and CurrentHp and Quick have none.
    /// </summary>
    public const string MaxHpPer = "MaxHpPer";
    public const string MaxHpPerLock = "MaxHpPerLock";
    public const string CurrentHp = "CurrentHp";
    public const string Attack = "Attack";
    public const string AttackPer = "AttackPer";
    public const string AttackPerLock = "AttackPerLock";
    public const string Def = "Def";
    public const string DefPer = "DefPer";
    public const string DefPerLock = "DefPerLock";
    public const string Quick = "Quick";
    public const string Hit = "Hit";
    public const string HitLock = "HitLock";

    public const string Miss = "Miss";
    public const string MissLock = "MissLock";

    public const string Crit = "Crit";
    public const string CritLock = "CritLock";

    public const string Upri = "Upri";
    public const string UpriLock = "UpriLock";

    // 队伍的英雄序列
    public const string HeroSlotIndex = "HeroSlotIndex";
    public const string HelpSlotIndex = "HelpSlotIndex";

    // 英雄的属性
    public const string Pos = "Pos";

    // 物品的属性
    public const string ItemId = "ItemId";
    public const string ItemNum = "ItemNum";
    public const string ItemStrengthLevel = "ItemStrengthLevel";
    public const string ItemRefineLevel = "ItemRefineLevel";
}
