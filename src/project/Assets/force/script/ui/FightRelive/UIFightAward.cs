/*
 * Builds a reward-pack purchase panel from the charge config entry whose id comes from
 * FightAwardController, fills up to six reward slots, and shows the price. The config's items
 * string is split into entries: type 1 adds to the diamond total, type 2 adds to the coin total,
 * and any other type is kept as an item entry. The Ok button pauses the game and requests payment
 * for "Win_Charge". The asynchronous Event_PayCallBack then resumes the game and, for a matching
 * product, grants the stored totals and items and closes the panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIFightAward : UIBase
{
    private GameObject mClose; // 关闭按键
    private GameObject mOk; // 购买按键
    /// <summary>
    /// Price from the charge entry, inserted into the money label's localized text.
    /// </summary>
    private float mSale;
    private UILabel mLabelMoney;
    private int mCoin; // 金币
    private int mGold; // 钻石
    /// <summary>
    /// Holds the raw strings of non-currency entries so the pay callback can parse item id and
    /// count again.
    /// </summary>
    private List<string> mItems = null;
    private List<Transform> mItemsList;

    public override void OnInit()
    {
        base.OnInit();

        InitUI();
    }

    private void InitUI()
    {
        // 关闭按键
        mClose = transform.FindChild("content/CC/btnclose").gameObject;
        mOk = transform.FindChild("content/CC/btnok").gameObject;
        mLabelMoney = transform.FindChild("content/CC/LabelMoney").GetComponent<UILabel>();

        RigEventListener();
        mItems = new List<string>();
        mItemsList = new List<Transform>();
        // Collects slots item1 to item6; slot i in mItemsList shows config entry i.
        for (int i = 1; i < 7; ++i)
        {
            Transform trans = transform.FindChild("content/CC/item" + i);
            mItemsList.Add(trans);
        }
        int id = FightAwardController.getInstance().GetId();
        ChargeData data = ConfigManager.Instance.ChargeConfigClass.GetChargeData(id);
        // Entries are "type,id,amount" separated by ';'. For example, "1,0,100;3,2005,2" puts 100
        // diamonds in slot 0 and two of item 2005 in slot 1. The id field is read only for item
        // entries.
        string[] strs = data.items.Split(';');
        for (int i = 0; i < strs.Length; ++i)
        {
            string[] str = strs[i].Split(',');
            if (int.Parse(str[0]) == 1)
            {
                mGold += int.Parse(str[2]);
                mItemsList[i].FindChild("Texture 1").GetComponent<AsynTexture>().SetData("force/icons/item/gold", Vector3.one); 
                mItemsList[i].FindChild("Label").GetComponent<UILabel>().text = str[2];
                mItemsList[i].FindChild("effect").gameObject.SetActive(true);
            }
            else if (int.Parse(str[0]) == 2)
            {
                mCoin += int.Parse(str[2]);
                mItemsList[i].FindChild("Texture 1").GetComponent<AsynTexture>().SetData("force/icons/item/coin", Vector3.one);
                mItemsList[i].FindChild("Label").GetComponent<UILabel>().text = str[2];
                mItemsList[i].FindChild("effect").gameObject.SetActive(false);
            }
            else
            {
                mItems.Add(strs[i]);
                int itemId = int.Parse(str[1]);
                ItemsData itemData = ConfigManager.Instance.ItemsConfigClass.GetItemData(itemId);
                mItemsList[i].FindChild("Texture 1").GetComponent<AsynTexture>().SetData(itemData.icon, Vector3.one);
                mItemsList[i].FindChild("Label").GetComponent<UILabel>().text = str[2];
                mItemsList[i].FindChild("effect").gameObject.SetActive(true);
            }
        }

        mSale = data.sale;
        string v = TextItemManager.getInstance().GetText("relive_charge");
        LHelp.SetWhiteBlackBtn(GameConfig.GetWhite(), mOk.transform.FindChild("close/close 1").GetComponent<UISprite>());
        // The localized text acts as a format string, and the price fills placeholder {0}.
        mLabelMoney.text = string.Format(v, mSale.ToString());
    }

    #region 事件
    private void RigEventListener()
    {
        UIEventListener.Get(mClose).onClick = OnClickClose;
        UIEventListener.Get(mOk).onClick = OnClickOk;
		// The payment result arrives later as this event, so the listener must exist before Ok is
		// pressed.
		IClientEventManager.ClientDispatcher.AddEventListener ("Event_PayCallBack", OnPayCallBack);
    }

    private void RemoveEventListener()
    {
        UIEventListener.Get(mClose).onClick = null;
        UIEventListener.Get(mOk).onClick = null;
		IClientEventManager.ClientDispatcher.RemoveEventListener ("Event_PayCallBack", OnPayCallBack);
    }

    private void OnClickClose(GameObject go)
    {
        UIManager.CloseUI("force/ui/fightherosui/fightawardui");
        CSharpRoot.Instance.SendEvent("event_003");
    }

	private void OnPayCallBack(object obj)
	{
		string param = (string)obj;
		// Undoes the pause from OnClickOk whether or not the product matches.
		IHelp.SetGamePause( false );
		// Rewards are granted only when the returned id matches "Win_Charge"; otherwise the panel
		// stays open.
		if (IAPPropID.IDContrains("Win_Charge", param) )
		{
			ServiceManager.ServiceScene.GetMainRole().AddCoin(mCoin);
			ServiceManager.ServiceScene.GetMainRole().AddGold(mGold);
			if (mItems != null)
			{
				for (int i = 0; i < mItems.Count; ++i)
				{
					string[] strs = mItems[i].Split(',');
					ServiceManager.AddItem(int.Parse(strs[1]), int.Parse(strs[2]));
				}
			}
			// The hint reports only coins and diamonds, not items.
			MsgHintController.getInstance().Hint("你已成功购买该礼包，获得金币 *" + mCoin + "，获得钻石 *" + mGold);
		    UIManager.CloseUI("force/ui/fightherosui/fightawardui");
		}
	}

    private void OnClickOk(GameObject go)
    {
		// Freezes gameplay while payment is pending; OnPayCallBack resumes it.
		IHelp.SetGamePause (true);
        DXIGame.Pay("Win_Charge");
		CSharpRoot.Instance.SendEvent("event_004");
    }
    #endregion

    public override void Destroy()
    {
        base.Destroy();
        // Unregisters the pay listener so a later payment result no longer reaches this panel.
        RemoveEventListener();

        mClose = null;
        mOk = null;
    }
}
