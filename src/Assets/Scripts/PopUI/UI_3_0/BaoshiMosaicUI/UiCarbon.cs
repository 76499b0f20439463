/*
 * Drives a chapter-selection screen with two tracks, normal (type 0) and super (type 1). Each
 * track is a set of chapter prefabs, loaded on demand from per-chapter resource paths and cached
 * by chapter index. UICarbon builds the chapter the player has reached on each track and switches
 * tracks with ChangePanel. It pages between chapters with a cross-fade: GotoChapter starts it, and
 * OnUpdate advances it through ChangeChapter until the outgoing page is invisible; while it runs,
 * isChangeChapter blocks the track and arrow buttons. CarbonChapter wraps one chapter instance:
 * Open fills its section icons, stars and star rewards once from the player's mission data, and
 * UICarbon copies that reward list and star total into the shared bottom bar.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class UICarbon : UITop  {

	Transform mNormalChapters;
	Transform mSuperChapters;

	GameObject mReturn;
	GameObject mLeft;
	GameObject mRight;
	GameObject mNromalBtn;
	GameObject mSuperBtn;
	GameObject mNextBtn;
	GameObject mXinShou;
	GameObject mSuperSkill;
	GameObject mJiJiTe;
	GameObject mSkill;
	GameObject mBaoshi;
	/// <summary>
	/// Width of the star bar when every star is earned; SetRewardDisplay scales it by the earned
	/// fraction, e.g. 5 of 12 stars gives (int)(502*5/12) = 209.
	/// </summary>
	public float StarBarLength = 502;

	GameObject mNromalBtnEffect;
	GameObject mSuperBtnEffect;

	Transform mRewardTrans;
	UISprite mStarBar;
	UILabel mSrarNum;

	public Dictionary<int, CarbonChapter> NormalChapters ;
	public Dictionary<int, CarbonChapter> SuperChapters;
	CarbonChapter mPreNormalChapter;
	CarbonChapter mPreSuperChapter;
	/// <summary>
	/// Both limits are overwritten from mission config in InitUI, so these initial values hold only
	/// until then.
	/// </summary>
	int NormalChapterMax=3;
	int SuperChapterMax = 3;

	/// <summary>
	/// Chapter index currently displayed on each track. GotoChapter updates it as soon as a fade
	/// starts, not when the fade ends.
	/// </summary>
	int currentNormalChapter;
	int currentSupterChapter;

	/// <summary>
	/// Highest chapter the player has reached on each track. The arrows never page past it, so
	/// later, locked chapters are never instantiated from this screen.
	/// </summary>
	int currentNormalChapterMax;
	int currentSupterChapterMax;
	/// <summary>
	/// Starts at -1 so the first ChangePanel call, with 0 or 1, is not skipped by its same-page
	/// early return.
	/// </summary>
	int currentPage=-1;

	/// <summary>
	/// Callbacks that OnUpdate invokes on every call; AddTask keeps each delegate at most once.
	/// </summary>
	List<VoidDelegate> mTaskList=new List<VoidDelegate>();

	/// <summary>
	/// Chapter index to prefab path, per track. CreatChapter indexes these directly, so a chapter
	/// index with no entry throws KeyNotFoundException.
	/// </summary>
	Dictionary<int,string> mNLevelPaths;
	Dictionary<int,string> mSLevelPaths;

	public override void OnInit ()
	{
		base.OnInit ();
		// The path maps must exist before InitUI, because InitUI fills them and immediately builds
		// chapters from them.
		mNLevelPaths=new Dictionary<int, string>();
		mSLevelPaths=new Dictionary<int, string>();
		InitUI ();
	}
	/// <summary>
	/// Registers prefab paths for chapters 1 to 7 of each track. Dictionary.Add throws on a
	/// duplicate key, so this must run only once per instance.
	/// </summary>
	void StartPreLoad()
	{
		mNLevelPaths.Add(1,"force/ui/gamelevelui/chapter/chapter1");
		mNLevelPaths.Add(2,"force/ui/gamelevelui/chapter/chapter2");
		mNLevelPaths.Add(3,"force/ui/gamelevelui/chapter/chapter3");
		mNLevelPaths.Add(4,"force/ui/gamelevelui/chapter/chapter4");
		mNLevelPaths.Add(5,"force/ui/gamelevelui/chapter/chapter5");
		mNLevelPaths.Add(6,"force/ui/gamelevelui/chapter/chapter6");
		mNLevelPaths.Add(7,"force/ui/gamelevelui/chapter/chapter7");

		mSLevelPaths.Add(1,"force/ui/gamelevelui/schapter/chapter1");
		mSLevelPaths.Add(2,"force/ui/gamelevelui/schapter/chapter2");
		mSLevelPaths.Add(3,"force/ui/gamelevelui/schapter/chapter3");
		mSLevelPaths.Add(4,"force/ui/gamelevelui/schapter/chapter4");
		mSLevelPaths.Add(5,"force/ui/gamelevelui/schapter/chapter5");
		mSLevelPaths.Add(6,"force/ui/gamelevelui/schapter/chapter6");
		mSLevelPaths.Add(7,"force/ui/gamelevelui/schapter/chapter7");
	}
	void InitUI()
	{
		// Paths are registered first, and the widgets are found before any chapter is built,
		// because CreatChapter and ChangePanel depend on both.
		StartPreLoad ();
		mLeft=transform.FindChild ("content/LC/left").gameObject;
		mRight=transform.FindChild ("content/RC/right").gameObject;

		mNormalChapters=transform.FindChild ("content/CC/normal");
		mSuperChapters=transform.FindChild ("content/CC/super");

		mNromalBtn=transform.FindChild ("content/CB/bottom/btns/btn01").gameObject;
		mSuperBtn=transform.FindChild ("content/CB/bottom/btns/btn02").gameObject;
		mXinShou=transform.FindChild ("content/CB/bottom/btns/btn06").gameObject;
		mSuperSkill=transform.FindChild ("content/CB/bottom/btns/btn05").gameObject;
		mJiJiTe=transform.FindChild ("content/CB/bottom/btns/btn04").gameObject;
		mSkill=transform.FindChild ("content/CB/bottom/btns/btnskill").gameObject;
		mBaoshi=transform.FindChild ("content/CB/bottom/btns/btnbaoshi").gameObject;
		mNextBtn=transform.FindChild ("content/CB/bottom/btns/btn03").gameObject;
		mNromalBtnEffect=mNromalBtn.transform.FindChild("light").gameObject;
		mSuperBtnEffect=mSuperBtn.transform.FindChild("light").gameObject;

		mRewardTrans=transform.FindChild("content/CB/bottom/points/reward");
		mStarBar=transform.FindChild("content/CB/bottom/points/power/bar").GetComponent<UISprite>();
		mSrarNum=transform.FindChild("content/CB/bottom/points/star/num").GetComponent<UILabel>();

		NormalChapterMax=ConfigManager.Instance.MissionConfigClass.GetMaxChapter();
		SuperChapterMax=ConfigManager.Instance.SMissionConfigClass.GetMaxChapter();

		NormalChapters=new Dictionary<int, CarbonChapter>();
		SuperChapters=new Dictionary<int, CarbonChapter>();
		mRewards=new List<RewardBox> ();
		// Returns the player's progress on a track as [chapter, section]. The reached chapter
		// becomes both the displayed chapter and the paging limit.
		List<int> list=ServiceManager.ServiceScene.GetMainRole().GetMissionChapterSection(0);
		currentNormalChapter = list[0];
		currentNormalChapterMax =list[0];
		int section=list[1];
		int carbontype = FightManager.GetInstance().GetCarbonType();

		// The bottom bar has four reward slots, named reward1 to reward4. SetRewardDisplay fills
		// as many as the chapter has rewards and clears the rest.
		for(int i=1;i<=4;i++)
		{
			Transform mRewardBox=mRewardTrans.FindChild("reward"+i);

			RewardBox reward =  RewardBox.CreatReward(null,mRewardBox.gameObject);
			mRewards.Add (reward);
		}
        Debug.LogError("currentNormalChapter" + currentNormalChapter);
		// Opening the chapter fills its reward list, which ChangePanel reads through
		// mPreNormalChapter below.
		CarbonChapter chapter= GetChpater(0,currentNormalChapter);
		chapter.Open();
		mPreNormalChapter=chapter;

		list=ServiceManager.ServiceScene.GetMainRole().GetMissionChapterSection(1);
		currentSupterChapter = list[0];
		currentSupterChapterMax =list[0];
		section=list[1];
		CarbonChapter superchpater= GetChpater(1,currentSupterChapter);
		superchpater.Open ();
        Debug.LogError(superchpater.transform.gameObject.activeSelf);
		mPreSuperChapter=superchpater;
		// The carbon type reported by FightManager picks the track shown first. This call always
		// runs, because currentPage is still -1.
		ChangePanel (carbontype);
		RisEventListener ();

		ShowChargeBtn();
	}


	/// <summary>
	/// Hides each gift button whose purchase-count check against the configured purchase limit
	/// fails.
	/// </summary>
	void CheckGiftBtn(object ob)
	{

		if(!ServiceManager.ServiceScene.GetMainRole().CheckGiftShopOverCount("1001",ConfigManager.Instance.ChargeShopConfigClass.GetChargeShopData (1001).Ipurchnum))
		{
			mXinShou.SetActive(false);
		}
		if(!ServiceManager.ServiceScene.GetMainRole().CheckGiftShopOverCount("1028",ConfigManager.Instance.ChargeShopConfigClass.GetChargeShopData (1028).Ipurchnum))
		{
			mSuperSkill.SetActive(false);
		}
		if(!ServiceManager.ServiceScene.GetMainRole().CheckGiftShopOverCount("1029",ConfigManager.Instance.ChargeShopConfigClass.GetChargeShopData (1029).Ipurchnum))
		{
			mJiJiTe.SetActive(false);
		}
	}

	/// <summary>
	/// Hides the skill and gem buttons when their GameConfig flags are off.
	/// </summary>
	void ShowChargeBtn()
	{
		if(!GameConfig.GetChargeBtn(0,2))
		{
			mSkill.gameObject.SetActive(false);
		}
		if(!GameConfig.GetChargeBtn(0,3))
		{
			mBaoshi.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Returns the cached chapter for type 0 or 1, or builds and caches it on first request.
	/// Chapters built here start closed; any other type returns null.
	/// </summary>
	public CarbonChapter GetChpater(int type,int chapterindex)
	{
		if(type==0)
		{


			if(NormalChapters.ContainsKey(chapterindex))
			{

				return NormalChapters[chapterindex];
			}
			else
			{
				return CreatChapter(mNormalChapters,type,chapterindex,NormalChapters);
			}


		}
		else if(type==1)
		{
			if(SuperChapters.ContainsKey(chapterindex))
			{
				return SuperChapters[chapterindex];
			}
			else
			{
				return CreatChapter(mSuperChapters,type,chapterindex,SuperChapters);
			}

		}
		return null;
	}
	/// <summary>
	/// Instantiates the chapter prefab under its track container and resets its local transform so
	/// it sits at the container's origin. It names the instance by its index, wraps it with the
	/// player's mission data, closes it and caches it. Adding an index that is already cached
	/// throws, so callers go through GetChpater.
	/// </summary>
	CarbonChapter CreatChapter(Transform parent,int type,int chapterindex,Dictionary<int ,CarbonChapter> list)
	{

		string path=string.Empty;
		if (type==0)
		{
			path=mNLevelPaths[chapterindex];
		}
		else if (type==1)
		{
			path=mSLevelPaths[chapterindex];
		}
		// The resource path doubles as the resource name passed to GetRes.
		string name =path;
		UnityEngine.Object obj =  IResManager.Instance.GetRes(path,name);
		GameObject temp=GameObjectTool.Instantiate(obj);
		temp.transform.parent = parent;
		temp.transform.localScale=Vector3.one;
		temp.transform.localPosition=Vector3.zero;
		temp.transform.localRotation=Quaternion.identity;
		temp.name=chapterindex+"";

		UserMission mission= ServiceManager.ServiceScene.GetMainRole().GetUserMission(type,chapterindex);
		CarbonChapter chapter=CarbonChapter.CreatChapter(mission,temp);
		chapter.Close();
		list.Add(chapterindex,chapter);
		return chapter;
	}

	/// <summary>
	/// Shows one track's container, lights its button, refreshes the bottom bar from that track's
	/// last fully shown chapter, then updates the arrows. Asking for the page already shown does
	/// nothing.
	/// </summary>
	public void ChangePanel(int index)
	{
		if(currentPage==index)
		{
			return;
		}

		if(index==0)
		{
			mNormalChapters.gameObject.SetActive(true);
			mSuperChapters.gameObject.SetActive(false);
			mSuperBtnEffect.SetActive(false);
			mNromalBtnEffect.SetActive(true);
			SetRewardDisplay(mPreNormalChapter);
		}
		else if(index==1)
		{
			mNormalChapters.gameObject.SetActive(false);
			mSuperChapters.gameObject.SetActive(true);
			
			mNromalBtnEffect.gameObject.SetActive(false);
			mSuperBtnEffect.gameObject.SetActive(true);
			SetRewardDisplay(mPreSuperChapter);
		}
		currentPage=index;
		CheckLeftRightBtn ();
	}

	void RisEventListener()
	{
		UIEventListener.Get (mLeft).onClick = OnClickLeftChapter;
		UIEventListener.Get (mRight).onClick = OnClickRightChapter;
		UIEventListener.Get (mNromalBtn).onClick = OnClickNormalBtn;
		UIEventListener.Get (mSuperBtn).onClick = OnClickSuperBtn;
		UIEventListener.Get (mNextBtn).onClick = OnClickNextBtn;
		UIEventListener.Get (mXinShou).onClick = OnClickXinShouBtn;
		UIEventListener.Get (mSuperSkill).onClick = OnClickSuperSkillBtn;
		UIEventListener.Get (mJiJiTe).onClick = OnClickJiJiTeBtn;
		UIEventListener.Get (mSkill).onClick = OnClickSkillBtn;
		UIEventListener.Get (mBaoshi).onClick = OnClickBaoshiBtn;
			
		
	}

	/// <summary>
	/// Gift buttons: if the purchase-count check fails, a hint showing the configured purchase
	/// limit appears and the shop stays closed; otherwise the gift shop opens at that tab.
	/// </summary>
	void OnClickXinShouBtn(GameObject go)
	{
		if(!ServiceManager.ServiceScene.GetMainRole().CheckGiftShopOverCount("1001",ConfigManager.Instance.ChargeShopConfigClass.GetChargeShopData (1001).Ipurchnum))
		{
			MsgHintController.getInstance().Hint("该礼包只能购买"+ConfigManager.Instance.ChargeShopConfigClass.GetChargeShopData (1001).Ipurchnum+"次");
			return;
		}
		GiftShoppingController.getInstance().SetGiftShopTab(1001);
		GiftShoppingController.getInstance().InitUI();
	}


	void OnClickJiJiTeBtn(GameObject go)
	{
		if(!ServiceManager.ServiceScene.GetMainRole().CheckGiftShopOverCount("1029",ConfigManager.Instance.ChargeShopConfigClass.GetChargeShopData (1029).Ipurchnum))
		{
			MsgHintController.getInstance().Hint("该礼包只能购买"+ConfigManager.Instance.ChargeShopConfigClass.GetChargeShopData (1029).Ipurchnum+"次");
			return;
		}
		GiftShoppingController.getInstance().SetGiftShopTab(1029);
		GiftShoppingController.getInstance().InitUI();
	}
	void OnClickSuperSkillBtn(GameObject go)
	{
		if(!ServiceManager.ServiceScene.GetMainRole().CheckGiftShopOverCount("1028",ConfigManager.Instance.ChargeShopConfigClass.GetChargeShopData (1028).Ipurchnum))
		{
			MsgHintController.getInstance().Hint("该礼包只能购买"+ConfigManager.Instance.ChargeShopConfigClass.GetChargeShopData (1028).Ipurchnum+"次");
			return;
		}
		GiftShoppingController.getInstance().SetGiftShopTab(1028);
		GiftShoppingController.getInstance().InitUI();
	}
	/// <summary>
	/// Unlike the gift buttons above, the skill and gem buttons open their shop tabs with no
	/// purchase check.
	/// </summary>
	void OnClickSkillBtn(GameObject go)
	{
		GiftShoppingController.getInstance().SetGiftShopTab(1028);
		GiftShoppingController.getInstance().InitUI();
	}
	void OnClickBaoshiBtn(GameObject go)
	{
		GiftShoppingController.getInstance().SetGiftShopTab(1010);
		GiftShoppingController.getInstance().InitUI();
	}

	void RemoveListener()
	{
		UIEventListener.Get (mLeft).onClick = null;
		UIEventListener.Get (mRight).onClick = null;
		UIEventListener.Get (mNromalBtn).onClick = null;
		UIEventListener.Get (mSuperBtn).onClick = null;
		UIEventListener.Get (mXinShou).onClick = null;
		UIEventListener.Get (mSuperSkill).onClick = null;
		UIEventListener.Get (mJiJiTe).onClick = null;
		UIEventListener.Get (mSkill).onClick = null;
		UIEventListener.Get (mBaoshi).onClick = null;
	}

	void OnClickNormalBtn(GameObject go)
	{
		// Track switching is ignored mid-fade, so the fade always finishes on the track that
		// started it.
		if(isChangeChapter)
		{
			return ;
		}
		ChangePanel (0);
	}

	void OnClickSuperBtn(GameObject go)
	{

		if(isChangeChapter)
		{
			return;
		}
		ChangePanel(1);
	}
	/// <summary>
	/// Starts the player's furthest reached section of the current track, not the chapter being
	/// viewed, passing currentPage as the track type.
	/// </summary>
	void OnClickNextBtn(GameObject go)
	{
		//开始挑战 （正常挑战）
		int nFirst = 0;
		List<int> list = ServiceManager.ServiceScene.GetMainRole().GetMissionChapterSection(currentPage);
		CarbonMissionController.getInstance().SetClickCarbonInfo(list[0] ,list[1],currentPage,nFirst);
		TeamFormationControllerNew.GetInstance().SetType(2);
		TeamFormationControllerNew.GetInstance().InitUI();
	}
	void OnClickReturnMain(GameObject go)
	{
		UIManager.CloseUI("force/ui/gamelevelui/gamelevelsui");
	}
	
	/// <summary>
	/// The left arrow targets the current chapter minus one. The move is dropped when the target is
	/// below 1 or above the reached maximum, e.g. chapter 3 with a maximum of 5 goes to 2, and
	/// chapter 1 stays put.
	/// </summary>
	void OnClickLeftChapter(GameObject go)
	{
		if(isChangeChapter)
		{
			return ;
		}
		int chapter = 0;
		int chaptermax =0; 
		if(currentPage==0)
		{
			chapter = currentNormalChapter-1;
			chaptermax = currentNormalChapterMax;
		}
		else if(currentPage==1)
		{
			chapter = currentSupterChapter-1;
			chaptermax = currentSupterChapterMax;
		}
		if(chapter <1 || chapter>chaptermax)
		{
			return ;
		}
		GotoChapter(chapter);
		CheckLeftRightBtn();
	}
	void OnClickRightChapter(GameObject go)
	{
	
		if(isChangeChapter)
		{
			return ;
		}
		int chapter = 0;
		int chaptermax = 0;
		if(currentPage ==0)
		{
			// For example, on chapter 5 with a reached maximum of 5 the target 6 fails the range
			// check below.
			chapter = currentNormalChapter + 1;
			chaptermax = currentNormalChapterMax;
		}
		else if(currentPage==1)
		{
			chapter = currentSupterChapter + 1; 
			chaptermax = currentSupterChapterMax;
		}
		if(chapter<1 || chapter>chaptermax)
		{
			return ;
		}
		GotoChapter(chapter);
		CheckLeftRightBtn();
	}

	/// <summary>
	/// Sets arrow visibility from the displayed chapter. On chapter 1 the left arrow hides, and the
	/// right arrow shows only if more than one chapter is reached. At or beyond the maximum the
	/// right arrow hides. Anywhere else both show. The activeSelf checks avoid redundant SetActive
	/// calls.
	/// </summary>
	void CheckLeftRightBtn()
	{
		int chapter = 0;
		int chaptermax = 0;
		if(currentPage ==0 )
		{
			chapter = currentNormalChapter; 
			chaptermax = currentNormalChapterMax;
		}
		else if(currentPage ==1)
		{
			chapter = currentSupterChapter; 
			chaptermax = currentSupterChapterMax;
		}
		if(chapter==1)
		{
			if(mLeft.activeSelf)
			mLeft.SetActive(false);
			
			if(chaptermax==1)
			{
				if(mRight.activeSelf)
				{
					mRight.SetActive(false);
				}
			}
			else
			{
				if(!mRight.activeSelf)
				{
					mRight.SetActive(true);
				}
			}
		}
		else if(chapter >= chaptermax)
		{
			if(!mLeft.activeSelf)
			{
				mLeft.SetActive(true);
			}
			if(mRight.activeSelf)
			{
				mRight.SetActive(false);
			}
		}
		else
		{
			if(!mLeft.activeSelf)
			{
				mLeft.SetActive(true);
			}
			if(!mRight.activeSelf)
			{
				mRight.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Runs queued tasks and advances any running fade. The fade is driven by Time.deltaTime, so it
	/// moves only as often as this method is called.
	/// </summary>
	public void OnUpdate()
	{
		if(mTaskList.Count!=0)
		{
			for(int i=0;i<mTaskList.Count;i++)
			{
				mTaskList[i].Invoke();
			}
		}
		if(isChangeChapter)
		{
			ChangeChapter();
		}
	}
	void AddTask(VoidDelegate call)
	{
		if(mTaskList.Contains(call))
		{
			return;
		}
		else
		{
			mTaskList.Add(call);
		}
	}
	void RemoveTask(VoidDelegate call)
	{
		if(mTaskList.Contains(call))
		{
			mTaskList.Remove(call);
		}
	}
	bool isChangeChapter;
	UIWidget page1;
	UIWidget page2;
	/// <summary>
	/// Builds or fetches the target chapter (page1) and grabs the currently shown one (page2)
	/// before the current index changes. It then shows page1 at half alpha and sets the flag that
	/// makes OnUpdate run the fade. The target is closed first, so its section clicks are ignored
	/// until ChangeChapter opens it. On the super track it is reopened at once, which fills its
	/// data immediately.
	/// </summary>
	public void GotoChapter(int chapter)
	{
		if(currentPage==0 )
		{
			CarbonChapter team1 = GetChpater(currentPage, chapter);
			team1.Close();
			page1= team1.transform.GetComponent<UIWidget>();
			// This has to be read before currentNormalChapter is overwritten, otherwise page2
			// would be the target itself.
			page2= GetChpater(currentPage, currentNormalChapter).transform.GetComponent<UIWidget>();

			currentNormalChapter=chapter;
		}
		else if(currentPage==1)
		{
			CarbonChapter team1 = GetChpater(currentPage, chapter);
			team1.Close();
			team1.Open();
			page1= team1.transform.GetComponent<UIWidget>();
			page2= GetChpater(currentPage, currentSupterChapter).transform.GetComponent<UIWidget>();

			currentSupterChapter=chapter;
		}

		page1.alpha=0.5f;
		page1.gameObject.SetActive(true);
	
		isChangeChapter=true;
	}

	/// <summary>
	/// Each call raises page1's alpha by 2 per second and lowers page2's by 3 per second. Starting
	/// from 0.5 and 1, page2 reaches zero after about a third of a second. Then both alphas snap to
	/// their final values, page2 is hidden, the flag clears, and the new chapter is opened,
	/// recorded as the track's last shown chapter and pushed to the bottom bar.
	/// </summary>
	void ChangeChapter()
	{
		if(page2.alpha>0)
		{
			page1.alpha+=Time.deltaTime*2;
			page2.alpha-=Time.deltaTime*3;
		}
		else
		{
			page1.alpha=1;
			page2.alpha=0;

			page2.gameObject.SetActive(false);
			isChangeChapter=false;
			CarbonChapter temp= null;
			if(currentPage==0)
			{
				temp = GetChpater(currentPage, currentNormalChapter);
				mPreNormalChapter=temp;
			}
			else if(currentPage==1)
			{
				temp = GetChpater(currentPage, currentSupterChapter);
				mPreSuperChapter=temp ;
			}	
			// Open also fills the chapter's data the first time, so its reward list is ready for
			// SetRewardDisplay.
			temp.Open();
			SetRewardDisplay(temp);
		}
	}
	
	List<RewardBox> mRewards;

	/// <summary>
	/// Copies the chapter's star rewards into the four slots and shows the chapter's star total,
	/// counting 3 possible stars per recorded section. For example, sections with 3, 2, 0 and 0
	/// stars show "5/12". A chapter with no stars earned hides the bar instead of drawing it at
	/// zero width.
	/// </summary>
	void SetRewardDisplay(CarbonChapter chapter)
	{
		List<StarRewardState> rewardList= chapter.mRewardList;
		for(int i=0;i<mRewards.Count;i++)
		{

			if( i < rewardList.Count)
			{
				mRewards[i].SetData( rewardList[i]);
			}
			else
			{
				mRewards[i].SetData(null);
			}

		}
		int total=0;
		int maxtotal = 0;

		for(int i=0;i<chapter.mMission.sections.Count;i++)
		{
			total +=chapter.mMission.sections[i].star;
			maxtotal +=3;
		}
		float percent = (float)total/(float)maxtotal;
		if(percent==0)
		{
			mStarBar.gameObject.SetActive(false);
		}
		else
		{
			if(!mStarBar.gameObject.activeSelf)
			{
				mStarBar.gameObject.SetActive(true);
			}
			mStarBar.width=(int)(StarBarLength*percent);
		}
		mSrarNum.text=total+"/"+maxtotal;
	}

	public override void Destroy ()
	{
		mReturn=null;
		mLeft=null;
		mRight=null;
		base.Destroy ();
	}
}
/// <summary>
/// Wraps one instantiated chapter prefab together with the player's mission record for it.
/// isActive, set by Open and Close, gates the section click handlers; Inited makes the section
/// display and reward list build only once.
/// </summary>
public class CarbonChapter
{
	public GameObject root;
	public Transform transform; 
	public Transform mSubTrans;
	
	public	UserMission mMission;
	
	public bool isActive;
	public  Transform mArrowTrans;
	public bool Inited=false;
	public List<StarRewardState> mRewardList;
	public static CarbonChapter CreatChapter(UserMission mission,GameObject model)
	{
		CarbonChapter temp=new CarbonChapter();
		temp.mMission=mission;
		
		temp.root=model;
		temp.transform=model.transform;
		temp.Init();
		return temp;
	}
	
	/// <summary>
	/// Finds the levels and arrow children and creates an empty reward list; the list is filled by
	/// InitCarbonData on the first Open.
	/// </summary>
	void Init()
	{
		mSubTrans=transform.FindChild("levels");
		mArrowTrans=transform.FindChild("arrow");
		mRewardList= new List<StarRewardState>();
	}

	/// <summary>
	/// On the first call only, sets the chapter name from config. It then gives each section child,
	/// named "1" to childCount, a state (1 cleared, 2 current, 3 locked, 4 boss), a sprite, a click
	/// handler and up to three stars, and finally builds the reward list.
	/// </summary>
	void InitCarbonData()
	{
		if(!Inited)
		{
			Inited = true;

			int chapter = 1;
			if(mMission!=null)
				chapter=mMission.chapter ;


			// The player's reached chapter and section on this chapter's track, used to decide
			// which sections are cleared, current or locked.
			List<int> list = ServiceManager.ServiceScene.GetMainRole().GetMissionChapterSection(mMission.type);
			int chaptermax = list[0];
			int sectionmax = list[1];
			
			if(mMission.type==0)
			{
				NMissionData nmission =  ConfigManager.Instance.MissionConfigClass.GetMissionData( chapter);
				transform.FindChild("name").GetComponent<UILabel>().text=nmission.name;
			}
			else if(mMission.type ==1 )
			{
				SMissionData smission = ConfigManager.Instance.SMissionConfigClass.GetMissionData(chapter);
				transform.FindChild("name").GetComponent<UILabel>().text=smission.name;
			}
			
			// Children are found by name, so the levels node must hold children named with
			// consecutive numbers starting at 1.
			for(int i=1;i<= mSubTrans.childCount;i++)
			{
				string tastname=i+"";
				Transform child=mSubTrans.FindChild(tastname);
				
				UISprite sprt=child.FindChild("pic").GetComponent<UISprite>();
				int state=0;
				int star=0;
				int bossState = 0;
				SubMissionData subMission;
				if(mMission.type ==0)
				{
					subMission=ConfigManager.Instance.MissionConfigClass.GetSubMissionData(chapter ,i);
				}
				else
				{
					subMission=ConfigManager.Instance.SMissionConfigClass.GetSubMissionData(chapter ,i);
				}
				bossState = subMission != null ? subMission.isBoss : 0;
				if(subMission == null)
				{
					Debug.LogError(" have no :"+chapter+"  "+ i);
				}
				// Example with progress at chapter 2, section 3: every section of chapter 1 is
				// cleared. In chapter 2, sections 1 and 2 are cleared, 3 is current and 4 onward
				// are locked. All of chapter 3 is locked.
				if(chapter > chaptermax )
				{
					//锁住
					state=3;
					star = 0;
					UIEventListener.Get(child.gameObject).onClick =OnClickShowLockCarbon;
				}
				else if(chapter < chaptermax )
				{
					state=1;
					star = mMission.sections[i-1].star;
					UIEventListener.Get(child.gameObject).onClick = OnClickShowCarbonInfo;
				}
				else if(chapter == chaptermax)
				{
					star =0;
					if(sectionmax > i)
					{
						state= 1;
						UIEventListener.Get(child.gameObject).onClick = OnClickShowCarbonInfo;
						star = mMission.sections[i-1].star;
					}
					else if(sectionmax == i )
					{
						// The current section may have no stored record yet, in which case it
						// shows no stars.
						if(i<=mMission.sections.Count)
						{
							star = mMission.sections[i-1].star;
						}
						else
						{
							star = 0;
						}
						state=2;
						UIEventListener.Get(child.gameObject).onClick = OnClickShowCarbonInfo;
					}
					else 
					{
						state = 3;
						UIEventListener.Get(child.gameObject).onClick =OnClickShowLockCarbon;
						star = 0;
					}
				}
				
				// Arrow "arrow(i-1)" links section i-1 to section i, so a locked section dims the
				// arrow leading into it.
				if(state ==3 && i > 1)
				{
					mArrowTrans.FindChild("arrow"+(i-1)).GetComponent<UIWidget>().alpha=0.5f;
				}
				// The boss flag only changes the look. The click handler chosen above is kept, so
				// a locked boss section still shows the locked hint.
				if(bossState == 1)
				{
					state = 4;
				}
				if(state==4)
				{
					sprt.spriteName="chapter04";
					child.FindChild("boss").gameObject.SetActive(true);
					child.FindChild("num").gameObject.SetActive(false);
				}
				else if(state==2)
				{
					sprt.spriteName="chapter03";
					child.FindChild("cicle").gameObject.SetActive(true);
					child.FindChild("tag").gameObject.SetActive(true);
				}
				else if(state==1)
				{
					sprt.spriteName="chapter02";
				}
				else if(state==3)
				{
					
					sprt.spriteName="chapter01";
				}
				
				// Child star j is shown when j does not exceed the earned stars, so 2 stars shows
				// star1 and star2.
				for(int j=1;j<4;j++)
				{
					string starname="star"+j;
					if(j <= star)
					{
						child.FindChild(starname).gameObject.SetActive(true);
					}
					else
					{
						child.FindChild(starname).gameObject.SetActive(false);
					}
				}
			}
			// Built after the section display, so mRewardList is filled before UICarbon reads it
			// after Open.
			SetRewardData();
		}
	}
	/// <summary>
	/// Creates one StarRewardState for each configured reward of this chapter. Each one carries the
	/// chapter's earned star total and maximum (3 per section), its claim state, its index and the
	/// chapter and track.
	/// </summary>
	void SetRewardData()
	{
		List<StarReward> rewardlist=null;
		if(mMission.type==0)
		{
			rewardlist= ConfigManager.Instance.MissionConfigClass.GetChapterReward( mMission.chapter);
		}
		else if(mMission.type==1)
		{
			rewardlist= ConfigManager.Instance.SMissionConfigClass.GetChapterReward( mMission.chapter);
		}
		else
		{
			Debug.LogError("get reward data fail mission type :"+mMission.type);
		}
		// Reads the mission fresh from the player, not from the cached mMission.
		UserMission mission=ServiceManager.ServiceScene.GetMainRole().GetUserMission(mMission.type,mMission.chapter);
		int total = 0;
		int totalmax = 0;
		int count = mission.sections.Count;
		for(int i =0; i < mission.sections.Count;i ++)
		{
			total +=mission.sections[i].star;
			totalmax +=3;
		}
		count = rewardlist.Count;
		for(int i=0;i < rewardlist.Count;i++)
		{
			
			StarRewardState state =new StarRewardState();
			state.state=GetMissionStarRewardState(mission,rewardlist[i].starnum,rewardlist[i].index);
			state.rewarddata=rewardlist[i];
			state.starnums = total;
			state.starmaxnums = totalmax;
			state.chapter = mission.chapter;
			state.type = mission.type;
			state.index = rewardlist[i].index;
			mRewardList.Add(state);
		}
	}
	/// <summary>
	/// award_geted holds underscore-separated flags, looked up by the reward's index. Any nonzero
	/// flag returns 3 (claimed). A zero flag returns 1 when the reward needs more stars than the
	/// chapter's total, otherwise 2. For example, "0_1_0" at index 1 gives 3, and index 0 needing 9
	/// stars with 6 earned gives 1.
	/// </summary>
	public int GetMissionStarRewardState(UserMission mission ,int stars,int index)
	{
		int state=0;
		int total=0;
		for(int i=0;i<mission.sections.Count;i++)
		{
			total+=mission.sections[i].star;
		}
		string[] array=mission.award_geted.Split('_');
		state=int.Parse(array[index]);
		if(state==0)
		{
			if(stars > total )
			{
				return  1;
			}
			else
			{
				return 2;
			}
		}
		//领取
		return 3;
	}
	/// <summary>
	/// Ignored while the chapter is closed, including during the fade. The section number comes
	/// from the child's name, and the stars passed along are that section's record, or 0 if there
	/// is none.
	/// </summary>
	void OnClickShowCarbonInfo(GameObject go)
	{
		if(!isActive)
		{
			return ;
		}
		int section=int.Parse(go.name);
		int chapter = mMission.chapter;
		int type = mMission.type;
		Debug.LogError("chapterType:"+type);
		CarbonMissionController.getInstance().SetClickCarbonInfo(chapter,section,type,section<=mMission.sections.Count?mMission.sections[section-1].star:0);
		TeamFormationControllerNew.GetInstance().SetType(2);
		TeamFormationControllerNew.GetInstance().InitUI();
	}
	
	void OnClickShowLockCarbon(GameObject go)
	{
		if(!isActive)
		{
			return;
		}
		// The hint text comes from the text table under a fixed key.
		string msg = TextItemManager.getInstance().GetText("carbon_reward_secion_locked");
		MsgHintController.getInstance().Hint(msg);
		Debug.LogError("lock secenechapter:"+mMission.chapter+"section :"+go.name);
	}
	/// <summary>
	/// Close and Open toggle both the instance and the isActive gate that the click handlers check.
	/// </summary>
	public void Close()
	{
		isActive=false;
		root.SetActive (false);
	}
	
	public void Open()
	{
		isActive=true;
		root.SetActive (true);
		InitCarbonData ();
	}
	
	public void OnUpdate()
	{
	}
	
	void RisEventListener()
	{
	}
	
	void RemoveListener()
	{
	}

	/// <summary>
	/// Destroys the instance and drops the references, so the wrapper must not be used afterwards.
	/// </summary>
	public void OnDestory()
	{
		GameObjectTool.Destroy (root);
		root = null;
		transform = null;
		mSubTrans = null;
		mMission = null;
	} 
}
