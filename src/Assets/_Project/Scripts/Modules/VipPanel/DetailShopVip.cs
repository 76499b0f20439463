/*
 * Builds and drives the detail panel for one VIP tier. The factory stores the tier number and the
 * panel root. Init finds the child widgets by path, Reuse fills them from VIP, hero, item and occ
 * config, and RiseventListener hooks the buy button, the seven reward icons and the pay event.
 * Every config lookup uses a "tier-slot" key, where slots 1 to 7 are the listed rewards and slot 8
 * is the hero shown on top. A pay event whose id matches the tier's payid runs Confirm, which
 * raises the main role's VIP level, adds heroes and dispatches refresh events, and Destory unhooks
 * the listeners.
 */
using System;
using UnityEngine;
public class DetailShopVip
{
	private GameObject root ;
	/// <summary>
	/// The VIP tier this panel shows; with 3 it builds keys "3-1" to "3-8", and Confirm sets the
	/// main role's VIP level to it.
	/// </summary>
	private int data;

	/// <summary>
	/// The main role's VIP level read at the start of Confirm; it is the lower bound of the
	/// hero-granting loop.
	/// </summary>
	private int mcurrentlv;
	private int mnextlv;

	private AsynTexture mIconmodel;
	private UISprite mBtnFont1;
	private UISprite mBtnFont2;

	private Transform mBtnRmbPic;
	private GameObject mBtnIsBuy;

	private UISprite mBtnRmb1;
	private UISprite mBtnRmb2;
	private UISprite mBtnRmb3;
	private UILabel mInfo;


	private Transform mStar6;
	private Transform mStar5;
	private Transform mStar4;
	private Transform mStar3;

	/// <summary>
	/// These four slot widgets are reassigned on each pass of Reuse's reward loop, so afterwards
	/// they hold slot 7's components.
	/// </summary>
	private AsynTexture mRewardicon;
	private UILabel mRewardName;
	private UISprite mFrame;
	private UISprite mFramebg;
	private UILabel mRewardnum;
	/// <summary>
	/// The price from GetVipUpCostMonwy, which ChangeBtnFontPos draws digit by digit on the buy
	/// button.
	/// </summary>
	private int mrmb;
	private string reward;
	private VipData vipdata;
	private RewardInfoData rewardinfodata;
	private ItemsData itemdata;
	private GameObject mShopBtn;

	/// <summary>
	/// The five digit sprites of the hero power number; index 0 is child "num/4" and index 4 is
	/// child "num/0", so array order runs opposite to the child names.
	/// </summary>
	private UISprite[] mNum;
	private AsynTexture t;

	public static DetailShopVip CreateDetailShopVip(int _data, GameObject _root)
	{
		// root and data are set before Init because Init needs both to find widgets and read
		// config.
		DetailShopVip panel = new DetailShopVip()
		{
			root = _root,
			data = _data,
		};
		
		panel.Init();
		return panel;
	}
	public void Init()
	{
		// Paths are relative to root; FindChild gives null for a missing path, so the following
		// GetComponent or .gameObject call throws.
		mBtnIsBuy = root.transform.FindChild("tcom/btn/btn1").gameObject;
		mBtnRmbPic = root.transform.FindChild("tcom/btn/btn/tu");
		mBtnRmb1 = root.transform.FindChild("tcom/btn/btn/num1").GetComponent<UISprite>();
		mBtnRmb2 = root.transform.FindChild("tcom/btn/btn/num2").GetComponent<UISprite>();
		mBtnRmb3 = root.transform.FindChild("tcom/btn/btn/num3").GetComponent<UISprite>();
		mInfo = root.transform.FindChild("info/t/info").GetComponent<UILabel>();
		mIconmodel = root.transform.FindChild("reward/icon/icon").GetComponent<AsynTexture>();
		mRewardName = root.transform.FindChild("reward/panel/name").GetComponent<UILabel>();
		mShopBtn = root.transform.FindChild("tcom/btn/btn").gameObject;

		mStar6 = root.transform.FindChild("reward/panel/stars6");
		mStar5 = root.transform.FindChild("reward/panel/stars5");
		mStar4 = root.transform.FindChild("reward/panel/stars4");
		mStar3 = root.transform.FindChild("reward/panel/stars3");

		mNum = new UISprite[5];

		mNum[0]= root.transform.FindChild("reward/panel/num/4").GetComponent<UISprite>();
		mNum[1]= root.transform.FindChild("reward/panel/num/3").GetComponent<UISprite>();
		mNum[2]= root.transform.FindChild("reward/panel/num/2").GetComponent<UISprite>();
		mNum[3]= root.transform.FindChild("reward/panel/num/1").GetComponent<UISprite>();
		mNum[4]= root.transform.FindChild("reward/panel/num/0").GetComponent<UISprite>();

		LHelp.SetWhiteBlackBtn(GameConfig.GetWhite(),mShopBtn.transform.FindChild("label").GetComponent<UISprite>());
		// Reuse reads every widget found above, so it must come after them, and click handlers are
		// attached only once the panel is filled.
		Reuse();
		RiseventListener();
	}
	
