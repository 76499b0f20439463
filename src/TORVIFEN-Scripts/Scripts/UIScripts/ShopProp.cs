/*
 * Shows one prop item, identified by data, as a shop entry with a name, icon, price and quality
 * frame but no stars or stat digits. Init caches the widgets, fills them through Info and attaches
 * the click listeners. A buy click opens a quantity purchase box, and its confirm callback
 * receives the chosen count. The callback multiplies the unit price by that count and either
 * completes the purchase or points the player to a top-up screen.
 */
using UnityEngine;
using System.Xml.Serialization;

public class ShopProp : UIDragItem
{
	/// <summary>
	/// Item id used as the key for the shop table, the item table and the granted item.
	/// </summary>
	private int data;
	
	private UISprite mTopLbg;
	private UISprite mTopRbg;
	private UISprite mCenterbg;
	private UISprite mBtmLbg;
	private UISprite mBtmRbg;
	private AsynTexture mIcon;
	private UILabel mName;
	private UISprite mSalepic;
	private UILabel mSalenum;
	private GameObject mShopBtn;
	
	private bool GG;
	
	/// <summary>
	/// data is set before CreatDragItem so that every later lookup uses it.
	/// </summary>
	public static ShopProp CreatePropItem(int _data, DragItemData _parameter)
	{
		ShopProp tub = new ShopProp();
		tub.data = _data;
		tub.CreatDragItem (_parameter);
		
		return tub;
	}
	
	
	#region Unity lifecycle
	
	public override void Init ()
	{
		base.Init ();
		mTopLbg = ef.FindChild ("content/kuangbg/top/l").GetComponent<UISprite>();
		mTopRbg = ef.FindChild ("content/kuangbg/top/r").GetComponent<UISprite>();
		mCenterbg = ef.FindChild ("content/kuangbg/centre").GetComponent<UISprite>();
		mBtmLbg = ef.FindChild ("content/kuangbg/btm/l").GetComponent<UISprite>();
		mBtmRbg = ef.FindChild ("content/kuangbg/btm/r").GetComponent<UISprite>();
		mIcon = ef.FindChild ("content/head/icon").GetComponent<AsynTexture>();
		mName = ef.FindChild ("content/kuangbg/name").GetComponent<UILabel>();
		mSalepic = ef.FindChild ("content/btn/bg2").GetComponent<UISprite>();
		mSalenum = ef.FindChild ("content/btn/goldnum").GetComponent<UILabel>();
		mShopBtn = ef.FindChild ("content/btn").gameObject;
		Info();
		RisEventListener();
	}
	
	public void Info()
	{

		ShopsData sd = ConfigManager.Instance.ShopConfigClass.getShopsData(data);
		// The explicit cast throws InvalidCastException if the item entry is not PropData.
		PropData pd = (PropData)ConfigManager.Instance.ItemsConfigClass.GetItemData(data);
       

		mIcon.SetData(pd.cardmode, Vector3.one);
		mName.text = pd.name;

		// Zero coin means a gold price, shown with the "diamond" sprite; otherwise the coin price
		// is shown with the "gold" sprite.
		if(sd.coin+""=="0")
		{
			mSalepic.spriteName = "diamond";
			mSalenum.text = sd.gold+"";
		}
		else
		{
			mSalepic.spriteName = "gold";
			mSalenum.text = sd.coin+"";
		}
		int quality = pd.quality;
		 mTopLbg.spriteName = LHelp.GetQualityTopSpriteName(quality);
		 mTopRbg.spriteName = LHelp.GetQualityTopSpriteName(quality);
		 mCenterbg.spriteName = LHelp.GetQualityCentreSpriteName(quality);
		 mBtmLbg.spriteName = LHelp.GetQualityBtmSpriteName(quality);
		mBtmRbg.spriteName = LHelp.GetQualityBtmSpriteName(quality);
	}

	private void RisEventListener()
	{
		UIEventListener.Get(mShopBtn).onClick = ShopBtn;
		// An icon click opens the prop detail view in mode 1 for this id.
		UIEventListener.Get (mIcon.gameObject).onClick = OnClickIcon;
	}
	
