/*
 * Shows and sells one gem item, identified by data, as a shop entry built on the same prefab
 * layout as the equipment entry. Init caches the child widgets and hides the generic caption and
 * the hot badge. It then runs Info to fill in the name, icon, stat digits, price and quality frame
 * before attaching the click listeners. Unlike the equipment entry there is no owned-item check
 * and no disabled button, so the same gem can be bought again. A buy click either opens a
 * confirmation box whose confirm callback takes payment and grants one unit, or routes to a shop
 * or top-up screen.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class ShopGem : UIDragItem
{
	/// <summary>
	/// Item id used as the key for both the shop table and the item table, and as the id of the
	/// granted item.
	/// </summary>
	private int data;
	
	private UISprite mTopLbg;
	private UISprite mTopRbg;
	private UISprite mCenterbg;
	private UISprite mBtmLbg;
	private UISprite mBtmRbg;
	private UISprite mFightPic;
	private UISprite mFightPicAttack;
	private UISprite mFightPicBlood;
	private AsynTexture mIcon;
	private UILabel mName;
	private UISprite mSalepic;
	private UnityEngine.Transform mFights;
	/// <summary>
	/// Digit sprites stored in reverse child order: index 0 is child 4 and index 4 is child 0.
	/// </summary>
	private UISprite[] mFight;
	private UILabel mSalenum;
	private List<GameObject> mStars;
	private GameObject mShopBtn;
	private GameObject mHot;
	
	/// <summary>
	/// data is assigned before CreatDragItem so that lookups keyed on it see the right id.
	/// </summary>
	public static ShopGem CreateGemItem(int _data, DragItemData _parameter)
	{
		ShopGem tub = new ShopGem();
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
		mFightPic = ef.FindChild ("content/kuangbg/font").GetComponent<UISprite>();
		mFightPicAttack = ef.FindChild ("content/kuangbg/font1").GetComponent<UISprite>();
        mFightPicBlood = ef.FindChild ("content/kuangbg/font2").GetComponent<UISprite>();
		mIcon = ef.FindChild ("content/head/icon").GetComponent<AsynTexture>();
		mName = ef.FindChild ("content/kuangbg/name").GetComponent<UILabel>();
		mSalepic = ef.FindChild ("content/btn/bg2").GetComponent<UISprite>();
		mSalenum = ef.FindChild ("content/btn/goldnum").GetComponent<UILabel>();
		mShopBtn = ef.FindChild ("content/btn").gameObject;
		mStars = new List<GameObject>();
		mStars.Add (ef.FindChild ("content/stars/star1").gameObject);
		mStars.Add (ef.FindChild ("content/stars/star2").gameObject);
	    mStars.Add (ef.FindChild ("content/stars/star3").gameObject);
	    mStars.Add (ef.FindChild ("content/stars/star4").gameObject);
	    mStars.Add (ef.FindChild ("content/stars/star5").gameObject);
	    mStars.Add (ef.FindChild ("content/stars/star6").gameObject);
		mFight = new UISprite[5];
        mFights = ef.FindChild("content/kuangbg/fightnum");
		mFight[0] = ef.FindChild ("content/kuangbg/fightnum/4").GetComponent<UISprite>();
		mFight[1] = ef.FindChild ("content/kuangbg/fightnum/3").GetComponent<UISprite>();
		mFight[2] = ef.FindChild ("content/kuangbg/fightnum/2").GetComponent<UISprite>();
		mFight[3] = ef.FindChild ("content/kuangbg/fightnum/1").GetComponent<UISprite>();
		mFight[4] = ef.FindChild ("content/kuangbg/fightnum/0").GetComponent<UISprite>();
		mHot = ef.FindChild ("content/hot").gameObject;
		
		mFightPic.gameObject.SetActive(false);
		// The hot badge is hidden here once; Info only ever turns it on, when sd.hot is 1.
		mHot.SetActive(false);
		Info();
		RisEventListener();
	}
	
	public void Info()
	{
		ShopsData sd = ConfigManager.Instance.ShopConfigClass.getShopsData(data);
		// The explicit cast throws InvalidCastException if data names an item that is not
		// PropData.
		PropData pd = (PropData)ConfigManager.Instance.ItemsConfigClass.GetItemData(data);
        // Clears the icon before the new card art is loaded.
        mIcon.ClearData();
        mIcon.SetData(pd.cardmode, Vector3.one);

		mName.text = pd.name;
		// Subtypes 1 to 3 show the attack caption and every other subtype shows the blood caption,
		// so exactly one of the two is visible.
		if(pd.subtype == 1 || pd.subtype == 2 || pd.subtype == 3)
		{
			mFightPicBlood.gameObject.SetActive(false);
			mFightPicAttack.gameObject.SetActive(true);
		}
		else
		{
			mFightPicBlood.gameObject.SetActive(true);
			mFightPicAttack.gameObject.SetActive(false);
		}
		
		if(sd.hot==1)
		{
			mHot.SetActive(true);
		}
		// Zero coin means the price is in gold, shown with the "diamond" sprite; otherwise the
		// coin price is shown with the "gold" sprite.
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
		// The stat value comes from pd.value. The digit row moves 17 units left per digit short of
		// five, so a value of 12 moves it 51 units.
		int str = pd.value;
		int l = 5-str.ToString().Length;
		int x = l*17;
        mFights.localPosition = new Vector3(mFights.localPosition.x - x, mFights.localPosition.y, mFights.localPosition.z);
        SetFight("gj", LabelHelp.ParseNum(str));
		int quality = pd.quality;
		 mTopLbg.spriteName = LHelp.GetQualityTopSpriteName(quality);
		 mTopRbg.spriteName = LHelp.GetQualityTopSpriteName(quality);
		 mCenterbg.spriteName = LHelp.GetQualityCentreSpriteName(quality);
		 mBtmLbg.spriteName = LHelp.GetQualityBtmSpriteName(quality);
		mBtmRbg.spriteName = LHelp.GetQualityBtmSpriteName(quality);
		ShowStar(quality);
	}

    /// <summary>
    /// Uses the same digit layout as the equipment entry. Trailing zero entries of nums are hidden
    /// from index 4 down until a non-zero one is found, and each active sprite is named head plus
    /// its digit, such as "gj7". int.Parse throws on a non-numeric entry.
    /// </summary>
    public void SetFight(string head, NumHelp num)
    {
        for (int i = 4; i >= 0; i--)
        {
            if (int.Parse(num.nums[i]) == 0)
            {
                mFight[i].gameObject.SetActive(false);
            }
            else
            {
                break;
            }
        }
        for (int i = 0; i <= 4; i++)
        {
            if (mFight[i].gameObject.activeSelf)
            {
                mFight[i].spriteName = head + num.nums[i];
            }
        }
    }
	/// <summary>
	/// Activates the first starnum stars; starnum must not exceed 6, the number of entries in
	/// mStars.
	/// </summary>
	private void ShowStar(int starnum)
	{
		for(int i = 0; i < starnum; i++)
		{
			mStars[i].gameObject.SetActive(true);
		}
	}
	
	private void RisEventListener()
	{
		UIEventListener.Get(mShopBtn).onClick = ShopBtn;
		UIEventListener.Get (mIcon.gameObject).onClick = OpenInfo;
	}
	
	private void RemoveListener()
	{
		UIEventListener.Get(mShopBtn).onClick = null;
		UIEventListener.Get (mIcon.gameObject).onClick = null;
	}
	
	private void ShopBtn(GameObject go)
	{
		ShopsData sd = ConfigManager.Instance.ShopConfigClass.getShopsData(data);
		int coin = ServiceManager.ServiceScene.GetMainRole().GetCoin();
		int gold = ServiceManager.ServiceScene.GetMainRole().GetGold();
		
		// The gem is affordable only if both prices are covered. A coin shortfall is handled
		// before a gold one, and a gold shortfall opens a top-up screen chosen by charge type 1 or
		// 2; any other type opens nothing.
		if(sd.coin <= coin && sd.gold <= gold)
		{
			string str = TextItemManager.getInstance().GetText("confirmshop");
			// The confirm text is passed as is, with no price or name formatted in.
			MsgBoxController.getInstance().SetContent(str, confirm,cancel);
			MsgBoxController.getInstance().InitUI();
		}
		else if(sd.coin > coin)
		{
			string str = TextItemManager.getInstance().GetText("notenoughgold");
			MsgBoxController.getInstance().SetContent(str, coinshop, cancel);
			MsgBoxController.getInstance().InitUI();
		}
		else if(sd.gold > gold)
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
	/// Runs from the confirmation box without checking balances again. It takes both prices, grants
	/// one unit and leaves the buy button active for further purchases.
	/// </summary>
	private void confirm()
	{
		string str = TextItemManager.getInstance().GetText("Shoppingwin");
		MsgHintController.getInstance().ShopHint(str);
		ShopsData sd = ConfigManager.Instance.ShopConfigClass.getShopsData(data);
		ServiceManager.ServiceScene.GetMainRole().AddCoin(-sd.coin);
		ServiceManager.ServiceScene.GetMainRole().AddGold(-sd.gold);
		ServiceManager.AddItem(data, 1);
		CSharpRoot.Instance.BuyItem (data+"", 1, 10);
		// Only the EQUIP_QUILITY task check runs for gems.
		ServiceManager.CheckUserTask(ETaskType.EQUIP_QUILITY);
		ShopController.getInstance().PlayBuySuccessedSound();
	}
	
	/// <summary>
	/// Coin charge type 1 opens the non-diamond shop in mode 2 and type 2 the gold shop; other
	/// values open nothing.
	/// </summary>
	private void coinshop()
	{
		if(GameConfig.GetChargeCoinType()==1)
		{
			NotDiamondshopController.getInstance().SetType(2);
			NotDiamondshopController.getInstance().InitUI();
		}
		else if(GameConfig.GetChargeCoinType()==2)
		{
			GoldShopController.getInstance().InitUi();
		}
	}
	
	/// <summary>
	/// Picks the top-up screen by diamond charge type: 1 opens the non-diamond shop in mode 1 and 2
	/// the diamond shop.
	/// </summary>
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
	/// No-op cancel callback for the message boxes.
	/// </summary>
	private void cancel()
	{
	}
	/// <summary>
	/// An icon click opens the prop detail view in mode 1 for this id.
	/// </summary>
	private void OpenInfo(GameObject go)
	{
		PropDetailController.getInstance().SetType(1);
		PropDetailController.getInstance().SetData(data);
		PropDetailController.getInstance().InitUi();
	}
	
	public override void OnDestroy ()
	{
		// Cleanup runs only when isSpawn is true; the base cleanup always runs.
		if(isSpawn)
		{
			RemoveListener ();
			mIcon = null;
			mName = null ;
			mSalepic = null;
			mSalenum = null;
			mStars.Clear();
			mStars = null;
			mShopBtn = null;
		}
		base.OnDestroy ();
	}
	
	#endregion
}
