/// <summary>
/// 关卡章节类型（与FightManager.mGetChapterType()一致）：0普通副本，1精英副本
/// </summary>
public enum ChapterType
{
	NORMAL = 0,
	SPECIAL = 1,
}