	public void Reuse()
	{
		int vip = ServiceManager.ServiceScene.GetMainRole().GetVip();
		int cost = ConfigManager.Instance.VipConfigClass.GetVipUpCostMonwy(data);
		
		// At or above this tier, the parent of mBtnRmbPic (the same "tcom/btn/btn" object as
		// mShopBtn) is hidden and the "btn1" object shown in its place.
		if (vip>=data) {
			mBtnRmbPic.parent.gameObject.SetActive(false);
			mBtnIsBuy.SetActive(true);
		}
		
		mrmb = cost ;
		ChangeBtnFontPos(null);
		
		rewardinfodata = ConfigManager.Instance.VipConfigClass.GetRewardInfoData(data);
		// The config text stores line breaks as the two characters backslash and n; they are
		// turned into real newlines here.
		mInfo.text = rewardinfodata.desc.Replace("\\n","\n");
		
		string temp = data+"-" + 8 ;
		// Slot 8 of the tier is the hero reward, and its item1 is used as a hero id.
		vipdata = ConfigManager.Instance.VipConfigClass.GetVipData(temp);
		HeroData heroData = ConfigManager.Instance.HeroConfigClass.GetHeroData(vipdata.item1);
		mIconmodel.SetData(heroData.modelicon,Vector3.one);
		mRewardName.text = heroData.name;
		
		int star = heroData.quality;
		ShowStar(star);
		
		// The power value is split by LabelHelp.ParseNum into the digit strings that SetText draws
		// with the "gj" sprite prefix.
		int num = LHelp.GetHeroPower(heroData.attack,heroData.hp);
		SetText("gj",LabelHelp.ParseNum(num));

		
		// Slots 1 to 7 each have an "info/d/i" child with icon, kuang, kuangbg and num widgets.
		for (int i = 1; i <8; i++) {
			reward = data+"-"+i ;
			vipdata = ConfigManager.Instance.VipConfigClass.GetVipData(reward);
			
			mRewardicon = root.transform.FindChild("info/d/"+i+"/icon").GetComponent<AsynTexture>();
			mFrame = root.transform.FindChild("info/d/"+i+"/kuang").GetComponent<UISprite>();
			mFramebg = root.transform.FindChild("info/d/"+i+"/kuangbg").GetComponent<UISprite>();

			// An item1 of 1 or 2 uses a fixed icon path and the quality-3 frame, 4000007 is looked
			// up in OccConfigClass, and any other id is looked up as an item and framed by its own
			// quality.
			if (vipdata.item1 == 1) {
				string gold ="force/icons/item/gold";
				mRewardicon.SetData(gold,Vector3.one);
				
				mFrame.spriteName = LHelp.GetFrameSpriteNameByQuality(3);
				mFramebg.spriteName = LHelp.GetFrameBackSpriteNameByQuality(3);
			}else if(vipdata.item1 == 2)
			{
				string gold ="force/icons/item/coin";
				mRewardicon.SetData(gold,Vector3.one);
				
				mFrame.spriteName = LHelp.GetFrameSpriteNameByQuality(3);
				mFramebg.spriteName = LHelp.GetFrameBackSpriteNameByQuality(3);
			}else if (vipdata.item1 == 4000007)
			{
				OccData occData = ConfigManager.Instance.OccConfigClass.GetOccData(vipdata.item1);
				mRewardicon.SetData(occData.icon,Vector3.one);
				
				int quality = occData.quality;
				mFrame.spriteName = LHelp.GetFrameSpriteNameByQuality(quality);
				mFramebg.spriteName = LHelp.GetFrameBackSpriteNameByQuality(quality);
				
			}
			else {
				
				itemdata = ConfigManager.Instance.ItemsConfigClass.GetItemData(vipdata.item1);
				mRewardicon.SetData(itemdata.icon,Vector3.one);
				
				int quality = itemdata.quality;
				mFrame.spriteName = LHelp.GetFrameSpriteNameByQuality(quality);
				mFramebg.spriteName = LHelp.GetFrameBackSpriteNameByQuality(quality);
			}
			
			mRewardnum = root.transform.FindChild("info/d/"+i+"/num").GetComponent<UILabel>();
			mRewardnum.text = vipdata.num+"";
		}
	}

