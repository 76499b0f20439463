/*
 * Drives one row of the drake-fight reward list: a reward description, two reward icons parsed
 * from the AwardData item string, and a claim button. Whether the button is shown depends on the
 * player's stored grade, and whether it is usable depends on the last claim date and the weekday.
 * Claimed conditions live in the main role as a ';'-joined string, which GetStr mirrors into
 * mStringList. Claiming grants each reward through ServiceManager and records the condition, then
 * re-runs GetStr, SetBtnType and ReSetRewardData so the row reflects the claim.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DrakeItem {
	/// <summary>
	/// Date gate computed in Init; Btn1Click lets a claim through only when this is true and the
	/// condition is not yet in mStringList.
	/// </summary>
	bool isCan = true;
	private GameObject root;
	private int num;
	private UILabel mDengj;
	private AwardData mAwardData;
	private CarbonReward reward;

	private GameObject mBtn1;
	private GameObject mNodc;
	private List<CarbonReward> mrewardList;
	/// <summary>
	/// Today's weekday as 1 (Monday) to 7 (Sunday), set by ChangeNowWeek.
	/// </summary>
	private int mWeek;
	/// <summary>
	/// Conditions already claimed, each held once, loaded from the main role's reward string.
	/// </summary>
	private List<string> mStringList;

	/// <summary>
	/// Copies the arguments into a new row and runs Init at once, so root must already contain the
	/// decs, btns and award children.
	/// </summary>
	public static DrakeItem CreateDrakeItem (int _num, AwardData data, GameObject _root) {
		DrakeItem draeItem = new DrakeItem ();
		draeItem.mAwardData = data;
		draeItem.root = _root;
		draeItem.num = _num;
		draeItem.Init ();
		return draeItem;
	}

	public void Init () {
		mDengj = root.transform.FindChild ("decs/dengj").GetComponent<UILabel> ();

		mBtn1 = root.transform.FindChild ("btns/btn1").gameObject;
		mNodc = root.transform.FindChild ("btns/nodc").gameObject;

		mrewardList = new List<CarbonReward> ();
		mStringList = new List<string> ();

		mDengj.text = mAwardData.decs;
		mBtn1.SetActive (false);
		mNodc.SetActive (true);

		// Stored weekday number and last-claim date string from the main role; the date is
		// compared as text with today's, built below in the same form.
		int num = ServiceManager.ServiceScene.GetMainRole ().GetDrakeLoginTime ();
		string str = ServiceManager.ServiceScene.GetMainRole ().GetDrakeLoginRiqi ();

		DateTime mDate = DateTime.Now;
		string week = mDate.DayOfWeek.ToString ();
		// Built without zero padding (month 3 gives "3", not "03"), so it only matches a stored
		// string written the same way.
		string riqi = mDate.Year + "-" + mDate.Month + "-" + mDate.Day;
		ChangeNowWeek (week, mWeek);

		// Same day as the stored date: claiming is blocked and the button is tinted black.
		if (str == riqi) {
			isCan = false;
			mBtn1.GetComponent<UISprite> ().color = new Color (0, 0, 0);
		} else {
			// Compares today's weekday with the stored one: stored 5 and today 3 gives -2, and
			// equal days give 0, both of which allow the claim. Only when today is later in the
			// week does the code count days since the stored date.
			int num1 = mWeek - num;
			if (num1 < 0) {
				isCan = true;
				mBtn1.GetComponent<UISprite> ().color = new Color (255, 255, 255);
			} else if (num1 == 0) {
				isCan = true;
				mBtn1.GetComponent<UISprite> ().color = new Color (255, 255, 255);
			} else {
				// Parses the stored year-month-day string, so int.Parse throws if it is empty or
				// malformed. The claim is allowed only after more than 7 whole days: 8 days
				// passes, 7 does not.
				string[] mStr = str.Split('-');
				DateTime mdate1 = new DateTime (int.Parse (mStr[0]), int.Parse (mStr[1]), int.Parse (mStr[2]));
				DateTime mdate2 = mDate;
				int x = (mdate2 - mdate1).Days;
				if (x > 7) {
					isCan = true;
					mBtn1.GetComponent<UISprite> ().color = new Color (255, 255, 255);
				} else {
					isCan = false;
					mBtn1.GetComponent<UISprite> ().color = new Color (0, 0, 0);
				}
			}
		}
		// Order matters: GetReward must fill mrewardList before SetData indexes it, and GetStr
		// must load claimed conditions before SetBtnType and ReSetRewardData read mStringList.
		GetReward ();
		SetData ();
		GetStr ();
		SetBtnType ();
		ReSetRewardData ();
		RisEvenListener ();
	}
	private void GetStr () {
		string str = ServiceManager.ServiceScene.GetMainRole ().GetRewardStr ();
		// Splitting on ';' yields empty pieces for leading, trailing or doubled separators; those
		// are skipped, as are repeats.
		string[] mStr = str.Split (';');
		foreach (var _str in mStr) {
			if (_str != string.Empty && !mStringList.Contains (_str)) {
				mStringList.Add (_str);
			}
		}
	}
	private void RisEvenListener () {
		UIEventListener.Get (mBtn1.gameObject).onClick = Btn1Click;
	}
	private void Btn1Click (GameObject go) {
		// Both gates must pass; the same hint is shown whether the date check failed or the
		// condition was already claimed.
		if (isCan == true && !mStringList.Contains (mAwardData.condition)) {
			Confirm ();
		} else {
			MsgHintController.getInstance ().Hint (TextItemManager.getInstance ().GetText ("notimeLingqu"));
		}

	}
	private void Confirm () {
		confirm1 ();
	}
	private void ReSetRewardData () {
		// When the count of claimed conditions reaches the value for the current grade, the cycle
		// resets: grade data returns to 1_3_1, the login time is restamped, and the stored reward
		// string and flags are cleared. For example, grade 2_3 maps to 4, so the reset happens
		// once four or more conditions are recorded.
		int num1 = GetRewardCount ();
		if (mStringList.Count >= num1) {
			ServiceManager.ServiceScene.GetMainRole ().SetRewardDengjiData ("1_3_1");
			//登录时间
			ServiceManager.ServiceScene.GetMainRole ().SetDrakeLoginTime ();
			PlayerPrefs.SetString ("RewardStr", null);
			PlayerPrefs.SetInt ("IsLW", 1);
			ServiceManager.ServiceScene.GetMainRole ().IsReSetAllData = false;
		} else {

		}
	}
	/// <summary>
	/// Maps the first two '_' parts of the grade string onto a fixed ladder from 1_3 (0) to 4_1
	/// (16); within a tier a lower second number ranks higher. Parsing through int drops leading
	/// zeros, so "01_3" still matches 1_3, and unlisted pairs return 0.
	/// </summary>
	private int GetRewardCount () {
		int num = 0;
		string str = ServiceManager.ServiceScene.GetMainRole ().GetRewardDengjiData ();
		string[] mStr = str.Split ('_');
		int gradelv = int.Parse (mStr[0]);
		int gradenum = int.Parse (mStr[1]);
		string flag = gradelv.ToString () + "_" + gradenum.ToString ();
		switch (flag) {
			case "1_3":
				num = 0;
				break;
			case "1_2":
				num = 1;
				break;
			case "1_1":
				num = 2;
				break;
			case "2_4":
				num = 3;
				break;
			case "2_3":
				num = 4;
				break;
			case "2_2":
				num = 5;
				break;
			case "2_1":
				num = 6;
				break;
			case "3_5":
				num = 7;
				break;
			case "3_4":
				num = 8;
				break;
			case "3_3":
				num = 9;
				break;
			case "3_2":
				num = 10;
				break;
			case "3_1":
				num = 11;
				break;
			case "4_5":
				num = 12;
				break;
			case "4_4":
				num = 13;
				break;
			case "4_3":
				num = 14;
				break;
			case "4_2":
				num = 15;
				break;
			case "4_1":
				num = 16;
				break;
		}
		return num;
	}
	private void confirm1 () {
		// Records the condition as claimed before granting, then parses item as ';'-separated
		// "type,id,num" triples.
		string str = mAwardData.item;
		string str1 = mAwardData.condition;

		ServiceManager.ServiceScene.GetMainRole ().SetRewardStr (str1);
		string[] str2 = str.Split (';');
		List<CarbonReward> mList1 = new List<CarbonReward> ();
		foreach (var item in str2) {
			CarbonReward mCarbonReward = new CarbonReward ();
			string[] s = item.Split (',');
			mCarbonReward.type = int.Parse (s[0]);
			mCarbonReward.id = int.Parse (s[1]);
			mCarbonReward.num = int.Parse (s[2]);
			mList1.Add (mCarbonReward);
		}
		string naiem = string.Empty;
		// Type 2 adds coins, 1 adds gold, 3 adds an item by id and 4 adds a hero by id. Each hint
		// is delayed 0.4 s per entry, so the third reward shows after 0.8 s. An unknown type
		// grants nothing and reuses the previous entry's name in its hint.
		for (int i = 0; i < str2.Length; i++) {
			CarbonReward m = mList1[i];

			if (m.type == 2) {
				ServiceManager.AddCoin (m.num);
				naiem = string.Format (TextItemManager.getInstance ().GetText ("coin_formation"), m.num);
			} else if (m.type == 1) {
				ServiceManager.AddGold (m.num);
				naiem = string.Format (TextItemManager.getInstance ().GetText ("gold_formation"), m.num);
			} else if (m.type == 3) {
				ServiceManager.AddItem (m.id, m.num);

				ItemsData mItemData = ConfigManager.Instance.ItemsConfigClass.GetItemData (m.id);
				naiem = mItemData.name;
			} else if (m.type == 4) {
				ServiceManager.AddNPC (m.id);
				HeroData mHeroData = ConfigManager.Instance.HeroConfigClass.GetHeroData (m.id);
				naiem = mHeroData.name;
			}

			string str3 = TextItemManager.getInstance ().GetText ("lottery_hint_get_hint");
			str3 = string.Format (str3, naiem);
			MsgHintController.getInstance ().DelayHint (str3, 0.4f * i);
		}
		// Reloads claimed conditions so the button is relabelled and the reset check counts this
		// claim.
		GetStr ();
		SetBtnType ();
		ReSetRewardData ();
	}
	private void SetBtnType () {
		// Condition and stored grade are both '_'-separated numbers. The button appears when the
		// player's tier is higher, or when the tier is equal and the player's second number is
		// less than or equal to the condition's. For example, player 2_2 against condition 2_3
		// shows it and player 2_4 does not; otherwise mNodc is shown instead.
		string str = mAwardData.condition;
		string[] mStr = str.Split ('_');
		string str1 = ServiceManager.ServiceScene.GetMainRole ().GetRewardDengjiData ();
		string[] mStr1 = str1.Split ('_');
		if (int.Parse (mStr1[0]) > int.Parse (mStr[0])) {
			mBtn1.SetActive (true);
			mBtn1.transform.FindChild ("Label").GetComponent<UILabel> ().text = TextItemManager.getInstance ().GetText ("Lingqu");
			mNodc.SetActive (false);
		} else if (int.Parse (mStr1[0]) == int.Parse (mStr[0])) {
			if (int.Parse (mStr1[1]) <= int.Parse (mStr[1])) {
				mBtn1.SetActive (true);
				mBtn1.transform.FindChild ("Label").GetComponent<UILabel> ().text = TextItemManager.getInstance ().GetText ("Lingqu");
				mNodc.SetActive (false);
			} else {
				mBtn1.SetActive (false);
				mNodc.SetActive (true);
			}
		} else {
			mBtn1.SetActive (false);
			mNodc.SetActive (true);
		}
		// An already claimed condition keeps the button visible but relabels it and tints it
		// black.
		if (mStringList.Contains (mAwardData.condition)) {
			mBtn1.transform.FindChild ("Label").GetComponent<UILabel> ().text = TextItemManager.getInstance ().GetText ("noLingqu");
			mBtn1.GetComponent<UISprite> ().color = new Color (0, 0, 0);
		}
	}
	private void SetData () {
		// Fills exactly two slots, award/0 and award/1, so the item string needs at least two
		// entries or the list indexer throws.
		for (int i = 0; i < 2; i++) {
			Transform go = root.transform.FindChild ("award/" + i);
			AsynTexture icon = go.transform.FindChild ("icon").GetComponent<AsynTexture> ();
			UISprite kuang = go.transform.FindChild ("kuang").GetComponent<UISprite> ();
			UISprite kuangbg = go.transform.FindChild ("kuangbg").GetComponent<UISprite> ();
			Transform star = go.transform.FindChild ("star");
			GameObject effect = go.transform.FindChild ("effect").gameObject;
			UILabel num = go.transform.FindChild ("num").GetComponent<UILabel> ();
			reward = mrewardList[i];
			// Type 2 uses the coin icon at frame quality 3 and type 1 uses the gold icon at
			// quality 6, matching the grant types in confirm1.
			if (reward.type == 2) {
				icon.SetData ("force/icons/item/coin", Vector3.one);
				kuang.spriteName = LHelp.GetFrameSpriteNameByQuality (3);
				kuangbg.spriteName = LHelp.GetFrameBackSpriteNameByQuality (3);
				star.gameObject.SetActive (false);
				num.color = LHelp.GetNameColorByQuality (3);
				num.text = TextItemManager.getInstance ().GetText ("gold") + reward.num;
			} else if (reward.type == 1) {
				icon.SetData ("force/icons/item/gold", Vector3.one);
				kuang.spriteName = LHelp.GetFrameSpriteNameByQuality (6);
				kuangbg.spriteName = LHelp.GetFrameBackSpriteNameByQuality (6);
				star.gameObject.SetActive (false);
				num.color = LHelp.GetNameColorByQuality (6);
				num.text = TextItemManager.getInstance ().GetText ("diamond") + reward.num;
			} else if (reward.type == 3) {
				ItemsData mItemData = ConfigManager.Instance.ItemsConfigClass.GetItemData (reward.id);
				icon.SetData (mItemData.icon, Vector3.one);
				kuang.spriteName = LHelp.GetFrameSpriteNameByQuality (mItemData.quality);
				kuangbg.spriteName = LHelp.GetFrameBackSpriteNameByQuality (mItemData.quality);
				num.color = LHelp.GetNameColorByQuality (mItemData.quality);
				if (reward.num != 0) {
					num.text = mItemData.name + "x" + reward.num;
				} else {
					num.text = mItemData.name;
				}
				// Items of type 2 and all heroes show one star per quality point up to five. The
				// star row shifts left 10 units per missing star, so quality 3 moves it 20 left.
				// Stars are only switched on here, and the shift adds to the current position.
				if (mItemData.type == 2) {
					int xinshu = mItemData.quality;
					for (int j = 0; j < 5; j++) {
						if (xinshu > j) {
							star.FindChild (j.ToString ()).gameObject.SetActive (true);
						}

					}
					Vector3 mpos = star.localPosition;
					mpos.x -= (5 - xinshu) * 10;
					star.localPosition = mpos;
					star.gameObject.SetActive (true);
				} else {
					star.gameObject.SetActive (false);
				}

			} else if (reward.type == 4) {
				HeroData mHeroData = ConfigManager.Instance.HeroConfigClass.GetHeroData (reward.id);
				icon.SetData (mHeroData.icon, Vector3.one);
				kuang.spriteName = LHelp.GetFrameSpriteNameByQuality (mHeroData.quality);
				kuangbg.spriteName = LHelp.GetFrameBackSpriteNameByQuality (mHeroData.quality);
				num.color = LHelp.GetNameColorByQuality (mHeroData.quality);
				num.text = mHeroData.name;
				int xinshu = mHeroData.quality;
				for (int j = 0; j < 5; j++) {
					if (xinshu > j) {
						star.FindChild (j.ToString ()).gameObject.SetActive (true);
					}

				}
				Vector3 mpos = star.localPosition;
				mpos.x -= (5 - xinshu) * 10;
				star.localPosition = mpos;
				star.gameObject.SetActive (true);
			}
		}
	}
	/// <summary>
	/// Same "type,id,num" format as confirm1; each piece needs three comma fields or parsing
	/// throws.
	/// </summary>
	private void GetReward () {
		string str = mAwardData.item;
		string[] str2 = str.Split (';');
		foreach (var item in str2) {
			string[] s = item.Split (',');
			CarbonReward mCarbonReward = new CarbonReward ();
			mCarbonReward.type = int.Parse (s[0]);
			mCarbonReward.id = int.Parse (s[1]);
			mCarbonReward.num = int.Parse (s[2]);
			mrewardList.Add (mCarbonReward);
		}

	}
	/// <summary>
	/// Maps the English DayOfWeek name to 1–7 with Monday as 1, writing the result into mWeek.
	/// </summary>
	private void ChangeNowWeek (string flag, int week) {
		switch (flag) {
			case "Monday":
				mWeek = 1;
				break;
			case "Tuesday":
				mWeek = 2;
				break;
			case "Wednesday":
				mWeek = 3;
				break;
			case "Thursday":
				mWeek = 4;
				break;
			case "Friday":
				mWeek = 5;
				break;
			case "Saturday":
				mWeek = 6;
				break;
			case "Sunday":
				mWeek = 7;
				break;
		}
	}
	/// <summary>
	/// Called from the owning panel's Destroy; the listener is removed first, while mBtn1 is still
	/// set.
	/// </summary>
	public void OnDestroy () {
		RemoveListener ();
		root = null;
		num = 0;
		mDengj = null;
		mAwardData = null;
		reward = null;
		mBtn1 = null;
		mNodc = null;
	}
	private void RemoveListener () {
		if (mBtn1 != null) {
			UIEventListener.Get (mBtn1.gameObject).onClick = null;
		}

	}
}
