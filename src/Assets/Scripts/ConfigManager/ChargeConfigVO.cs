/*
 * Parses charge_conf once into ChargeData keyed by its own id field, and in the same pass records,
 * in table order, the ids of rows whose type is 1. GetChargeData returns one pack or null;
 * GetSuitGiftbagId returns a fresh copy of the recorded ids.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// 充值礼包配置：每个礼包的名字、价格和内容
/// </summary>
public class ChargeConfigVO : BaseConfigVO
{
    public string XmlName = "charge_conf";


    private string mDebugPath = "force/config/charge_conf";

    public ChargeConfigVO()
    {

    }

    public string Data
    {
        set
        {
            if (IResManager.ResDebug)
            {
                TextAsset ta = Resources.Load(mDebugPath, typeof(TextAsset)) as TextAsset;
                mData = ta.text;
            }
            else
                mData = value;
        }
    }

    private string mData;
    private Dictionary<int, ChargeData> mLocalDic;
    private List<int> mSuitIdList;  //套装礼包的id，按表中顺序
    public override void Config()
    {
        if (!LocalConfiged)
        {
            mLocalDic = new Dictionary<int, ChargeData>();
            mSuitIdList = new List<int>();

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(mData);

            XmlNodeList nodeList = xmlDoc.SelectNodes("config/field");
            foreach (XmlNode node in nodeList)
            {
                ChargeData vo = new ChargeData();
                vo.id = int.Parse(node.Attributes.GetNamedItem("id").Value);
                vo.name = node.Attributes.GetNamedItem("name").Value;
                // Read with the invariant culture, so "6.5" gives 6.5 whatever the device locale.
                vo.sale = float.Parse(node.Attributes.GetNamedItem("sale").Value, System.Globalization.CultureInfo.InvariantCulture);
                vo.items = node.Attributes.GetNamedItem("items").Value;
                vo.giftpic = node.Attributes.GetNamedItem("giftpic").Value;
                //类型 0普通礼包 1套装礼包
                int type = int.Parse(node.Attributes.GetNamedItem("type").Value);
                // Any type other than 1, not only 0, counts as an ordinary pack and stays out of
                // the list.
                if (type == 1)
                {
                    mSuitIdList.Add(vo.id);
                }
                // A repeated id makes Add throw, leaving LocalConfiged false so the next call
                // reparses.
                mLocalDic.Add(vo.id, vo);
            }
            LocalConfiged = true;
        }
    }

    public ChargeData GetChargeData(int id)
    {
        if (!LocalConfiged)
        {
            Config();
        }
        // Unknown ids return null.
        if (mLocalDic.ContainsKey(id))
            return mLocalDic[id];

        return null;
    }

    /// <summary>
    /// 套装礼包的id（新列表）
    /// </summary>
    public List<int> GetSuitGiftbagId()
    {
        if (!LocalConfiged)
        {
            Config();
        }
        return new List<int>(mSuitIdList);
    }
}
