/*
 * Builds the points leaderboard panel. It loads all configured rank entries, appends an entry for
 * the local player built from the controller's pass count and time, sorts the list, and then finds
 * the player's 1-based position by reference. That position decides the top rank badge (digit
 * sprites, or a "no rank" label above 50) and the starting scroll bar value. CreateItem then makes
 * up to 50 row objects from a template. Destroy unhooks the close button and tears the rows down.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIIntegralRank : UIBase
{
	private UIScrollView mScrollView;
	private UIScrollBar mScrollBar;
	private Transform mUigrid;
	private GameObject mRankItem;
	private GameObject mCloseBtn;
	/// <summary>
	/// The local player's own entry. It is added to the config list and found again by reference
	/// after sorting, so it must stay the same object.
	/// </summary>
	private RankData mRankData;

	private Transform mRankNum;
	private UISprite mMyRankSprite;
	private UISprite mJia;
	private UISprite[] mNum;
	private UILabel mNorank;
	/// <summary>
	/// 1-based position of mRankData in the sorted list; it stays 0 if the entry is not found.
	/// </summary>
	private int mImyRank ;

	private List<RankData> mRankDataList;
	private List<IntegralRank> mIntegralRankList;

	/// <summary>
	/// Raw pass count and time for the player, copied into mRankData.
	/// </summary>
	private rankpassnumtime mRankdata;

	public UIIntegralRank()
	{
	}
	
	public override void OnInit()
	{
		base.OnInit();
		
		InitUI();
	}
	
	private void InitUI()
	{
		mScrollView = transform.FindChild("content/CC/content/itemlist").GetComponent<UIScrollView>();
		SetSortOrder(mScrollView.panel);
		
		mScrollBar = transform.FindChild("content/CC/content/dropdown").GetComponent<UIScrollBar>();
		mScrollBar.value = 0;
		mUigrid = mScrollView.transform.FindChild("uigrid");
		mRankItem = transform.FindChild("content/CC/content/item").gameObject;
		mCloseBtn = transform.FindChild("content/CC/content/bg/btn/closebtn").gameObject;
		mRankDataList = new List<RankData>();
		mIntegralRankList = new List<IntegralRank>();

		mRankNum = transform.FindChild("content/CC/content/top/num");
		mNorank = transform.FindChild("content/CC/content/top/label").GetComponent<UILabel>();
		mMyRankSprite = mRankNum.FindChild("sprite").GetComponent<UISprite>();
		mJia = mRankNum.FindChild("jia").GetComponent<UISprite>();
		mNum = new UISprite[3];
		mNum[0] = mRankNum.FindChild("0").GetComponent<UISprite>();
		mNum[1] = mRankNum.FindChild("1").GetComponent<UISprite>();
		mJia.gameObject.SetActive(false);

		// The player's entry is appended to the config list, so both the sort and the row creation
		// include the player.
		mRankDataList = ConfigManager.Instance.RankConfigClass.GetAllRankData();
		mRankData = new RankData();
		mRankdata = new rankpassnumtime();
		mRankdata = IntegralRankController.getInstance().GetRamkData();
		mRankData.id = 123456;
		mRankData.name = ServiceManager.ServiceScene.GetMainRole().GetName();
		mRankData.passnum = mRankdata.passnum;
		mRankData.time = mRankdata.time;
		mRankData.rankchange = 1;
		
		mRankDataList.Add(mRankData);
		
		RankOrder();

		// Compares by reference, so a config entry with equal values is never taken for the
		// player.
		for(int i=0; i < mRankDataList.Count; i++)
		{
			if(mRankDataList[i] == mRankData)
			{
				mImyRank = i+1;
			}
		}

		// Positions past 50 get no row in the list, so the badge is replaced by the "norank" text.
		if(mImyRank > 50)
		{
			mRankNum.gameObject.SetActive(false);
			mNorank.gameObject.SetActive(true);
			string mImyRankS = TextItemManager.getInstance().GetText("norank");
			mNorank.text = mImyRankS;
		}
		else
		{
			mNorank.gameObject.SetActive(false);
			mJia.gameObject.SetActive(false);
			SetNum("RANK", LabelHelp.ParseNum(mImyRank));
			// One-digit ranks move the badge to x = -10 and its sprite to y = 335.
			if(mImyRank.ToString().Length == 1)
			{
				mRankNum.localPosition = new Vector3(-10, 0f, 0f);
				mMyRankSprite.transform.localPosition = new Vector3(0f, 335f, 0f); 
			}

			// Ranks 1–4 keep the list at the top and ranks 48–50 at the bottom. In between, the
			// value grows by 1/42 per rank after subtracting 4, 5 or 6 depending on the band. For
			// example, rank 10 gives 6/42 ≈ 0.143 and rank 30 gives 25/42 ≈ 0.595.
			if(mImyRank <= 50)
			{
				if(mImyRank >= 0 && mImyRank <= 4)
				{
					mScrollBar.value = 0;
				}
				else if(mImyRank >= 48 && mImyRank <= 50)
				{
					mScrollBar.value = 1;
				}
				else if(mImyRank <= 20)
				{
					mScrollBar.value = 0.023809524f * (mImyRank-4);
				}
				else if(mImyRank <= 35)
				{
					mScrollBar.value = 0.023809524f * (mImyRank-5);
				}
				else 
				{
					mScrollBar.value = 0.023809524f * (mImyRank-6);
				}

			}
		}

		CreateItem();
		RisEventListener();
	}
	
	/// <summary>
	/// Walks the digit sprites from index 1 down to 0, hiding each one whose digit parses to zero
	/// and stopping at the first nonzero digit. The second loop names only the sprites still
	/// active, as head plus digit.
	/// </summary>
	private void SetNum(string head, NumHelp num)
	{
		for(int i = 1; i >= 0; i --)
		{
			if(int.Parse(num.nums[i]) == 0)
			{
				mNum[i].gameObject.SetActive(false);
			}
			else
			{
				break;
			}
		}
		
		for(int i = 0; i <= 1; i++)
		{
			
			if(mNum[i].gameObject.activeSelf)
			{
				mNum[i].spriteName = head + num.nums[i];
			}
		}
	}

	/// <summary>
	/// Rows sit 65 units apart, so row i is at y = -65·i, while the "btm" marker goes at -(n-1)·60.
	/// With 50 rows the last row is at -3185 and the marker at -2940.
	/// </summary>
	private void CreateItem()
	{
		// Only the first 50 sorted entries get rows, matching the 50-rank cutoff used for the
		// badge.
		if(mRankDataList.Count >= 50)
		{
			for (int i = 0; i < 50; i++)
			{
				GameObject itemObj = Object.Instantiate(mRankItem) as GameObject;
				itemObj.SetActive(true);
				itemObj.name = i + string.Empty;
				Vector3 pos = new Vector3(0, -65 * i, 0);
				itemObj.transform.parent = mUigrid;
				itemObj.transform.localPosition = pos;
				itemObj.transform.localScale = Vector3.one;
				IntegralRank item = IntegralRank.CreateRecommend2(i, mRankDataList[i], itemObj);
				mIntegralRankList.Add(item);
			}
			mUigrid.FindChild("btm").localPosition = new Vector3(0f, -(50-1)*60, 0f);
		}
		else
		{
			for(int i = 0; i < mRankDataList.Count; i++)
			{
				GameObject itemObj = Object.Instantiate(mRankItem) as GameObject;
				itemObj.SetActive(true);
				itemObj.name = i + string.Empty;
				Vector3 pos = new Vector3(0, - 65 * i, 0);
				itemObj.transform.parent = mUigrid;
				itemObj.transform.localPosition = pos;
				itemObj.transform.localScale = Vector3.one;
				IntegralRank item = IntegralRank.CreateRecommend2(i, mRankDataList[i], itemObj);
				mIntegralRankList.Add(item);
			}
			mUigrid.FindChild("btm").localPosition = new Vector3(0f, -(mRankDataList.Count-1)*60, 0f);
		}
	}
	
	/// <summary>
	/// In-place bubble sort: higher passnum comes first, and on equal passnum the smaller time
	/// comes first. Each outer pass shrinks the range by one because the last slot of the previous
	/// pass is settled.
	/// </summary>
	private void RankOrder()
	{
		RankData data = null;
		for(int i = mRankDataList.Count; i > 0; i--)
		{
			for(int j = 0; j < i-1; j++)
			{
				if(mRankDataList[j].passnum < mRankDataList[j+1].passnum)
				{
					data = mRankDataList[j];
					mRankDataList[j] = mRankDataList[j + 1];
					mRankDataList[j + 1] = data;
				}

				// Runs after the passnum swap, so it compares the pair as it stands after that
				// swap.
				if(mRankDataList[j].passnum == mRankDataList[j+1].passnum)
				{
					if(mRankDataList[j].time > mRankDataList[j + 1].time)
					{
						data = mRankDataList[j];
						mRankDataList[j] = mRankDataList[j + 1];
						mRankDataList[j + 1] = data;
					}
				}
			}
		}
	}
	

	private void RisEventListener()
	{
		UIEventListener.Get(mCloseBtn.gameObject).onClick = CloseBtn;
	}
	
	private void RemoveListener()
	{
		UIEventListener.Get(mCloseBtn.gameObject).onClick = null;
	}
	
	private void CloseBtn(GameObject go)
	{
		// Closes the panel by its resource path.
		UIManager.CloseUI("force/ui/integralrank/integralrank");
	}
	
	/// <summary>
	/// Unhooks the click handler first, then calls OnDestroy on every row item before dropping the
	/// references.
	/// </summary>
	public override void Destroy()
	{
		RemoveListener();
		
		mRankItem = null;
		mCloseBtn = null;
		mRankData = null;
		
		mRankNum = null;
		mMyRankSprite = null;
		mUigrid = null;
		mNum = null;
		
		mRankDataList = null;
		for(int i = 0; i < mIntegralRankList.Count; i++)
		{
			mIntegralRankList[i].OnDestroy();
			mIntegralRankList[i] = null;
		}
		
		base.Destroy();
	}
	
}
