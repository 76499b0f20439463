/*
 * Drives one material card that has two alternative views: an active view for owned materials and
 * an inactive view for missing ones. CreatItem wires click handlers on both views. SetData shows
 * the view that matches the state and fills in name, level, picture, stars and quality background,
 * plus either hero power digits or equipment gem slots, taken from config and the main role.
 * Clicking the active view opens the hero or equipment detail screen, and clicking the inactive
 * view dispatches ShowUnGetCard. SetData must run before any click, because both handlers read
 * data.
 */
using UnityEngine;

public class ComposeStuffCard {

	private GameObject mActiveItem;
	private GameObject mDisActiveItem;


	private Transform mBtns;
	private StuffStateData data;
	
	public int mState;
	private int type;
	public ComposeStuffCard(){}
	
	public static ComposeStuffCard CreatItem(int type,GameObject _active,GameObject _disactive)
	{
		ComposeStuffCard mCard = new ComposeStuffCard();
		mCard.mActiveItem = _active;
		mCard.mDisActiveItem = _disactive;
		mCard.type = type;
		mCard.Init();
		return mCard;
	} 
	public void SetData(StuffStateData __data)
	{
		data = __data;
		Transform mCcTransform;
		// Only one view is visible at a time; mCcTransform is the shown one, and every later
		// lookup searches under it.
		if(data.state == StuffType.UnGet)
		{
			mActiveItem.SetActive(false);
			mCcTransform = mDisActiveItem.transform;
			mCcTransform.gameObject.SetActive(true);
		}else
		{
			mDisActiveItem.SetActive(false);
			mCcTransform = mActiveItem.transform;
			mCcTransform.gameObject.SetActive(true);
			if(data.state == StuffType.IsGet)//未布阵1
			{
				mCcTransform.FindChild("tag").gameObject.SetActive(false);
			}else{//布阵3
				mCcTransform.FindChild("tag").gameObject.SetActive(true);
			}
			Debug.LogError(data.state);
		}
		
		int quality = 0;
		Transform mStars = mCcTransform.FindChild("stars");
		Transform mBg = mCcTransform.FindChild("bg");
		// mBtns is kept in a field because CheckBtnLabel, called at the end, reads it.
		mBtns = mCcTransform.FindChild("btns");
		if(type == 0)
		{
			HeroData _data = ConfigManager.Instance.HeroConfigClass.GetHeroData(data.id);
			if(_data == null)
			{
				Debug.LogError("hero id :" + data.id);
			}
			quality = _data.quality;
			mCcTransform.FindChild("name").GetComponent<UILabel>().text = _data.name;
			int _power;
	
			// Without an owned hero, power comes from the config's base attack and hp instead of
			// the hero's computed stats.
			if(data.herodata !=null)
			{
			mCcTransform.FindChild("level").GetComponent<UILabel>().text = "等级"+ data.herodata.level;
		    
		    int _attack = ServiceManager.ServiceScene.GetMainRole().GetHeroAttack(data.herodata);
		  	int _hp = ServiceManager.ServiceScene.GetMainRole().GetHeroHp(data.herodata);
			  _power = LHelp.GetHeroPower(_attack,_hp);
			}else
			{
				_power = LHelp.GetHeroPower(_data.attack,_data.hp);
			}
		

		   	mCcTransform.FindChild("pic").GetComponent<AsynTexture>().ClearData();
			mCcTransform.FindChild("pic").GetComponent<AsynTexture>().SetData(_data.modelicon,Vector3.one);
			int _nature = _data.natural; 

			// This rewrites the same tag child that was set above by state, so for heroes the
			// nature value decides its final visibility.
			if(_nature == 0)
			{
				mCcTransform.FindChild("tag").gameObject.SetActive(false);
			}else
			{
				mCcTransform.FindChild("tag").gameObject.SetActive(true);
				mCcTransform.FindChild("tag/nature").GetComponent<UISprite>().spriteName = LHelp.GetNatualSpriteName(_nature);
			}
		
			
			Transform  ccTransform = mCcTransform.FindChild("power/num");
			// us holds the digit sprites, ordered from child 4 down to child 0.
			UISprite[] us = new UISprite[5];
			us[0] = ccTransform.FindChild("4").GetComponent<UISprite>();
			us[1] = ccTransform.FindChild("3").GetComponent<UISprite>();
			us[2] = ccTransform.FindChild("2").GetComponent<UISprite>();
			us[3] = ccTransform.FindChild("1").GetComponent<UISprite>();
			us[4] = ccTransform.FindChild("0").GetComponent<UISprite>();
			// Shifts the digit row left by 17 for each unused place out of five: power 1234 gives
			// _i = 1 and x = -17, while 98765 gives x = 0.
			int _i = 5-_power.ToString().Length;
			Vector3 vec = ccTransform.localPosition;
			vec.x = 0;
			vec.x -= (_i*17);
			ccTransform.localPosition = vec;
		 	LHelp.SetFightPowerNum("gj",LabelHelp.ParseNum(_power),us);
			
		}else if(type == 1)
		{
			ItemsData _data = ConfigManager.Instance.ItemsConfigClass.GetItemData(data.id);
			quality = _data.quality;
			mCcTransform.FindChild("name").GetComponent<UILabel>().text = _data.name;
			Transform gemTrans = mCcTransform.FindChild("demo");
			if(data.equitdata!=null)
			{
			 // addlevel is shown plus one, so addlevel 0 reads as level 1.
			 mCcTransform.FindChild("level").GetComponent<UILabel>().text = "等级" +( data.equitdata.addlevel + 1);
			
    
			var itemObjs =ServiceManager.ServiceScene.GetMainRole().GetDiamonodsByEquipmentId(data.equitdata.id);
			
			// Three gem slots: with two gems, slots 0 and 1 show their gem sprites and slot 2 is
			// hidden. The slots are left untouched when there is no equipment object.
			for (int i = 0 ;i<3;i++)
			{
				if(i < itemObjs.Count)
				{
					var itemData = ConfigManager.Instance.ItemsConfigClass.GetItemData(itemObjs[i].itemid);
					gemTrans.FindChild(i +"/pic").gameObject.SetActive(true);
					gemTrans.FindChild(i+"/pic").GetComponent<UISprite>().spriteName = LHelp.GetGemSpriteName(itemData.subtype);
				}
				else				
				{
					gemTrans.FindChild(i +"/pic").gameObject.SetActive(false);
				}
			}
			}
		
			mCcTransform.FindChild("pic").GetComponent<AsynTexture>().ClearData();
			mCcTransform.FindChild("pic").GetComponent<AsynTexture>().SetData(_data.cardmode,Vector3.one);
		
		}
		// Stars 1 to 6 are lit up to the quality value: quality 4 shows stars 1–4 and hides 5 and
		// 6. A type other than 0 or 1 leaves quality at 0 and hides every star.
		for(int i = 1;i<=6;i++)
		{
			if(quality >=i)
			{
				mStars.FindChild(i.ToString()).gameObject.SetActive(true);
			}else{
				mStars.FindChild(i.ToString()).gameObject.SetActive(false);

			}
		}
		mBg.FindChild("centre").GetComponent<UISprite>().spriteName  = LHelp.GetQualityCentreSpriteName(quality);
		// The buttons are updated only for UnGet, where mBtns lies under the inactive view.
		if(data.state == StuffType.UnGet)
		{
			CheckBtnLabel();
		}

	}
	/// <summary>
	/// Shows exactly one of btn0 to btn3 according to the acquisition method: Lottery shows btn0,
	/// Gift btn1, Shop btn2 and CarbonGift btn3. Any other gettype, such as Vip, leaves the buttons
	/// as they were.
	/// </summary>
	void CheckBtnLabel()
	{
		int _type = data.gettype;
		if(_type == StuffGetType.Gift)
		{
			mBtns.FindChild("btn0").gameObject.SetActive(false);
			mBtns.FindChild("btn1").gameObject.SetActive(true);
			mBtns.FindChild("btn2").gameObject.SetActive(false);
			mBtns.FindChild("btn3").gameObject.SetActive(false);
		}
		else if(_type == StuffGetType.Shop)
		{
			mBtns.FindChild("btn0").gameObject.SetActive(false);
			mBtns.FindChild("btn1").gameObject.SetActive(false);
			mBtns.FindChild("btn2").gameObject.SetActive(true);
			mBtns.FindChild("btn3").gameObject.SetActive(false);
		}
		else if(_type == StuffGetType.Lottery)
		{
			mBtns.FindChild("btn0").gameObject.SetActive(true);
			mBtns.FindChild("btn1").gameObject.SetActive(false);
			mBtns.FindChild("btn2").gameObject.SetActive(false);
			mBtns.FindChild("btn3").gameObject.SetActive(false);
		}
		else if(_type == StuffGetType.CarbonGift)
		{
			mBtns.FindChild("btn0").gameObject.SetActive(false);
			mBtns.FindChild("btn1").gameObject.SetActive(false);
			mBtns.FindChild("btn2").gameObject.SetActive(false);
			mBtns.FindChild("btn3").gameObject.SetActive(true);
		}

	}
	
