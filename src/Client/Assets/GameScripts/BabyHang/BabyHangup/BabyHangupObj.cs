/// <summary>
/// 玩家的一个挂机场景（存档表UserBabyHangupTable的一行）
/// </summary>
public class BabyHangupObj
{
    public int cfgid;           //场景id（babyhangup_conf）
    public int haveType;        //1已拥有 0未拥有
    public int currentType;     //0空闲 1挂机完成可领取 2挂机中
    public int babyid;          //挂机的宝宝，0为无
    public int startTime;       //开始时间（秒时间戳）
    public int endTime;         //结束时间（秒时间戳）

    /// <summary>
    /// Leaves every field at 0, which reads as not owned, idle and with no baby.
    /// </summary>
    public BabyHangupObj()
    {

    }

    /// <summary>
    /// All six parameters are ints copied in field order, so swapped arguments still compile;
    /// callers must keep this order.
    /// </summary>
    public BabyHangupObj(int _cfgid, int _haveType, int _currentType, int _babyid, int _startTime, int _endTime)
    {
        cfgid = _cfgid;
        haveType = _haveType;
        currentType = _currentType;
        babyid = _babyid;
        startTime = _startTime;
        endTime = _endTime;
    }
}
