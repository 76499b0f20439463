using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Detail panel for one equipment item. The controller's type decides where data comes from and
/// which buttons show.
/// </summary>
public class UIEquitmentDetail : UIBase {
	
	private Transform mCardTran;
	private UILabel mLevel;
	private UISprite mPowerBar;
	private GameObject mAttack ;
	private GameObject mHp ;
	private UILabel mInfo;
	private Transform mGemTrans;

	private GameObject mChangeBtn;
	private GameObject mUnLoadBtn;
	private GameObject mLevelUpBtn;
	private GameObject mSetInBtn;
	private GameObject mCloseBtn;
	private ItemObject data ;

	private int mBarLength =274 ;
	public UIEquitmentDetail()
	{
		
	}

	public override void OnInit()
	{
		


		
		base.OnInit();
		Init();
	}

	
	private void Init()
	{		
		
		// Depth and sorting order of 1000 put this panel above panels with lower values.
		GetComponent<UIPanel>().sortingOrder =1000;
		GetComponent<UIPanel>().depth = 1000;

		mCardTran = transform.FindChild("content/CC/content/carditem");
		mLevel = transform.FindChild("content/CC/content/level/num").GetComponent<UILabel>();
		mPowerBar = transform.FindChild("content/CC/content/level/power/bar").GetComponent<UISprite>();
		mAttack = transform.FindChild("content/CC/content/prop/attack").gameObject;
		mHp = transform.FindChild("content/CC/content/prop/hp").gameObject ;
		mInfo = transform.FindChild("content/CC/content/info").GetComponent<UILabel>();
		mGemTrans = mCardTran.FindChild("demo");
		
		mChangeBtn = transform.FindChild("content/CC/content/btn/change").gameObject;
		mUnLoadBtn = transform.FindChild("content/CC/content/btn/unload").gameObject;
		mLevelUpBtn = transform.FindChild("content/CC/content/btn/level").gameObject;
		mSetInBtn = transform.FindChild("content/CC/content/btn/setin").gameObject;
		mCloseBtn = transform.FindChild("content/CC/content/btn/close").gameObject;


		int _type = EquitmentDetailController.getInstance().GetType();
		// In MALL mode the controller data is an item id, so an ItemObject is built with addlevel
		// 0 and id -1. All other modes pass an ItemObject directly.
		if(_type == DETAIL_TYPE.MALL)
		{
			int nId = (int)EquitmentDetailController.getInstance().GetData();
			data = new ItemObject();
			data.addlevel = 0;
			data.itemid = nId;
			data.id =-1;
		}else
		{
			data = (ItemObject)EquitmentDetailController.getInstance().GetData();
		}
		var itemId = data.itemid;
		EquitmentData equitment = ConfigManager.Instance.ItemsConfigClass.GetEquitmentData(itemId);

		
		Transform _trans = mCardTran.transform.FindChild("bg");
		_trans.FindChild("centre").GetComponent<UISprite>().spriteName = LHelp.GetQualityCentreSpriteName( equitment.quality);
		// Subtype 1 has attack as its base stat and subtype 2 has hp. Base is baseprops[0] plus
		// addlevel times inc_props[0]: base 100, step 10 and addlevel 3 give 130. Gems of subtype
		// 4-6 add attack and gems of subtype 1-3 add hp.
		if(equitment.subtype ==1)
		{
			mAttack.SetActive(true);
			mHp.SetActive(false);
			 int _attack = equitment.baseprops[0].PropValue + data.addlevel* equitment.inc_props[0].PropValue;
		   	List<ItemObject> itemObjs =ServiceManager.ServiceScene.GetMainRole().GetDiamondByEquipid(data.id);
			for (int i = 0 ;i<itemObjs.Count;i++)
			{
				PropData	prop =(PropData)ConfigManager.Instance.ItemsConfigClass.GetItemData(itemObjs[i].itemid);
				if(prop.subtype == 6 || prop.subtype == 5||prop.subtype == 4)
				{
					_attack += prop.value;
				}
			}


            mAttack.transform.FindChild("num").GetComponent<UILabel>().text = "" + _attack;
			int _hp = 0;
			for (int i = 0 ;i<itemObjs.Count;i++)
			{
				PropData	prop =(PropData)ConfigManager.Instance.ItemsConfigClass.GetItemData(itemObjs[i].itemid);
				if(prop.subtype == 3 || prop.subtype == 2||prop.subtype == 1)
				{
					_hp += prop.value;
				}
			}
			// The secondary stat appears only when gems add to it, and it is moved 150 right of
			// its layout position.
			if(_hp >0)
			{
                mHp.transform.FindChild("num").GetComponent<UILabel>().text = "" + _hp;
				Vector3 vec3 = mHp.transform.localPosition;
				vec3.x +=150;
				mHp.transform.localPosition = vec3;
				mHp.SetActive(true);
			}
		}
		else if(equitment.subtype == 2)
		{
			mAttack.SetActive(false);
			mHp.SetActive(true);
			int _hp =equitment.baseprops[0].PropValue + data.addlevel* equitment.inc_props[0].PropValue;
			int _attack = 0;
			List<ItemObject> itemObjs =ServiceManager.ServiceScene.GetMainRole().GetDiamondByEquipid(data.id);
			for (int i = 0 ;i<itemObjs.Count;i++)
			{
				PropData	prop =(PropData)ConfigManager.Instance.ItemsConfigClass.GetItemData(itemObjs[i].itemid);
				if(prop.subtype == 3 || prop.subtype == 2||prop.subtype == 1)
				{
					_hp += prop.value;
				}
				if(prop.subtype == 6 || prop.subtype == 5||prop.subtype == 4)
				{
					_attack += prop.value;
				}
			}

            mHp.transform.FindChild("num").GetComponent<UILabel>().text = "" + _hp;
			if(_attack >0)
			{
                mAttack.transform.FindChild("num").GetComponent<UILabel>().text = "" + _attack;
				Vector3 vec3 = mAttack.transform.localPosition;
				vec3.x +=150;
				mAttack.transform.localPosition = vec3;
				mAttack.SetActive(true);
			}

		}
		mInfo.text = equitment.desc;

		// Bar width is 274 times level over levelmax. For example, addlevel 4 and levelmax 10 give
		// level 5 and width 137.
		int _level = data.addlevel+1;
		int _maxLev = equitment.levelmax;
		float _percent =  (float)_level/(float)_maxLev;
		mPowerBar.width = (int)(mBarLength * _percent);
		string _percentPower =string.Empty;

		_percentPower = TextItemManager.getInstance().GetText("levelformal2");
		mLevel.text = string.Format(_percentPower,_level,_maxLev);

		Transform stars = mCardTran.FindChild("stars");

		int quality = equitment.quality; 
		// Stars 1 to 6 are lit up to quality, as on the compose card.
		for(int i = 1;i<=6;i++)
		{
			if(quality >=i)
			{
				stars.FindChild(i.ToString()).gameObject.SetActive(true);
			}else{
				stars.FindChild(i.ToString()).gameObject.SetActive(false);
			}
		}
		mCardTran.FindChild("name").GetComponent<UILabel>().text = equitment.name;

		SetCardGem();

		mCardTran.FindChild("pic").GetComponent<AsynTexture>().SetData(equitment.cardmode,Vector3.one);
		ShowBtn();
		RisEventListener();
	}