	private void ChangeBtnFontPos(System.Object go)
	{
		// The digit count picks the layout; 58 gives two digits, iN1 = 5 and iN2 = 8, so the
		// sprites become "v05" and "v08".
		if (mrmb.ToString().Length == 1) {
			
			mBtnRmbPic.localPosition = new Vector3(-35,0,0);
			mBtnRmb1.transform.localPosition = new Vector3(-10,0,0);
			
			mBtnRmb1.gameObject.SetActive(true);
			mBtnRmb2.gameObject.SetActive(false);
			mBtnRmb3.gameObject.SetActive(false);
			
			mBtnRmb1.spriteName = "v0"+mrmb;
			
		}else if (mrmb.ToString().Length == 2) {

			mBtnRmbPic.localPosition = new Vector3(-45,0,0);
			mBtnRmb1.transform.localPosition = new Vector3(-25,0,0);
			mBtnRmb2.transform.localPosition = new Vector3(-5,0,0);
				
			mBtnRmb1.gameObject.SetActive(true);
			mBtnRmb2.gameObject.SetActive(true);
			mBtnRmb3.gameObject.SetActive(false);
			
			int iN1 = mrmb / 10;
			int iN2 = mrmb % 10;
			
			mBtnRmb1.spriteName = "v0"+iN1;
			mBtnRmb2.spriteName = "v0"+iN2;
			
		}else if (mrmb.ToString().Length == 3){
			
			mBtnRmb1.gameObject.SetActive(true);
			mBtnRmb2.gameObject.SetActive(true);
			mBtnRmb3.gameObject.SetActive(true);
			
			// For 128: iN1 = 1, iN2 = (128 - 100) / 10 = 2, iN3 = 8, giving "v01", "v02" and
			// "v08".
			int iN1 = (int)(mrmb/100);
			int iN2 = (int)((mrmb-iN1*100)/10);
			int iN3 = (int)(mrmb%10);
			
			mBtnRmb1.spriteName = "v0"+iN1;
			mBtnRmb2.spriteName = "v0"+iN2;
			mBtnRmb3.spriteName = "v0"+iN3;
		}
	}
	
	public void SetText(string head,NumHelp num)
	{
		// Hides digits from index 4 downward while they parse as 0 and stops at the first nonzero
		// one; with nums[4] and nums[3] "0" and nums[2] "7", mNum[4] and mNum[3] are hidden.
		// int.Parse throws on a non-numeric entry.
		for (int i = 4; i >=0 ; i--) {
			
			if (int.Parse(num.nums[i])==0) {
				mNum[i].gameObject.SetActive(false);
			}else {
				break;
			}
		}
		
		// Only the digits still active get a sprite, such as "gj7" for head "gj" and digit "7".
		for (int i = 0; i <=4; i++) {
			if(mNum[i].gameObject.activeSelf)
			{
				mNum[i].spriteName = head+num.nums[i];
				
			}
		}
	}

