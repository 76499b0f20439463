/// <summary>
/// 配置表的基类：子类在Config()里把XML解析到本地字典，解析完成后LocalConfiged为true
/// </summary>
public class BaseConfigVO
{
    /// <summary>
    /// 是否已解析（Loading界面读它判断配置是否就绪）
    /// </summary>
    public bool LocalConfiged = false;

    /// <summary>
    /// 解析配置，子类重写
    /// </summary>
    public virtual void Config()
    {
    }
}