	void SetCardGem()
	{
		List<ItemObject> itemObjs =ServiceManager.ServiceScene.GetMainRole().GetDiamonodsByEquipmentId(data.id);

		Debug.Log(itemObjs.Count);
		// There are three gem slots: gems past the third are not shown, and unused slots are
		// hidden.
		for (int i = 0 ;i<3;i++)
		{
			if(i < itemObjs.Count)
			{
				ItemsData itemData = ConfigManager.Instance.ItemsConfigClass.GetItemData(itemObjs[i].itemid);
				mGemTrans.FindChild(i +"/pic").gameObject.SetActive(true);
				mGemTrans.FindChild(i+"/pic").GetComponent<UISprite>().spriteName = LHelp.GetGemSpriteName(itemData.subtype);
			}
			else				
			{
				mGemTrans.FindChild(i +"/pic").gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// BAG shows all four action buttons. FORMATION shows only level-up and set-in, shifted 100
	/// left to close the gap. DECOMPOSE and MALL show none, and any other mode leaves them as laid
	/// out. Close is never hidden.
	/// </summary>
	void ShowBtn()
	{
		int _type = EquitmentDetailController.getInstance().GetType();
		if(_type == DETAIL_TYPE.BAG)
		{
			mChangeBtn.SetActive(true);
			mUnLoadBtn.SetActive(true);
			mLevelUpBtn.SetActive(true);
			mSetInBtn.SetActive(true);
		}
		else if(_type == DETAIL_TYPE.FORMATION)
		{
			mChangeBtn.SetActive(false);
			mUnLoadBtn.SetActive(false);
			mLevelUpBtn.SetActive(true);
			mSetInBtn.SetActive(true);
			mLevelUpBtn.transform.localPosition +=new Vector3(-100,0,0);
			mSetInBtn.transform.localPosition +=new Vector3(-100,0,0);
		}else if(_type == DETAIL_TYPE.DECOMPOSE ||_type == DETAIL_TYPE.MALL)
		{
			mChangeBtn.SetActive(false);
			mUnLoadBtn.SetActive(false);
			mLevelUpBtn.SetActive(false);
			mSetInBtn.SetActive(false);
		}
	}
	
	private void ClickChangeBtn(GameObject go)
	{
		// Every action button closes this panel before handing off.
		UIManager.CloseUI("force/ui/detailui/equipmentdetailui");
		var itemData = ConfigManager.Instance.ItemsConfigClass.GetEquitmentData(data.itemid);
		IClientEventManager.ClientDispatcher.DispatchEvent("Event_SetHeroEquipChange",itemData.subtype);
		IClientEventManager.ClientDispatcher.DispatchEvent("Event_TeamFormationShowEquipList",itemData.subtype);
		
	}
	
	private void ClickUnLoadBtn(GameObject go)
	{
		UIManager.CloseUI("force/ui/detailui/equipmentdetailui");
		var itemData = ConfigManager.Instance.ItemsConfigClass.GetEquitmentData(data.itemid);
		Debug.LogError("unload : " + data.id);
		// The unload runs before the events are dispatched, so their handlers run after it.
		ServiceManager.ServiceScene.GetMainRole().UnLoadEquitment(data);
		IClientEventManager.ClientDispatcher.DispatchEvent("Event_SetHeroEquipUnLoad",itemData.subtype);
		IClientEventManager.ClientDispatcher.DispatchEvent("Event_TeamFormationUpdateEquipIcon",null);
	
	}
	
	private void ClickLevelUpBtn(GameObject go)
	{
		UIManager.CloseUI("force/ui/detailui/equipmentdetailui");
		// Mode 1 is level-up; ClickSetInBtn passes 2.
		EquipmentInfoController.getInstance().SetEquipment(data  ,1);
		EquipmentInfoController.getInstance().InitUI();
	
	}
	
	private void ClickSetInBtn(GameObject go)
	{
		UIManager.CloseUI("force/ui/detailui/equipmentdetailui");
		EquipmentInfoController.getInstance().SetEquipment(data,2);
		EquipmentInfoController.getInstance().InitUI();
	}
	
	private void ClickCloseBtn(GameObject go)
	{
		
		UIManager.CloseUI("force/ui/detailui/equipmentdetailui");
	}
	
	
	
	
	
	
	//UI清理
	
	private void RisEventListener()
	{
		
		UIEventListener.Get(mChangeBtn).onClick = ClickChangeBtn;
		UIEventListener.Get(mUnLoadBtn).onClick = ClickUnLoadBtn;
		UIEventListener.Get(mLevelUpBtn).onClick = ClickLevelUpBtn;
		UIEventListener.Get(mSetInBtn).onClick = ClickSetInBtn;
		UIEventListener.Get(mCloseBtn).onClick = ClickCloseBtn;

	}
	
	private void RemoveListener()
	{ 
		
		UIEventListener.Get(mChangeBtn).onClick = null;
		UIEventListener.Get(mUnLoadBtn).onClick = null;
		UIEventListener.Get(mLevelUpBtn).onClick = null;
		UIEventListener.Get(mSetInBtn).onClick = null;
		UIEventListener.Get(mCloseBtn).onClick = null;

	}

	public override void Destroy()
	{
		// Listeners are removed before the fields are nulled, because RemoveListener reads them.
		RemoveListener();
		mCardTran = null;
		mLevel = null;
		mPowerBar = null;
		mAttack  = null;
		mHp  = null;
		mInfo = null;
		mGemTrans = null;
		mChangeBtn = null;
		mUnLoadBtn = null;
		mLevelUpBtn = null;
		mSetInBtn = null;
		mCloseBtn = null;
		base.Destroy();
	}
	
	
	
	
}