	private void ShowStar(int starnum)
	{
		// Quality 3 to 6 shows exactly one star row; any other value leaves all four rows as they
		// were.
		switch (starnum) {
		case 3:
			mStar3.gameObject.SetActive(true);
			mStar4.gameObject.SetActive(false);
			mStar5.gameObject.SetActive(false);
			mStar6.gameObject.SetActive(false);
			break;
		case 4:
			mStar3.gameObject.SetActive(false);
			mStar4.gameObject.SetActive(true);
			mStar5.gameObject.SetActive(false);
			mStar6.gameObject.SetActive(false);
			break;
		case 5:
			mStar3.gameObject.SetActive(false);
			mStar4.gameObject.SetActive(false);
			mStar5.gameObject.SetActive(true);
			mStar6.gameObject.SetActive(false);
			break;
		case 6:
			mStar3.gameObject.SetActive(false);
			mStar4.gameObject.SetActive(false);
			mStar5.gameObject.SetActive(false);
			mStar6.gameObject.SetActive(true);
			break;
		}
	}


	private string mTemp;
	private void RiseventListener()
	{
		UIEventListener.Get(mShopBtn).onClick = ShopVipBtn;

		UIEventListener.Get(root.transform.FindChild("info/d/"+1+"/icon").gameObject).onClick = OpenTitle1;
		UIEventListener.Get(root.transform.FindChild("info/d/"+2+"/icon").gameObject).onClick = OpenTitle2;
		UIEventListener.Get(root.transform.FindChild("info/d/"+3+"/icon").gameObject).onClick = OpenTitle3;
		UIEventListener.Get(root.transform.FindChild("info/d/"+4+"/icon").gameObject).onClick = OpenTitle4;
		UIEventListener.Get(root.transform.FindChild("info/d/"+5+"/icon").gameObject).onClick = OpenTitle5;
		UIEventListener.Get(root.transform.FindChild("info/d/"+6+"/icon").gameObject).onClick = OpenTitle6;
		UIEventListener.Get(root.transform.FindChild("info/d/"+7+"/icon").gameObject).onClick = OpenTitle7;

		// Pairs with the RemoveEventListener call in RemoveListener, which Destory runs.
		IClientEventManager.ClientDispatcher.AddEventListener(IClientEventID.Event_PayCallBack, OnPayCallBack);

	}
	
	private void RemoveListener()
	{
		UIEventListener.Get(mShopBtn).onClick = null;
		UIEventListener.Get(mRewardicon.gameObject).onClick = null;

		IClientEventManager.ClientDispatcher.RemoveEventListener(IClientEventID.Event_PayCallBack, OnPayCallBack);
	}

	private void OpenTitle1(GameObject go)
	{
		// Each OpenTitleN stores its slot's key in mTemp, and Title then reads it, so the key must
		// be set before the call.
		mTemp = data+"-" + 1;
		Title();
	}

	private void OpenTitle2(GameObject go)
	{
		mTemp = data+"-" + 2;
		Title();
	}

	private void OpenTitle3(GameObject go)
	{
		mTemp = data+"-" + 3;
		Title();
	}

	private void OpenTitle4(GameObject go)
	{
		mTemp = data+"-" + 4;
		Title();
	}

	private void OpenTitle5(GameObject go)
	{
		mTemp = data+"-" + 5;
		Title();
	}

	private void OpenTitle6(GameObject go)
	{
		mTemp = data+"-" + 6;
		Title();
	}

	private void OpenTitle7(GameObject go)
	{
		mTemp = data+"-" + 7;
		Title();
	}

