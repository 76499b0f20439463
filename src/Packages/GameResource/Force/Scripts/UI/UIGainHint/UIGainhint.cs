/*
 * Reward popup. Init reads GainHintController.Type to choose the source of its rewards: a text
 * string for 1, a ready list for 2, or chapter rewards for 3. It turns these into OneRewardData
 * and plays a sound if sound is on. Then it clones a hidden template once per reward and places
 * the clones in a grid centred on the origin, four columns wide, with cells 140 units apart.
 * Clicking the background closes the popup. Destroy destroys the clones and clears the
 * controller's two reward lists.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// UI获得物品提示界面
/// </summary>
public class UIGainhint : UIBase {
    private GameObject mCloseBtn;           //关闭
    private UIPanel mItemList;              //物品列表
    private Transform mUigrid;              //uigrid
    private GameObject mItem;               //获得物品

    private List<OneRewardData> RewardDataList;
    private List<GainhintItem> GainhintList;
    private AudioSource mBuysuccessAudio;

    public override void OnInit()
    {
        base.OnInit();
        Init();
    }

    /// <summary>
    /// 初始化界面
    /// </summary>
    public void Init()
    {
        mCloseBtn = transform.FindChild("bg").gameObject;
        mItemList = transform.FindChild("content/CC/content/ItemList").GetComponent<UIPanel>();
        SetSortOrder(mItemList);
        mUigrid = mItemList.transform.FindChild("uigrid");
        mItem = mUigrid.FindChild("item").gameObject;
        mBuysuccessAudio = transform.FindChild("content/CC").GetComponent<AudioSource>();

        GainhintList = new List<GainhintItem>();
        // Any other Type value leaves RewardDataList null, and InitList then creates no items.
        if (GainHintController.getInstance().Type == 1)
        {
            ConvertRewardData(GainHintController.getInstance().RewardStr);
        }
        else if (GainHintController.getInstance().Type == 2)
        {
            // This is the controller's own list, not a copy, so the OneRewardList.Clear in Destroy
            // empties this same list.
            RewardDataList = GainHintController.getInstance().OneRewardList;
        }
        else if (GainHintController.getInstance().Type == 3)
        {
            ConvertRewardData(GainHintController.getInstance().CarbonRewardList);
        }

        if (IHelp.GetSound() == 1)
            mBuysuccessAudio.Play();
        InitList();
        RisEventListener();
    }
    /// <summary>
    /// RewardStr转化成RewardDataList
    /// </summary>
    /// <param name="_str"></param>
    public void ConvertRewardData(string _str)
    {
        RewardDataList = new List<OneRewardData>();
        // Expects groups of "type,id,num" joined by ';'. A group that is not three whole numbers
        // makes the parse throw. That includes an empty input and an empty group left by a
        // trailing ';'.
        string[] mDataList1 = _str.Split(';');
        foreach (string str in mDataList1)
        {
            string[] mDataList2 = str.Split(',');
            OneRewardData oneReward = new OneRewardData(int.Parse(mDataList2[0]), int.Parse(mDataList2[1]), int.Parse(mDataList2[2]));
            RewardDataList.Add(oneReward);
        }
    }
    /// <summary>
    /// 将章节通关获得物品转化成OneRewardData保存
    /// </summary>
    /// <param name="mList"></param>
    public void ConvertRewardData(List<CarbonReward> mList)
    {
        RewardDataList = new List<OneRewardData>();
        foreach (CarbonReward _reward in mList)
        {
            OneRewardData oneReward = new OneRewardData(_reward.type, _reward.id, _reward.num);
            RewardDataList.Add(oneReward);
        }
    }

    /// <summary>
    /// 初始化物品列表
    /// </summary>
    public void InitList()
    {
        if (RewardDataList == null || RewardDataList.Count == 0) return;
        int _frams = RewardDataList.Count;//物品总数
        Vector3 pos = new Vector3();

        int w = 140;    //  每个item的宽度
        int h = 140;    //  每个item的高度
        int row = 4;    //  每行允许的最大数量
        //  计算行数
        double der = (double)_frams / (double)row;
        // Rows are rounded up. For example, 6 items gives ceil(1.5) = 2 rows.
        int allrow = (int)System.Math.Ceiling(der);  // 总行
        // 计算x
        int x = 0;      // 每一个的横坐标
        // 计算y
        int y = 0;      // 每一个的纵坐标

        for (int i = 0; i < RewardDataList.Count; i++)
        {
            // With several rows, the block is centred vertically. With 3 rows, row 0 sits at y
            // 140, row 1 at 0 and row 2 at -140. With 2 rows, row 0 sits at 70 and row 1 at -70.
            if (_frams > row)   // 多于一排摆放
            {
                if (allrow % 2 == 1)  // 奇数行
                {
                    if (i / row < allrow / 2)
                    {
                        y = (allrow / 2 - i / row) * h;
                    }
                    else if (i == allrow / 2)
                    {
                        y = 0;
                    }
                    else
                    {
                        y = (i / row - allrow / 2) * -h;
                    }
                }
                else     // 偶数行
                {
                    if (i / row < allrow / 2)
                    {
                        y = h / 2 + (allrow / 2 - i / row - 1) * h;
                    }
                    else
                    {
                        y = -h / 2 + (i / row - allrow / 2) * -h;

                    }
                }
                // i - i / row * row is the column index, i mod 4. With four columns the even
                // branch applies: columns 0 to 3 get x -210, -70, 70 and 210. A short last row
                // uses the same column spots, so 5 items put the fifth at x -210.
                if (row % 2 == 1)  // 列数为奇数
                {
                    if (i - i / row * row < row / 2)
                    {
                        x = -w * (row / 2 - (i - i / row * row));
                    }
                    else if (i - i / row * row == row / 2)
                    {
                        x = 0;
                    }
                    else
                    {
                        x = w * (i - i / row * row - row / 2);
                    }
                }
                else
                {
                    if (i - i / row * row < row / 2)
                    {
                        x = -w / 2 + (row / 2 - (i - i / row * row + 1)) * -w;
                    }
                    else
                    {
                        x = w / 2 + (i - i / row * row - row / 2) * w;

                    }
                }

            }
            else            // 只有一排
            {
                // A single row is centred on its own item count. Three items sit at -140, 0 and
                // 140; two items at -70 and 70.
                y = 0;
                if (_frams % 2 == 1)        // 1.数量当前是奇数
                {
                    if (_frams == 1)
                    {
                        x = 0;
                    }
                    else if (i < _frams / 2)
                    {
                        x = -w * (_frams / 2 - i);
                    }
                    else if (i == _frams / 2)
                    {
                        x = 0;
                    }
                    else
                    {
                        x = w * (i - _frams / 2);
                    }
                }
                else                        // 2.数量当前是偶数
                {
                    if (i <= _frams / 2 - 1)
                    {
                        x = -w / 2 + (_frams / 2 - (i + 1)) * -w;
                    }
                    else
                    {
                        x = w / 2 + (i - _frams / 2) * w;
                    }

                }
            }
            pos = new Vector3(x, y, 0);
            GameObject clone = GameObjectTool.Instantiate(mItem) as GameObject;
            clone.SetActive(true);
            // Clones are named by their index in the reward list.
            clone.name = i.ToString();
            clone.transform.parent = mUigrid;
            clone.transform.localPosition = pos;
            clone.transform.localRotation = Quaternion.identity;
            // Each clone starts at zero scale, and the scale tween started in GainhintItem grows
            // it in.
            clone.transform.localScale = Vector3.zero;
            GainhintItem os = GainhintItem.CreateItem(clone, RewardDataList[i], i);
            GainhintList.Add(os);
        }
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    /// <param name="go"></param>
    private void ClickClose(GameObject go)
    {
        UIManager.CloseUI("force/ui/gainhint/gainhintui");
    }

    private void RisEventListener()
    {
        UIEventListener.Get(mCloseBtn).onClick = ClickClose;
    }

    private void RemoveListener()
    {
        UIEventListener.Get(mCloseBtn).onClick = null;
    }
    public override void Destroy()
    {
        RemoveListener();
        // Each item's OnDestroy also destroys its clone.
        for (int i = 0; i < GainhintList.Count; i++)
        {
            GainhintList[i].OnDestroy();
        }
        // After this popup closes, the controller's lists hold none of its rewards.
        GainHintController.getInstance().OneRewardList.Clear();
        GainHintController.getInstance().CarbonRewardList.Clear();
        base.Destroy();
    }
}