	private void Init()
	{

		RisEventListener();
	}
	
	private void RisEventListener()
	{
		UIEventListener.Get(mActiveItem).onClick = ShowStuffInfo;
		UIEventListener.Get(mDisActiveItem).onClick = ShowStuffLack;
	}
	void ShowStuffInfo(GameObject go)
	{
		if(type == 0)
		{
			// Type is set first, then data, then InitUi, so the controller is configured before
			// its UI is built.
			HeroDetailController.getInstance().SetType(DETAIL_TYPE.DECOMPOSE);
			HeroDetailController.getInstance().SetData(data.herodata);
			HeroDetailController.getInstance().InitUi();
		}
		else if(type == 1)
		{
			EquitmentDetailController.getInstance().SetType(DETAIL_TYPE.DECOMPOSE);
			EquitmentDetailController.getInstance().SetData(data.equitdata);
			EquitmentDetailController.getInstance().InitUi();
		}
	}
	 void ShowStuffLack(GameObject go)
	{
        ComposeController.getInstance().DispatchEvent("ShowUnGetCard", data);
		if(data.gettype == StuffGetType.Lottery){
			Debug.Log("buy by Vip");
		}
		else if(data.gettype == StuffGetType.Shop){
			Debug.Log("buy by Shop");
		}
		else if(data.gettype == StuffGetType.Gift){
			Debug.Log("buy by Gift");
		}
	}
	
	//UI清理
	
	private void RemoveListener()
	{ 
		UIEventListener.Get(mActiveItem).onClick = null;
		UIEventListener.Get(mDisActiveItem).onClick = null; 
	} 
	public void OnDestroy()
	{		
		
		// Listeners are removed before the view references are cleared, because RemoveListener
		// needs those references.
		RemoveListener();
		mActiveItem = null;
		mDisActiveItem = null;
		data = null;
	} 
}