	private void Title()
	{
		VipData vipdata = ConfigManager.Instance.VipConfigClass.GetVipData(mTemp);
		
		// Chooses the popup by the same item1 cases as Reuse. For 1 and 2 it passes the reward
		// count rather than an id. For other ids, item type 2 opens EquitmentDetailController and
		// the rest open PropDetailController with type 1.
		if (vipdata.item1 ==1) {
			PropDetailController.getInstance().SetType(3);
			PropDetailController.getInstance().SetData(vipdata.num);
			PropDetailController.getInstance().InitUi();
		}else if(vipdata.item1 == 2)
		{
			PropDetailController.getInstance().SetType(2);
			PropDetailController.getInstance().SetData(vipdata.num);
			PropDetailController.getInstance().InitUi();
		}else if (vipdata.item1 == 4000007)
		{
			PropDetailController.getInstance().SetType(4);
			PropDetailController.getInstance().SetData(vipdata.item1);
			PropDetailController.getInstance().InitUi();
		}
		else {
			ItemsData itemdata = ConfigManager.Instance.ItemsConfigClass.GetItemData(vipdata.item1);

			if (itemdata.type==2) {
				EquitmentDetailController.getInstance().SetType(4);
				EquitmentDetailController.getInstance().SetData(itemdata.id);
				EquitmentDetailController.getInstance().InitUi();
			}else {

				PropDetailController.getInstance().SetType(1);
				PropDetailController.getInstance().SetData(itemdata.id);
				PropDetailController.getInstance().InitUi();
			}
		}
	}

	private void OnPayCallBack(object obj)
	{
		// The cast throws if the event payload is not a string.
		string payId = (string)obj;
		Debug.Log(payId);
		if(IAPPropID.IDContrains(rewardinfodata.payid,payId))
		{
			Debug.Log(payId);
			
			// Confirm runs first, so the role's VIP level is already raised when Event_BecomeVIP
			// is dispatched.
			Confirm();
			IClientEventManager.ClientDispatcher.DispatchEvent(IClientEventID.Event_BecomeVIP, null);
		}
	}

	private void ShopVipBtn(GameObject go)
	{
		// Starts payment for this tier's payid; the result comes back through OnPayCallBack, not
		// here.
		DXIGame.Pay(rewardinfodata.payid);
		CSharpRoot.Instance.SendEvent("event_008");
	}
	
	private void Confirm()
	{
		// With a current level of 1 and data 3, a is 3 and the loop adds the slot-8 heroes of
		// "2-8" and "3-8"; the starting level itself is skipped. If a is not above mcurrentlv, no
		// hero is added.
		mcurrentlv = ServiceManager.ServiceScene.GetMainRole().GetVip();
		ServiceManager.ServiceScene.GetMainRole().SetVip(data);
		int a =  ServiceManager.ServiceScene.GetMainRole().GetVip();
		
		//客户端模拟已成功购买VIP奖励，真实情况由服务器发送“buyVIP”，客户端完成该处理
		
		for (int i = mcurrentlv;i <= a; i++) {
			
			if (mcurrentlv != i)
			{
				string temp = i+"-" + 8 ;
				vipdata = ConfigManager.Instance.VipConfigClass.GetVipData(temp);
				Debug.Log(vipdata.item1);
				ServiceManager.AddBaby(vipdata.item1);
				VipController.getInstance().Setliatid(vipdata.item1);
			}
		}
		// These events follow the role changes so that listeners read the new VIP level and
		// heroes.
		IClientEventManager.ClientDispatcher.DispatchEvent(IClientEventID.Event_ShowGetHeroPanel, data);
		
		IClientEventManager.ClientDispatcher.DispatchEvent(IClientEventID.Event_UIReFresh, 12);
		
		IClientEventManager.ClientDispatcher.DispatchEvent(IClientEventID.Event_FreshBabyHangup, null);
	}
	private void Cancel()
	{
		
	}
	
	public void Destory()
	{
		// Unhooks the click handlers and the pay listener before dropping the widget and data
		// references.
		RemoveListener();
		
		root = null ;
		mIconmodel = null;
		
		mBtnRmb1 = null;
		mBtnRmb2 = null;
		
		mInfo = null;
		mStar6 = null;
		mStar5 = null;
		mStar4 = null;
		mStar3 = null;
		
		mRewardicon = null;
		
		mFrame = null;
		mFramebg = null;
		mRewardnum = null;
		
		mShopBtn = null;
		
		vipdata = null;
		rewardinfodata = null;
		itemdata = null;
		mNum = null;
		t = null;
	}
}