	private void RemoveListener()
	{
		UIEventListener.Get(mShopBtn).onClick = null;
		UIEventListener.Get (mIcon.gameObject).onClick = null;
	}
	private void OnClickIcon(GameObject go)
	{
		PropDetailController.getInstance().SetType(1);
		PropDetailController.getInstance().SetData(data);
		PropDetailController.getInstance().InitUi();
	}

	/// <summary>
	/// Pre-checks only the gold price of one unit; the coin price and the chosen quantity are
	/// checked later in confirm.
	/// </summary>
	private void ShopBtn(GameObject go)
	{
		ShopsData sd = ConfigManager.Instance.ShopConfigClass.getShopsData(data);
		int gold = ServiceManager.ServiceScene.GetMainRole().GetGold();
		if(sd.gold <= gold)
		{
			// MsgBuyController receives the id and 0, with confirm as its two-argument callback
			// and cancel as the no-op.
			MsgBuyController.getInstance().SetContent(data, 0, confirm,cancel);
			MsgBuyController.getInstance().InitUI();
		}
		else
		{
			if(GameConfig.GetChargeDiamondType()==1)
			{
				NotDiamondshopController.getInstance().SetType(1);
				NotDiamondshopController.getInstance().InitUI();
			}
			else if(GameConfig.GetChargeDiamondType()==2)
			{
				DiamondShopController.getInstance().InitUi();
			}
			
		}
	}
	
	/// <summary>
	/// The id argument is overwritten with data, so only the count from the buy box matters. Totals
	/// are the unit price times num: a gold price of 20 and num 3 cost 60, which a balance of 50
	/// cannot cover, so the not-enough box opens instead.
	/// </summary>
	private void confirm(int id,int num)
	{
		id = data;
		ShopsData sd = ConfigManager.Instance.ShopConfigClass.getShopsData(data);
		int coin = ServiceManager.ServiceScene.GetMainRole().GetCoin();
		int gold = ServiceManager.ServiceScene.GetMainRole().GetGold();
		
		int coin1 = sd.coin * num;
		int gold1 = sd.gold * num;
			
		if(coin1 <= coin && gold1 <= gold)
		{
			string str = TextItemManager.getInstance().GetText("Shoppingwin");
			MsgHintController.getInstance().ShopHint(str);
			ServiceManager.ServiceScene.GetMainRole().AddCoin(-coin1);
			ServiceManager.ServiceScene.GetMainRole().AddGold(-gold1);
			// Grants num units of the item, matching the totals just deducted.
			ServiceManager.AddItem(id, num);
			CSharpRoot.Instance.BuyItem (id+"", 1, 10);
			ShopController.getInstance().PlayBuySuccessedSound();
			return;
		}
		else
		{
			string str = TextItemManager.getInstance().GetText("notenoughdiamond");
			// Accepting this box runs goldshop, which opens the top-up screen chosen by the
			// diamond charge type.
			MsgBoxController.getInstance().SetContent(str, goldshop,cancel);
			MsgBoxController.getInstance().InitUI();
			return;
		}
	}
	
	private void goldshop()
	{
		if(GameConfig.GetChargeDiamondType()==1)
		{
			NotDiamondshopController.getInstance().SetType(1);
			NotDiamondshopController.getInstance().InitUI();
		}
		else if(GameConfig.GetChargeDiamondType()==2)
		{
			DiamondShopController.getInstance().InitUi();
		}
	}
	
	/// <summary>
	/// No-op cancel callback for both boxes.
	/// </summary>
	private void cancel()
	{
	}
	
	public override void OnDestroy ()
	{
		// Listeners are detached and references dropped only when isSpawn is true; the base
		// cleanup always runs.
		if(isSpawn)
		{
			RemoveListener ();
			mIcon = null;
			mName = null ;
			mSalepic = null;
			mSalenum = null;
			mShopBtn = null;
		}
		base.OnDestroy ();
	}
	
	#endregion
}
