/*
 * Builds and runs one draggable shop card from a single integer id, which serves as the shop
 * config key and also as the hero or item id. Init binds the prefab's child widgets, loads the
 * shop record into shopsdata and chooses a fill routine by its tab (1, 2, 4 or 5), and only then
 * attaches the click listeners. A click on the buy button goes to ShopBtn, which compares prices
 * with the main role's coin and gold and opens a confirm box, a quantity buy box or a top-up
 * screen. confirm and propconfirm then deduct the currency and grant the goods. Both confirm and
 * OpenInfo read the shopsdata that Init stored.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopRecommend : UIDragItem
{
	/// <summary>
	/// Shop id used for the shop record lookup, the hero or item lookup, the ownership checks and
	/// the purchase grant.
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

	private Transform mFights;

	/// <summary>
	/// Five digit sprites, bound in reverse: index 0 is child "4" and index 4 is child "0", so
	/// SetFight's index j shows nums[j].
	/// </summary>
	private UISprite[] mFight;

	private AsynTexture mIcon;

	private UILabel mName;

	private UISprite mSalepic;

	private UILabel mSalenum;

	private UISprite mNaturedi;

	private UISprite mNature;

	/// <summary>
	/// Six star objects; ShowStar turns on the first N of them.
	/// </summary>
	private List<GameObject> mStars;

	private GameObject mShopBtn;

	private GameObject mShopBtnOff;

	private GameObject mHot;

	/// <summary>
	/// Shop record loaded in Init; its tab picks the fill routine here and the branch taken in
	/// confirm and OpenInfo.
	/// </summary>
	private ShopsData shopsdata;

	/// <summary>
	/// data is set before CreatDragItem, because Init uses it for every lookup.
	/// </summary>
	public static ShopRecommend CreateRecommend(int _data, DragItemData _Parameter)
	{
		ShopRecommend shopRecommend = new ShopRecommend();
		shopRecommend.data = _data;
		shopRecommend.CreatDragItem(_Parameter);
		return shopRecommend;
	}

	public override void Init()
	{
		base.Init();
		// Every path must match the prefab hierarchy exactly.
		this.mTopLbg = this.ef.FindChild("content/kuangbg/top/l").GetComponent<UISprite>();
		this.mTopRbg = this.ef.FindChild("content/kuangbg/top/r").GetComponent<UISprite>();
		this.mCenterbg = this.ef.FindChild("content/kuangbg/centre").GetComponent<UISprite>();
		this.mBtmLbg = this.ef.FindChild("content/kuangbg/btm/l").GetComponent<UISprite>();
		this.mBtmRbg = this.ef.FindChild("content/kuangbg/btm/r").GetComponent<UISprite>();
		this.mFightPic = this.ef.FindChild("content/kuangbg/font").GetComponent<UISprite>();
		this.mFightPicAttack = this.ef.FindChild("content/kuangbg/font1").GetComponent<UISprite>();
		this.mFightPicBlood = this.ef.FindChild("content/kuangbg/font2").GetComponent<UISprite>();
		this.mIcon = this.ef.FindChild("content/head/icon").GetComponent<AsynTexture>();
		this.mName = this.ef.FindChild("content/kuangbg/name").GetComponent<UILabel>();
		this.mSalepic = this.ef.FindChild("content/btn/bg2").GetComponent<UISprite>();
		this.mSalenum = this.ef.FindChild("content/btn/goldnum").GetComponent<UILabel>();
		this.mNaturedi = this.ef.FindChild("content/kuangbg/nature").GetComponent<UISprite>();
		this.mNature = this.ef.FindChild("content/kuangbg/nature/nature").GetComponent<UISprite>();
		this.mShopBtn = this.ef.FindChild("content/btn").gameObject;
		this.mShopBtnOff = this.ef.FindChild("content/btnoff").gameObject;
		this.mHot = this.ef.FindChild("content/hot").gameObject;
		this.mStars = new List<GameObject>();
		this.mStars.Add(this.ef.FindChild("content/stars/star1").gameObject);
		this.mStars.Add(this.ef.FindChild("content/stars/star2").gameObject);
		this.mStars.Add(this.ef.FindChild("content/stars/star3").gameObject);
		this.mStars.Add(this.ef.FindChild("content/stars/star4").gameObject);
		this.mStars.Add(this.ef.FindChild("content/stars/star5").gameObject);
		this.mStars.Add(this.ef.FindChild("content/stars/star6").gameObject);
		this.mFight = new UISprite[5];
		this.mFights = this.ef.FindChild("content/kuangbg/fightnum");
		this.mFight[0] = this.ef.FindChild("content/kuangbg/fightnum/4").GetComponent<UISprite>();
		this.mFight[1] = this.ef.FindChild("content/kuangbg/fightnum/3").GetComponent<UISprite>();
		this.mFight[2] = this.ef.FindChild("content/kuangbg/fightnum/2").GetComponent<UISprite>();
		this.mFight[3] = this.ef.FindChild("content/kuangbg/fightnum/1").GetComponent<UISprite>();
		this.mFight[4] = this.ef.FindChild("content/kuangbg/fightnum/0").GetComponent<UISprite>();
		// Defaults first: buy button shown, owned button hidden, hot marker shown. IsHaveHero and
		// IsHaveEquipment may flip the buttons afterwards.
		this.mShopBtn.SetActive(true);
		this.mShopBtnOff.SetActive(false);
		this.mHot.SetActive(true);
		// A tab other than 1, 2, 4 or 5 gets no content fill, but the listeners are still attached
		// below.
		this.shopsdata = ConfigManager.Instance.ShopConfigClass.getShopsData(this.data);
		if (this.shopsdata.tab == 1)
		{
			this.HeroInfo();
			this.mNature.gameObject.SetActive(true);
		}
		else if (this.shopsdata.tab == 2)
		{
			this.EquipmentInfo();
			this.mNature.gameObject.SetActive(false);
		}
		else if (this.shopsdata.tab == 4)
		{
			this.GemInfo();
			this.mNature.gameObject.SetActive(false);
		}
		else if (this.shopsdata.tab == 5)
		{
			this.PropInfo();
			// Prop cards show no power label and no digit row.
			this.mFightPic.gameObject.SetActive(false);
			this.mFights.gameObject.SetActive(false);
			this.mNature.gameObject.SetActive(false);
		}
		// Listeners are attached last, so the handlers never see a card whose shopsdata is unset.
		this.RisEventListener();
	}

	/// <summary>
	/// Fills the card from the hero config: a tall portrait, the power digits, the nature icon, the
	/// price, the quality frame and stars, and the owned state.
	/// </summary>
	private void HeroInfo()
	{
		this.mFightPic.gameObject.SetActive(true);
		this.mFightPicAttack.gameObject.SetActive(false);
		this.mFightPicBlood.gameObject.SetActive(false);
		HeroData heroData = ConfigManager.Instance.HeroConfigClass.GetHeroData(this.data);
		this.mIcon.ClearData();
		this.mIcon.SetData(heroData.shopicon, Vector3.one);
		this.mIcon.transform.GetComponent<UITexture>().width = 198;
		this.mIcon.transform.GetComponent<UITexture>().height = 299;
		this.mIcon.transform.localPosition = new Vector3(-475f, 35f, 0f);
		this.mName.text = heroData.name;
		// Shifts the digit row left by 17 units for each digit below five. For example, power 980
		// has 3 digits, so num is 2 and the row moves 34 units left. A value with six or more
		// digits gives a negative shift, which moves the row right.
		int heroPower = LHelp.GetHeroPower(heroData.attack, heroData.hp);
		int num = 5 - heroPower.ToString().Length;
		int num2 = num * 17;
		this.mFights.localPosition = new Vector3(this.mFights.localPosition.x - (float)num2, this.mFights.localPosition.y, this.mFights.localPosition.z);
		this.SetFight("gj", LabelHelp.ParseNum(heroPower));
		this.mNature.spriteName = LHelp.GetNatualSpriteName(heroData.natural);
		// The coin price is compared as text. A coin price of 0 means the item is priced in gold,
		// shown with the "diamond" sprite; otherwise the coin price is shown with the "gold"
		// sprite.
		if (this.shopsdata.coin + string.Empty == "0")
		{
			this.mSalepic.spriteName = "diamond";
			this.mSalenum.text = this.shopsdata.gold + string.Empty;
		}
		else
		{
			this.mSalepic.spriteName = "gold";
			this.mSalenum.text = this.shopsdata.coin + string.Empty;
		}
		int quality = heroData.quality;
		this.mTopLbg.spriteName = LHelp.GetQualityTopSpriteName(quality);
		this.mTopRbg.spriteName = LHelp.GetQualityTopSpriteName(quality);
		this.mCenterbg.spriteName = LHelp.GetQualityCentreSpriteName(quality);
		this.mBtmLbg.spriteName = LHelp.GetQualityBtmSpriteName(quality);
		this.mBtmRbg.spriteName = LHelp.GetQualityBtmSpriteName(quality);
		this.ShowStar(quality);
		// Runs last, so owning the hero overrides the buy button that Init enabled.
		this.IsHaveHero();
	}

	/// <summary>
	/// Fills the card from an equipment item. Subtype 1 shows the attack label and subtype 2 the
	/// blood label; any other subtype leaves both as the prefab set them.
	/// </summary>
	private void EquipmentInfo()
	{
		this.mFightPic.gameObject.SetActive(false);
		// The as cast gives null for items that are not EquitmentData, so this id has to refer to
		// equipment.
		EquitmentData equitmentData = ConfigManager.Instance.ItemsConfigClass.GetItemData(this.data) as EquitmentData;
		if (equitmentData.subtype == 1)
		{
			this.mFightPicAttack.gameObject.SetActive(true);
			this.mFightPicBlood.gameObject.SetActive(false);
		}
		else if (equitmentData.subtype == 2)
		{
			this.mFightPicAttack.gameObject.SetActive(false);
			this.mFightPicBlood.gameObject.SetActive(true);
		}
		this.mIcon.ClearData();
		this.mIcon.SetData(equitmentData.cardmode, Vector3.one);
		this.mIcon.transform.GetComponent<UITexture>().width = 200;
		this.mIcon.transform.GetComponent<UITexture>().height = 200;
		this.mIcon.transform.localPosition = new Vector3(-474f, 44f, 0f);
		this.mName.text = equitmentData.name;
		// The displayed number is the first base prop's value, so baseprops needs at least one
		// entry. The shift works as in HeroInfo.
		int propValue = equitmentData.baseprops[0].PropValue;
		int num = 5 - propValue.ToString().Length;
		int num2 = num * 17;
		this.mFights.localPosition = new Vector3(this.mFights.localPosition.x - (float)num2, this.mFights.localPosition.y, this.mFights.localPosition.z);
		this.SetFight("gj", LabelHelp.ParseNum(propValue));
		// mHot is already active from Init, so a hot value other than 1 leaves it shown.
		if (this.shopsdata.hot == 1)
		{
			this.mHot.SetActive(true);
		}
		if (this.shopsdata.coin + string.Empty == "0")
		{
			this.mSalepic.spriteName = "diamond";
			this.mSalenum.text = this.shopsdata.gold + string.Empty;
		}
		else
		{
			this.mSalepic.spriteName = "gold";
			this.mSalenum.text = this.shopsdata.coin + string.Empty;
		}
		int quality = equitmentData.quality;
		this.mTopLbg.spriteName = LHelp.GetQualityTopSpriteName(quality);
		this.mTopRbg.spriteName = LHelp.GetQualityTopSpriteName(quality);
		this.mCenterbg.spriteName = LHelp.GetQualityCentreSpriteName(quality);
		this.mBtmLbg.spriteName = LHelp.GetQualityBtmSpriteName(quality);
		this.mBtmRbg.spriteName = LHelp.GetQualityBtmSpriteName(quality);
		this.ShowStar(quality);
		this.IsHaveEquipment();
	}

	/// <summary>
	/// Fills the card from a gem item. Subtypes 1–3 show the blood label and every other subtype
	/// shows the attack label.
	/// </summary>
	private void GemInfo()
	{
		this.mFightPic.gameObject.SetActive(false);
		PropData propData = (PropData)ConfigManager.Instance.ItemsConfigClass.GetItemData(this.data);
		if (propData.subtype == 1 || propData.subtype == 2 || propData.subtype == 3)
		{
			this.mFightPicBlood.gameObject.SetActive(true);
			this.mFightPicAttack.gameObject.SetActive(false);
		}
		else
		{
			this.mFightPicBlood.gameObject.SetActive(false);
			this.mFightPicAttack.gameObject.SetActive(true);
		}
		this.mIcon.ClearData();
		this.mIcon.SetData(propData.cardmode, Vector3.one);
		// Only the size is set here; unlike the hero and equipment cards, the icon keeps its
		// prefab position.
		this.mIcon.GetComponent<UIWidget>().SetDimensions(200, 200);
		this.mName.text = propData.name;
		int value = propData.value;
		int num = 5 - value.ToString().Length;
		int num2 = num * 17;
		this.mFights.localPosition = new Vector3(this.mFights.localPosition.x - (float)num2, this.mFights.localPosition.y, this.mFights.localPosition.z);
		this.SetFight("gj", LabelHelp.ParseNum(value));
		if (this.shopsdata.coin + string.Empty == "0")
		{
			this.mSalepic.spriteName = "diamond";
			this.mSalenum.text = this.shopsdata.gold + string.Empty;
		}
		else
		{
			this.mSalepic.spriteName = "gold";
			this.mSalenum.text = this.shopsdata.coin + string.Empty;
		}
		int quality = propData.quality;
		this.mTopLbg.spriteName = LHelp.GetQualityTopSpriteName(quality);
		this.mTopRbg.spriteName = LHelp.GetQualityTopSpriteName(quality);
		this.mCenterbg.spriteName = LHelp.GetQualityCentreSpriteName(quality);
		this.mBtmLbg.spriteName = LHelp.GetQualityBtmSpriteName(quality);
		this.mBtmRbg.spriteName = LHelp.GetQualityBtmSpriteName(quality);
		this.ShowStar(quality);
	}

	/// <summary>
	/// Fills the card from a prop item: icon, name, price and stars only. There is no quality
	/// frame, no power number and no ownership check.
	/// </summary>
	private void PropInfo()
	{
		this.mFightPic.gameObject.SetActive(false);
		this.mFightPicAttack.gameObject.SetActive(false);
		this.mFightPicBlood.gameObject.SetActive(false);
		PropData propData = (PropData)ConfigManager.Instance.ItemsConfigClass.GetItemData(this.data);
		this.mIcon.ClearData();
		this.mIcon.SetData(propData.cardmode, Vector3.one);
		this.mName.text = propData.name;
		if (this.shopsdata.coin + string.Empty == "0")
		{
			this.mSalepic.spriteName = "diamond";
			this.mSalenum.text = this.shopsdata.gold + string.Empty;
		}
		else
		{
			this.mSalepic.spriteName = "gold";
			this.mSalenum.text = this.shopsdata.coin + string.Empty;
		}
		int quality = propData.quality;
		this.ShowStar(quality);
	}

	/// <summary>
	/// Turns on stars 0 to starnum−1 and never turns any off. A starnum of 0 or less shows none,
	/// and a starnum above 6 throws ArgumentOutOfRangeException.
	/// </summary>
	private void ShowStar(int starnum)
	{
		for (int i = 0; i < starnum; i++)
		{
			this.mStars[i].gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// The first loop hides entries from index 4 downward while their digit is 0, and stops at the
	/// first nonzero one. For example, nums ["9","8","0","0","0"] hides indices 4, 3 and 2, and the
	/// second loop sets sprites "gj9" and "gj8". A zero between nonzero digits stays visible, and
	/// an all-zero value hides all five.
	/// </summary>
	public void SetFight(string head, NumHelp num)
	{
		for (int i = 4; i >= 0; i--)
		{
			if (int.Parse(num.nums[i]) == 0)
			{
				this.mFight[i].gameObject.SetActive(false);
			}
			else
			{
				break;
			}
		}
		// Only the sprites still active get a name of head plus digit string; each digit string
		// must parse as an int.
		for (int j = 0; j <= 4; j++)
		{
			if (this.mFight[j].gameObject.activeSelf)
			{
				this.mFight[j].spriteName = head + num.nums[j];
			}
		}
	}

	/// <summary>
	/// Shows the owned button if any NPC of the main role has this id. The scan does not stop at a
	/// match.
	/// </summary>
	private void IsHaveHero()
	{
		List<NpcObject> npcs = ServiceManager.ServiceScene.GetMainRole().GetNpcs();
		for (int i = 0; i < npcs.Count; i++)
		{
			if (npcs[i].npcId == this.data)
			{
				this.mShopBtn.SetActive(false);
				this.mShopBtnOff.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Same check as IsHaveHero, against the main role's items of type 2.
	/// </summary>
	private void IsHaveEquipment()
	{
		List<ItemObject> itemsByType = ServiceManager.ServiceScene.GetMainRole().GetItemsByType(2);
		for (int i = 0; i < itemsByType.Count; i++)
		{
			if (itemsByType[i].itemid == this.data)
			{
				this.mShopBtn.SetActive(false);
				this.mShopBtnOff.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Assigning onClick replaces any delegate already on these objects rather than adding to it.
	/// </summary>
	private void RisEventListener()
	{
		UIEventListener.Get(this.mShopBtn).onClick = new UIEventListener.VoidDelegate(this.ShopBtn);
		UIEventListener.Get(this.mIcon.gameObject).onClick = new UIEventListener.VoidDelegate(this.OpenInfo);
	}

	private void RemoveListener()
	{
		UIEventListener.Get(this.mShopBtn).onClick = null;
		UIEventListener.Get(this.mIcon.gameObject).onClick = null;
	}

	/// <summary>
	/// Reads the shop record again instead of using shopsdata. The item name is filled only for
	/// type 3 (item) or type 4 (hero); otherwise an empty name goes into the confirm text.
	/// </summary>
	private void ShopBtn(GameObject go)
	{
		ShopsData shopsData = ConfigManager.Instance.ShopConfigClass.getShopsData(this.data);
		int coin = ServiceManager.ServiceScene.GetMainRole().GetCoin();
		int gold = ServiceManager.ServiceScene.GetMainRole().GetGold();
		string text = string.Empty;
		if (shopsData.type == 3)
		{
			text = ConfigManager.Instance.ItemsConfigClass.GetItemData(shopsData.id).name;
		}
		else if (shopsData.type == 4)
		{
			text = ConfigManager.Instance.HeroConfigClass.GetHeroData(shopsData.id).name;
		}
		// Tab 5 compares only the gold price. If it is enough, the quantity box opens with
		// propconfirm as its callback. If not, the message box and the type-1 top-up screen open,
		// and one of them opens again depending on GetChargeDiamondType.
		if (shopsData.tab == 5)
		{
			if (shopsData.gold <= gold)
			{
				MsgBuyController.getInstance().SetContent(this.data, 0, new IntIntDelegate(this.propconfirm), new VoidDelegate(this.cancel));
				MsgBuyController.getInstance().InitUI();
			}
			else
			{
				string text2 = TextItemManager.getInstance().GetText("notenoughdiamond");
				MsgBoxController.getInstance().SetContent(text2, new VoidDelegate(this.goldshop), new VoidDelegate(this.cancel));
				MsgBoxController.getInstance().InitUI();
				NotDiamondshopController.getInstance().SetType(1);
				NotDiamondshopController.getInstance().InitUI();
				if (GameConfig.GetChargeDiamondType() == 1)
				{
					NotDiamondshopController.getInstance().SetType(1);
					NotDiamondshopController.getInstance().InitUI();
				}
				else if (GameConfig.GetChargeDiamondType() == 2)
				{
					text2 = TextItemManager.getInstance().GetText("notenoughdiamond");
					MsgBoxController.getInstance().SetContent(text2, new VoidDelegate(this.goldshop), new VoidDelegate(this.cancel));
					MsgBoxController.getInstance().InitUI();
				}
			}
		}
		else if (shopsData.coin <= coin && shopsData.gold <= gold)
		{
			string text3 = TextItemManager.getInstance().GetText("confirmshop");
			MsgBoxController.getInstance().SetContent(string.Format(text3, shopsData.coin == 0 ? shopsData.gold : shopsData.coin, text), new VoidDelegate(this.confirm), new VoidDelegate(this.cancel));
			MsgBoxController.getInstance().InitUI();
		}
		else if (shopsData.coin > coin)
		{
			if (GameConfig.GetChargeCoinType() == 1)
			{
				NotDiamondshopController.getInstance().SetType(2);
				NotDiamondshopController.getInstance().InitUI();
			}
			else if (GameConfig.GetChargeCoinType() == 2)
			{
				string text4 = TextItemManager.getInstance().GetText("notenoughgold");
				MsgBoxController.getInstance().SetContent(text4, new VoidDelegate(this.coinshop), new VoidDelegate(this.cancel));
				MsgBoxController.getInstance().InitUI();
			}
		}
		else if (shopsData.gold > gold)
		{
			if (GameConfig.GetChargeDiamondType() == 1)
			{
				NotDiamondshopController.getInstance().SetType(1);
				NotDiamondshopController.getInstance().InitUI();
			}
			else if (GameConfig.GetChargeDiamondType() == 2)
			{
				string text5 = TextItemManager.getInstance().GetText("notenoughdiamond");
				MsgBoxController.getInstance().SetContent(text5, new VoidDelegate(this.goldshop), new VoidDelegate(this.cancel));
				MsgBoxController.getInstance().InitUI();
			}
		}
	}

	/// <summary>
	/// Grants a purchase that the player confirmed. The charge uses negative AddCoin and AddGold
	/// amounts, followed by the grant, the task checks and the sound.
	/// </summary>
	private void confirm()
	{
		// A hero purchase disables the buy button and adds the NPC, so the same hero cannot be
		// bought again from this card.
		if (this.shopsdata.tab == 1)
		{
			string text = TextItemManager.getInstance().GetText("Shoppingwin");
			MsgHintController.getInstance().ShopHint(text);
			this.mShopBtn.SetActive(false);
			this.mShopBtnOff.SetActive(true);
			ServiceManager.ServiceScene.GetMainRole().AddCoin(-this.shopsdata.coin);
			ServiceManager.ServiceScene.GetMainRole().AddGold(-this.shopsdata.gold);
			ShopController.getInstance().PlayBuySuccessedSound();
			ServiceManager.AddNPC(this.data);
			ServiceManager.CheckUserTask(ETaskType.HERO_QUILITY);
		}
		else if (this.shopsdata.tab == 2)
		{
			string text2 = TextItemManager.getInstance().GetText("Shoppingwin");
			MsgHintController.getInstance().ShopHint(text2);
			this.mShopBtn.SetActive(false);
			this.mShopBtnOff.SetActive(true);
			// Reloads shopsdata before charging. Equipment also disables the buy button after
			// purchase.
			this.shopsdata = ConfigManager.Instance.ShopConfigClass.getShopsData(this.data);
			ServiceManager.ServiceScene.GetMainRole().AddCoin(-this.shopsdata.coin);
			ServiceManager.ServiceScene.GetMainRole().AddGold(-this.shopsdata.gold);
			ServiceManager.AddItem(this.data, 1);
			CSharpRoot.Instance.BuyItem(this.data.ToString(), 1, 10.0);
			ServiceManager.CheckUserTask(ETaskType.EQUIP_QUILITY);
			ServiceManager.CheckUserTask(ETaskType.EQUIPMENT_QUILITY);
			ShopController.getInstance().PlayBuySuccessedSound();
		}
		else if (this.shopsdata.tab == 4)
		{
			// Gems leave the buy button enabled, so the same card can buy them again.
			string text3 = TextItemManager.getInstance().GetText("Shoppingwin");
			MsgHintController.getInstance().ShopHint(text3);
			this.shopsdata = ConfigManager.Instance.ShopConfigClass.getShopsData(this.data);
			ServiceManager.ServiceScene.GetMainRole().AddCoin(-this.shopsdata.coin);
			ServiceManager.ServiceScene.GetMainRole().AddGold(-this.shopsdata.gold);
			ServiceManager.AddItem(this.data, 1);
			CSharpRoot.Instance.BuyItem(this.data.ToString(), 1, 10.0);
			ServiceManager.CheckUserTask(ETaskType.EQUIP_QUILITY);
			ShopController.getInstance().PlayBuySuccessedSound();
		}
	}

	/// <summary>
	/// The id argument is overwritten with data. num is the quantity from the buy box, and each
	/// price is multiplied by it. For example, gold price 20 and num 3 need 60 gold. Funds are
	/// checked again here, because the box can stay open while the balance changes.
	/// </summary>
	private void propconfirm(int id, int num)
	{
		id = this.data;
		ShopsData shopsData = ConfigManager.Instance.ShopConfigClass.getShopsData(this.data);
		int coin = ServiceManager.ServiceScene.GetMainRole().GetCoin();
		int gold = ServiceManager.ServiceScene.GetMainRole().GetGold();
		int num2 = shopsData.coin * num;
		int num3 = shopsData.gold * num;
		if (num2 <= coin && num3 <= gold)
		{
			string text = TextItemManager.getInstance().GetText("Shoppingwin");
			MsgHintController.getInstance().ShopHint(text);
			ServiceManager.ServiceScene.GetMainRole().AddCoin(-num2);
			ServiceManager.ServiceScene.GetMainRole().AddGold(-num3);
			ServiceManager.AddItem(id, num);
			CSharpRoot.Instance.BuyItem(id.ToString(), 1, 10.0);
			ShopController.getInstance().PlayBuySuccessedSound();
		}
		else
		{
			// On a shortage, the diamond top-up message is shown for either currency.
			string text2 = TextItemManager.getInstance().GetText("notenoughdiamond");
			MsgBoxController.getInstance().SetContent(text2, new VoidDelegate(this.goldshop), new VoidDelegate(this.cancel));
			MsgBoxController.getInstance().InitUI();
		}
	}

	/// <summary>
	/// Top-up path for coin. It opens the type-2 screen, then either opens it again or opens
	/// GoldShopController, depending on GetChargeCoinType.
	/// </summary>
	private void coinshop()
	{
		NotDiamondshopController.getInstance().SetType(2);
		NotDiamondshopController.getInstance().InitUI();
		if (GameConfig.GetChargeCoinType() == 1)
		{
			NotDiamondshopController.getInstance().SetType(2);
			NotDiamondshopController.getInstance().InitUI();
		}
		else if (GameConfig.GetChargeCoinType() == 2)
		{
			GoldShopController.getInstance().InitUi();
		}
	}

	/// <summary>
	/// Top-up path for gold. It opens the type-1 screen, then either opens it again or opens
	/// DiamondShopController, depending on GetChargeDiamondType.
	/// </summary>
	private void goldshop()
	{
		NotDiamondshopController.getInstance().SetType(1);
		NotDiamondshopController.getInstance().InitUI();
		if (GameConfig.GetChargeDiamondType() == 1)
		{
			NotDiamondshopController.getInstance().SetType(1);
			NotDiamondshopController.getInstance().InitUI();
		}
		else if (GameConfig.GetChargeDiamondType() == 2)
		{
			DiamondShopController.getInstance().InitUi();
		}
	}

	/// <summary>
	/// Empty callback passed as the cancel action to the message and buy boxes.
	/// </summary>
	private void cancel()
	{
	}

	/// <summary>
	/// Opens the detail view that matches the tab. Tab 5 cards and unknown tabs open nothing on an
	/// icon click.
	/// </summary>
	private void OpenInfo(GameObject go)
	{
		if (this.shopsdata.tab == 1)
		{
			HeroDetailController.getInstance().SetType(4);
			HeroDetailController.getInstance().SetData(this.data);
			HeroDetailController.getInstance().InitUi();
		}
		else if (this.shopsdata.tab == 2)
		{
			EquitmentDetailController.getInstance().SetType(4);
			EquitmentDetailController.getInstance().SetData(this.data);
			EquitmentDetailController.getInstance().InitUi();
		}
		else if (this.shopsdata.tab == 4)
		{
			PropDetailController.getInstance().SetType(1);
			PropDetailController.getInstance().SetData(this.data);
			PropDetailController.getInstance().InitUi();
		}
	}

	/// <summary>
	/// Cleanup runs only when isSpawn is set. RemoveListener has to run before mShopBtn is nulled,
	/// because it uses that object; mIcon is not cleared.
	/// </summary>
	public override void OnDestroy()
	{
		if (this.isSpawn)
		{
			this.RemoveListener();
			this.mName = null;
			this.mSalepic = null;
			this.mSalenum = null;
			this.mStars.Clear();
			this.mStars = null;
			this.mNature = null;
			this.mShopBtn = null;
		}
		base.OnDestroy();
	}
}
