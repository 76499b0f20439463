/// <summary>
/// 品质（LHelp.GetFrameSpriteNameByQuality的参数）
/// </summary>
public enum QUALITYTYPE
{
    GREEN = 2,
    ORANGE = 5,
}
