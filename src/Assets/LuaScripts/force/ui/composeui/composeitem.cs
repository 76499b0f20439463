/*
 * A drag-list entry for one compose recipe. On Init it shows the hero or item name from config. It
 * then matches each material in data.mStuffs against the player's owned heroes or items, keeps the
 * results in mStuffs, and shows the tag only when the combined state allows. SelectItem and
 * CancelItem toggle the highlight and IsShow. A click on an unselected entry asks
 * ComposeController to switch to this recipe's index.
 */
using UnityEngine;
using System.Collections.Generic;
public class ComposeItem : UIDragItem {
	
	public ComposeData data;
	public int type;
	private UILabel mName;
	private GameObject mTag;
	private GameObject mLight;
    public  List<StuffStateData> mStuffs ;
	public bool IsShow ;
	public bool IsContent;
	public int State;
    public ComposeItem()
    {
    }
	
	public static ComposeItem CreatItem(int type,ComposeData _data,DragItemData _parameter)
	{

		// Init reads data and type, so both are assigned before CreatDragItem is called.
		ComposeItem mItem = new ComposeItem();
		mItem.data = _data;
		mItem.type = type;
		mItem.CreatDragItem(_parameter);
		return mItem; 
	}
	
	public override void Init()
	{
		base.Init();
		mName = ef.FindChild("name").GetComponent<UILabel>();
		mTag = ef.FindChild("tag").gameObject;
		mLight = ef.FindChild("light").gameObject;
		mLight.SetActive(false);
		// CheckContent toggles mTag, so it runs only after the children have been found.
		CheckContent();
		if(type == 0)
		{
			HeroData _data = ConfigManager.Instance.HeroConfigClass.GetHeroData(data.id);
			if(_data == null)
			{
				Debug.LogError(" id :" + data.id);
			}
			mName.text = _data.name;
			
			
			
		}else if(type == 1)
		{
			ItemsData _data = ConfigManager.Instance.ItemsConfigClass.GetItemData(data.id);
			if(_data == null)
			{
				Debug.LogError(" requir :" + data.id);
			}
			mName.text = _data.name;
			
		}
		
		RisEventListener();
		
	}
	public void CancelItem()
	{
		IsShow = false;
		mLight.SetActive(false);
	}

	public void SelectItem()
	{
		IsShow = true;
		mLight.SetActive(true);
	}
	/// <summary>
	/// Builds one StuffStateData per required material and folds the results into State and
	/// IsContent. State starts at IsGet and IsContent at true, so an empty material list leaves the
	/// tag shown.
	/// </summary>
	public void CheckContent()
	{
		IsContent = true;
		State = StuffType.IsGet;
	
		mStuffs =new List<StuffStateData>();
		
		for(int i = 0 ;i<data.mStuffs.Count;i++)
		{
			StuffStateData _data = new StuffStateData();
			_data.type = type; 
			_data.id = data.mStuffs[i].id;
			_data.gettype = data.mStuffs[i].type;
			
			_data.state = StuffType.UnGet;
			if(_data.type == 0)
			{
				List<NpcObject> heros = ServiceManager.ServiceScene.GetMainRole().GetHeros();
				foreach(NpcObject tmpHeroObj in heros)
				{
					// When several owned heroes share the id, the last one in the list sets both
					// the state and herodata.
					if(tmpHeroObj.npcId != _data.id)	continue;
					
					if(tmpHeroObj.isFormation == 0)
					{
						_data.state = StuffType.IsGet;
					}
					else
					{
						_data.state = StuffType.IsFormation;
					}
					_data.herodata =tmpHeroObj;

				}
			}else if (_data.type == 1)
			{
				List<ItemObject> heros = ServiceManager.ServiceScene.GetMainRole().GetItemsByType(2);
				foreach(ItemObject tmpHeroObj in heros)
				{
					if(tmpHeroObj.itemid != _data.id)	continue;
					if(tmpHeroObj.equipheroid == 0)
					{
						_data.state = StuffType.IsGet;
					}
					else
					{
						_data.state = StuffType.IsEquip;
					}
					_data.equitdata =tmpHeroObj;
					
				}
			}
			// Once IsContent turns false, no branch runs again and State freezes. Trace: materials
			// [IsFormation, UnGet] give State IsFormation, then UnGet with IsContent false.
			// Materials [IsGet, IsEquip] give IsGet, then IsEquip with IsContent still true. Any
			// material that comes after an IsEquip clears IsContent.
			if(IsContent && _data.state == StuffType.UnGet && State == StuffType.IsGet) {State =StuffType.UnGet  ;IsContent = false ;}
		
			else if(IsContent && State == StuffType.IsGet) {State = _data.state;Debug.LogError("State");}
        else if (IsContent && State == StuffType.IsEquip) { IsContent = false; }
			else if(IsContent && _data.state == StuffType.UnGet && State == StuffType.IsFormation) {State =StuffType.UnGet  ;IsContent = false ;}
			
			mStuffs.Add(_data);
	}
		
		if(IsContent)
		{
			
			mTag.SetActive(true);	
			
		}else
		{

			mTag.SetActive(false);
		}
	}
	private void ClickComposeItemEvent(GameObject go)
	{
		// A click on the entry that is already selected is ignored.
		if(IsShow )
		{
			return;
		}
		ComposeController.getInstance().DispatchEvent("ChangeHeroData",data.index);
	}
	private void RisEventListener()
	{
		UIEventListener.Get(root).onClick = ClickComposeItemEvent;
	}
	private void RemoveListener()
	{
		UIEventListener.Get(root).onClick = null;
	}
	public override void OnDestroy()
	{
		RemoveListener();
		base.OnDestroy();
	}
}
