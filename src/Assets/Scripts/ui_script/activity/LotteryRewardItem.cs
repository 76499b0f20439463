/*
 * Builds one draggable reward cell for a lottery panel and opens a detail view when it is clicked.
 * CreatItem stores the reward data and drag limits, then hands off to the base drag-item setup.
 * Init finds the child widgets under ef and picks the icon, frame and stars from the reward's type
 * code, reading item or hero config for types 3 and 4. ShowInfo uses the same type code to choose
 * a detail controller.
 */
using UnityEngine;

public class LotteryRewardItem : UIDragItem
{
	private LotteryItem data;
	private AsynTexture mIcon;
	private UILabel mNum;
	private UISprite mFrame;
	private UISprite mFrameBack;
	public LotteryRewardItem (){}
	public static LotteryRewardItem CreatItem(LotteryItem _data,DragItemData _parameter)
	{
		// The data is stored before CreatDragItem runs, because Init reads it.
		LotteryRewardItem item = new LotteryRewardItem();
		item.mLimit1 = -1.5f;
		item.mLimit2 = 1.5f;
		item.data = _data;
		item.CreatDragItem(_parameter);
		return item;
	}
	public override void Init ()
	{
		base.Init ();
		mIcon = ef.FindChild("pic").GetComponent<AsynTexture>();
		mNum = ef.FindChild("num").GetComponent<UILabel>();
		mFrame = ef.FindChild("frame").GetComponent<UISprite>();
		mFrameBack = ef.FindChild("frameback").GetComponent<UISprite>();
		Transform star = ef.FindChild("star");
		string icon = string.Empty;
		// Type 2 uses a fixed coin icon and quality-3 frames, with no stars. Any type other than
		// 2, 3 or 4 leaves the icon empty and the frames unchanged.
		if(data.type == 2)
		{
			icon = "force/icons/item/coin";
			mFrame.spriteName = LHelp.GetFrameSpriteNameByQuality(3);
			mFrameBack.spriteName = LHelp.GetFrameBackSpriteNameByQuality(3);
			star.gameObject.SetActive(false);
		}
		else if(data.type == 3)
		{
			ItemsData iData = ConfigManager.Instance.ItemsConfigClass.GetItemData(data.itemid);
			icon = iData.icon;
			// Item types 3 and 4 get the piece frame instead of the normal frame.
			if(iData.type == 3 || iData.type == 4)
			{
				mFrame.spriteName = LHelp.GetPieceFrameSpriteNameByQuality(iData.quality);
			}
			else
			{
				mFrame.spriteName = LHelp.GetFrameSpriteNameByQuality(iData.quality);
			}
			mFrameBack.spriteName = LHelp.GetFrameBackSpriteNameByQuality(iData.quality);
			LHelp.SetStarPosition(iData.quality,star,star.childCount,10);
		}
		else if(data.type == 4)
		{
			HeroData hData = ConfigManager.Instance.HeroConfigClass.GetHeroData(data.itemid);
			icon = hData.icon;
			mFrame.spriteName = LHelp.GetFrameSpriteNameByQuality(hData.quality);
			mFrameBack.spriteName = LHelp.GetFrameBackSpriteNameByQuality(hData.quality);
			LHelp.SetStarPosition(hData.quality,star,star.childCount,10);
		}
		// The count label is hidden, but its text is still filled in.
		mNum.gameObject.SetActive(false);
		mNum.text = string.Empty + data.num;
		mIcon.SetData(icon,Vector3.one);
		RisEventListener();
	}
	private void RisEventListener()
	{
		UIEventListener.Get(root).onClick = ShowInfo;
	}
	private void RemoveListener()
	{
		UIEventListener.Get(root).onClick = null;
	}
	
	private void ShowInfo(GameObject go)
	{
		// Type 1 can open a detail view here even though Init gives it no icon. Types 1 and 2 pass
		// the count, and types 3 and 4 pass a config id.
		if(data.type == 2)
		{
			PropDetailController.getInstance().SetType(2);
			PropDetailController.getInstance().SetData(data.num);
			PropDetailController.getInstance().InitUi();
		}
		else if(data.type == 1)
		{
			PropDetailController.getInstance().SetType(3);
			PropDetailController.getInstance().SetData(data.num);
			PropDetailController.getInstance().InitUi();
		}
		else if(data.type == 3)
		{
			ItemsData iData = ConfigManager.Instance.ItemsConfigClass.GetItemData(data.itemid);
			if(iData.type == 2)
			{
				EquitmentDetailController.getInstance().SetType(4);
				EquitmentDetailController.getInstance().SetData(iData.id);
				EquitmentDetailController.getInstance().InitUi();
			}
			else
			{
				PropDetailController.getInstance().SetType(1);
				PropDetailController.getInstance().SetData(iData.id);
				PropDetailController.getInstance().InitUi();
			}
		}
		else if(data.type == 4)
		{
			HeroData hData = ConfigManager.Instance.HeroConfigClass.GetHeroData(data.itemid);
			HeroDetailController.getInstance().SetType(4);
			HeroDetailController.getInstance().SetData(hData.id);
			HeroDetailController.getInstance().InitUi();
		}
	}
	public override void OnDestroy ()
	{
		// Listener removal and reference clearing only happen for spawned items.
		if(isSpawn)
		{
			RemoveListener();
			mIcon = null;
			mNum = null;
		}
		base.OnDestroy ();
	}
}
