/*
 * Keeps one lazily created controller for the star-up screen, holding a type code, an NpcObject or
 * ItemObject, and an OK callback. SetNpcdata or SetItemdata stores these before the screen reads
 * them through the getters, and ClickOK runs the stored callback if there is one. Each setter
 * replaces the type and callback but leaves the other data field as it was.
 */
using UnityEngine;

/// <summary>
/// 恭喜获得之 升星
/// </summary>
public class UpStarController : IController
{
	UpStarController()
	{
	}

	private static UpStarController _self = null;
	public static UpStarController getInstance()
	{
		if (_self == null)
		{
			_self = new UpStarController();
		}
		
		return _self;
	}
	
	public override int GetAnchor()
	{
		return 4;
	}
	
	//为true则该界面会放入singleUI的栈中
	public override bool GetPop()
	{
		return true;
	}
	
	public override int GetPopEffect()
	{
		return 1;
	}
	
	public override UnityEngine.Vector3 GetOffset()
	{
		return Vector3.zero;
	}
	public override string GetUIPath()
	{
		return "force/ui/growupui/upstar";
	}
	
	public void InitUI()
	{
		if (GetUIInited) 
		{
			return;
		}
		UIUpStar ui = new UIUpStar();
		base.InitUI(ui);
	}
	public void ClickOK()
	{
		if (mOnClick != null)
		{
			mOnClick();
		}
	}

	public int type;
	public NpcObject npcdata;
	public ItemObject itemdata;

	public VoidDelegate mOnClick;


	/// <summary>
	/// 玩家领取新手礼包界面: 设置卡牌数据模板
	/// </summary>
	public void SetNpcdata(int _type, NpcObject _data,VoidDelegate _onClick)
	{
		type = _type;
		npcdata = _data;
		mOnClick = _onClick;
	}
	
	public NpcObject GetNpcdata()
	{
		// The log reads npcdata.id, so SetNpcdata must have supplied a non-null object first.
		Debug.Log("get :"+npcdata.id);
		return npcdata;
	}
	
	public ItemObject GetItemObject()
	{
		// The log reads itemdata.itemid, so SetItemdata must have supplied a non-null object
		// first.
		Debug.Log("get :"+itemdata.itemid);
		return itemdata;
	}
	
	public int GetType()
	{
		return type;
	}
	
	public void SetItemdata(int _type, ItemObject _data,VoidDelegate _onClick)
	{
		Debug.Log("set :"+_type );
		type = _type;
		itemdata = _data;
		mOnClick = _onClick;
	}

	public override void DestroyUI()
	{
		base.DestroyUI();
	}
	
}
