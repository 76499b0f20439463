/*
 * Drag-list card for one owned hero on the drake-fight formation screen. Init re-reads the hero
 * from the main role by id, then fills the quality frame, power digits, name, stars and portrait
 * from the hero config. The card listens for drakeFight_position to learn the chosen slot. Its
 * button moves this hero into that slot and announces the move with drakeFight_1, and tapping the
 * card opens the hero detail view.
 */
using UnityEngine;
using System.Collections.Generic;
public class DrakesItem : UIDragItem {
	private GameObject mFormationBtn;
	private Transform mStarTrans;
	private UILabel mName;
	private NpcObject babydata;
	private int position;

	public static DrakesItem CreatItem (NpcObject mBabyShopData, DragItemData _DragItemData) {
		DrakesItem _Item = new DrakesItem ();
		_Item.babydata = mBabyShopData;
		_Item.CreatDragItem (_DragItemData);
		return _Item;
	}

	public override void Init () {
		base.Init ();
		mFormationBtn = ef.FindChild ("btn").gameObject;
		mStarTrans = ef.FindChild ("stars");
		mName = ef.FindChild ("name").GetComponent<UILabel> ();
		// Replaces the passed object with the one the main role returns for the same npcId, so
		// formation calls below use that object.
		babydata = ServiceManager.ServiceScene.GetMainRole ().GetBabyNpcbyID (babydata.npcId);
		HeroData heroData = ConfigManager.Instance.HeroConfigClass.GetHeroData (babydata.npcId);
		Transform mProductObj = ef.FindChild ("bg");
		UISprite mProductQuality = mProductObj.FindChild ("centre").GetComponent<UISprite> ();
		mProductQuality.spriteName = LHelp.GetQualityCentreSpriteName (heroData.quality);
		int mAttach = ServiceManager.ServiceScene.GetMainRole ().GetHeroAttack (babydata);
		int mHp = ServiceManager.ServiceScene.GetMainRole ().GetHeroHp (babydata);
		int score = LHelp.GetHeroPower (mAttach, mHp);
		Transform mSprite = ef.FindChild ("power/num");
		UISprite[] mUiSprite = new UISprite[5];
		mUiSprite[0] = mSprite.FindChild ("4").GetComponent<UISprite> ();
		mUiSprite[1] = mSprite.FindChild ("3").GetComponent<UISprite> ();
		mUiSprite[2] = mSprite.FindChild ("2").GetComponent<UISprite> ();
		mUiSprite[3] = mSprite.FindChild ("1").GetComponent<UISprite> ();
		mUiSprite[4] = mSprite.FindChild ("0").GetComponent<UISprite> ();
		// Pads the power display to five digit sprites, shifting the row left 17 units per missing
		// digit: a score of 840 has 3 digits, so the row sits at x = -34. x is reset to 0 first so
		// the shift does not accumulate.
		int zero = 5 - score.ToString ().Length;
		Vector3 gjPos = mSprite.localPosition;
		gjPos.x = 0;
		gjPos.x = gjPos.x - zero * 17;
		mSprite.localPosition = gjPos;
		LHelp.SetFightPowerNum ("gj", LabelHelp.ParseNum (score), mUiSprite);
		mName.text = heroData.name;
		int xingshu = heroData.quality;
		// Stars 1 to 6 are switched on up to the hero's quality and off above it.
		for (int i = 1; i <= 6; i++) {
			if (xingshu >= i) {
				mStarTrans.FindChild (i.ToString ()).gameObject.SetActive (true);
			} else {
				mStarTrans.FindChild (i.ToString ()).gameObject.SetActive (false);
			}
		}
		ef.FindChild ("pic").GetComponent<AsynTexture> ().SetData (heroData.modelicon, Vector3.one);

		RisEventListener ();
	}
	private void RisEventListener () {
		UIEventListener.Get (mFormationBtn).onClick = FormationEvent;
		UIEventListener.Get (root).onClick = ShowFormationInfo;
		IClientEventManager.ClientDispatcher.AddEventListener ("drakeFight_position", Getposition);
	}
	private void Getposition (object obj) {
		// The payload must be a boxed int or the cast throws; position stays 0 until the first
		// event arrives.
		position = (int)obj;
	}
	private void RemoveListener () {
		UIEventListener.Get (mFormationBtn).onClick = null;
		UIEventListener.Get (root).onClick = null;
		IClientEventManager.ClientDispatcher.RemoveEventListener ("drakeFight_position", Getposition);
	}

	private void ShowFormationInfo (GameObject go) {
		HeroDetailController.getInstance ().SetType (3);
		HeroDetailController.getInstance ().SetData (babydata);
		HeroDetailController.getInstance ().InitUi ();
	}

	private void FormationEvent (GameObject go) {
		// Every hero whose isDrakeFormation equals the target slot is taken off first, so the slot
		// holds only this hero afterwards.
		List<NpcObject> mListNpc = ServiceManager.ServiceScene.GetMainRole ().GetDrakeFormationNpc ();
		for (int i = 0; i < mListNpc.Count; i++) {
			if (mListNpc[i].isDrakeFormation == position) {
				ServiceManager.ServiceScene.GetMainRole ().SetDrakeFormationOff (mListNpc[i]);
			}
		}
		ServiceManager.ServiceScene.GetMainRole ().SetDrakeFormationOn (babydata, position);
		IClientEventManager.ClientDispatcher.DispatchEvent ("drakeFight_1", babydata);
	}

	public override void OnDestroy () {
		// Cleanup runs only when isSpawn is set; removing the event listener stops a destroyed
		// card from receiving position events.
		if (isSpawn) {
			RemoveListener ();
			mFormationBtn = null;
			mStarTrans = null;
			babydata = null;
			mName = null;
		}
		base.OnDestroy ();
	}

}
