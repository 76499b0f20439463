/// <summary>
/// 副本地图类型
/// </summary>
public enum EGameLevelMapType
{
    NORMAL = 0,//普通副本 mission_conf
    SPECIAL = 1,//精英副本 smission_conf
}
