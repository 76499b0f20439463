/// <summary>
/// 宝宝挂机场景配置（babyhangup_conf）
/// </summary>
public class BabyHangupData
{
    public string name;             //场景名
    public string picpath;          //场景图
    public int cd;                  //挂机时长（秒）

    public int pricetype;           //开启场景的花费 1钻石 2金币 3人民币
    public int pricenum;            //钻石或金币数量
    public string pricepay;         //人民币开启的计费点

    public int cleantype;           //立即完成的花费 1钻石 2金币 3不可立即完成
    public float cleannum;          //立即完成每分钟的花费

    public string reward;           //随机奖励，|分组，;分隔，每项 类型,id,数量,权重
    public string fixreward;        //固定奖励 类型,id,数量
    public string currencyreward;   //货币奖励 类型,id,最少-最多
}
