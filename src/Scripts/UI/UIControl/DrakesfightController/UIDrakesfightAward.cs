/*
 * Drake-fight reward panel. InitUI finds the scroll view, close button and current-grade widgets,
 * creates one DrakeItem row per AwardData from the drakefight award config, and shows the player's
 * grade as a tier name, a level word and up to three stars. The rows are kept in drakeItemList so
 * Destroy can tear each one down before the panel itself.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIDrakesfightAward : UIBase {
	private UIScrollView mScrollView;
	private UIScrollBar mScrollBar;
	private UILabel mgradLabel;
	private GameObject mItem;
	private Transform mItemTrans;
	private List<DrakeItem> drakeItemList;
	private GameObject mClose;

	private GameObject mdangq;
	private UILabel mGrade;
	private UILabel mGradenum;
	private UISprite[] mStars;

	bool mIsInit;

	public UIDrakesfightAward () {

	}

	public override void OnInit () {
		base.OnInit ();
		InitUI ();
	}
	private void InitUI () {
		mScrollView = transform.FindChild ("content/CC/ItemList").GetComponent<UIScrollView> ();
		base.SetSortOrder (mScrollView.GetComponent<UIPanel> ());
		mScrollBar = transform.FindChild ("content/CC/content/scrollbar").GetComponent<UIScrollBar> ();
		mScrollBar.value = 0f;
		mItem = transform.FindChild ("content/CC/item").gameObject;
		mItemTrans = transform.FindChild ("content/CC/ItemList/UIGrid");
		mClose = transform.FindChild ("content/CC/content/bg/close").gameObject;

		mdangq = transform.FindChild ("content/CC/dangq").gameObject;
		mGrade = transform.FindChild ("content/CC/dangq/dengji").GetComponent<UILabel> ();
		mGradenum = transform.FindChild ("content/CC/dangq/dengji/Label").GetComponent<UILabel> ();
		mStars = new UISprite[3];
		mStars[0] = transform.FindChild ("content/CC/dangq/stars/1").GetComponent<UISprite> ();
		mStars[1] = transform.FindChild ("content/CC/dangq/stars/2").GetComponent<UISprite> ();
		mStars[2] = transform.FindChild ("content/CC/dangq/stars/3").GetComponent<UISprite> ();
		// The list must exist before InitAwardItem adds rows to it.
		drakeItemList = new List<DrakeItem> ();
		InitAwardItem ();
		SetGradeStarData (mGrade, mGradenum, mStars);
		RisEvenListener ();
	}
	/// <summary>
	/// Reads the grade string as tier_level_stars. Tier 1–4 picks the name and how many star
	/// sprites are visible (1, 2, 3, 3), level 1–5 picks the number word, and the third part
	/// colours that many stars white while the rest stay black. For example, "2_3_1" shows huangjin
	/// and san with two stars, only the first lit. Values out of range leave labels unchanged, and
	/// fewer than three parts makes indexing throw.
	/// </summary>
	private void SetGradeStarData (UILabel grade, UILabel gradenum, UISprite[] mStartNum) {
		mStartNum[0].color = new Color (0, 0, 0);
		mStartNum[1].color = new Color (0, 0, 0);
		mStartNum[2].color = new Color (0, 0, 0);
		string str = ServiceManager.ServiceScene.GetMainRole ().GetDengjiData ();
		string[] mStr = str.Split ('_');
		//quality
		if (mStr[0] == "1") {
			grade.text = TextItemManager.getInstance ().GetText ("baiyin");
			mStartNum[0].gameObject.SetActive (true);
			mStartNum[1].gameObject.SetActive (false);
			mStartNum[2].gameObject.SetActive (false);
		} else if (mStr[0] == "2") {
			grade.text = TextItemManager.getInstance ().GetText ("huangjin");
			mStartNum[0].gameObject.SetActive (true);
			mStartNum[1].gameObject.SetActive (true);
			mStartNum[2].gameObject.SetActive (false);
		} else if (mStr[0] == "3") {
			grade.text = TextItemManager.getInstance ().GetText ("baijin");
			mStartNum[0].gameObject.SetActive (true);
			mStartNum[1].gameObject.SetActive (true);
			mStartNum[2].gameObject.SetActive (true);
		} else if (mStr[0] == "4") {
			grade.text = TextItemManager.getInstance ().GetText ("zuanshi");
			mStartNum[0].gameObject.SetActive (true);
			mStartNum[1].gameObject.SetActive (true);
			mStartNum[2].gameObject.SetActive (true);
		} else {

		}

		//lv
		if (mStr[1] == "1") {
			gradenum.text = TextItemManager.getInstance ().GetText ("yi");
		} else if (mStr[1] == "2") {
			gradenum.text = TextItemManager.getInstance ().GetText ("er");
		} else if (mStr[1] == "3") {
			gradenum.text = TextItemManager.getInstance ().GetText ("san");
		} else if (mStr[1] == "4") {
			gradenum.text = TextItemManager.getInstance ().GetText ("si");
		} else if (mStr[1] == "5") {
			gradenum.text = TextItemManager.getInstance ().GetText ("wu");
		} else {

		}

		switch (mStr[2]) {
			case "0":

				break;
			case "1":
				mStartNum[0].color = new Color (255, 255, 255);
				break;
			case "2":
				mStartNum[0].color = new Color (255, 255, 255);
				mStartNum[1].color = new Color (255, 255, 255);
				break;
			case "3":
				mStartNum[0].color = new Color (255, 255, 255);
				mStartNum[1].color = new Color (255, 255, 255);
				mStartNum[2].color = new Color (255, 255, 255);
				break;
		}
	}
	private void RisEvenListener () {
		UIEventListener.Get (mClose.gameObject).onClick = ClickBtn;
	}
	private void ClickBtn (GameObject go) {
		UIManager.CloseUI ("force/ui/drakesfight/uiDrakesFightAward");
	}

	private void InitAwardItem () {

		List<AwardData> mDataList = ConfigManager.Instance.DrakefightAwardConfigClass.GetAllAwardData ();
		for (int i = 0; i < mDataList.Count; i++) {

			// Rows are spaced 130 units apart starting at y = 100, so row 2 sits at -160. Each
			// clone is named by its index and parented under the grid before DrakeItem looks up
			// its children.
			int num1 = 130;
			GameObject go = GameObject.Instantiate<GameObject> (mItem);
			go.SetActive (true);
			go.name = i.ToString ();
			Vector3 pos = new Vector3 (0, (100 + -i * num1), 0);

			go.transform.parent = mItemTrans;
			go.transform.localPosition = pos;
			go.transform.localScale = Vector3.one;
			DrakeItem mItem1 = DrakeItem.CreateDrakeItem (i, mDataList[i], go);
			drakeItemList.Add (mItem1);

		}
		// The bottom marker moves 110 units down per row after the first, so 5 rows put it at
		// -440.
		mItemTrans.FindChild ("btm").localPosition = new Vector3 (0, (mDataList.Count - 1) * -110, 0);

	}
	public override void Destroy () {
		// Each row clears its own button listener before the base panel teardown.
		for (int i = 0; i < drakeItemList.Count; i++) {
			drakeItemList[i].OnDestroy ();
		}
		base.Destroy ();
		RemoveListener ();
	}
	private void RemoveListener () {
		UIEventListener.Get (mClose.gameObject).onClick = null;
	}
}
