/*
 * Drives a VIP screen that holds a horizontal strip of VIP entries. The strip pages 1200 local
 * units at a time, with buttons or a swipe. When Event_ShowGetHeroPanel fires, the screen plays a
 * hero-card reveal. Init must run first: it finds the child objects, registers a VipMono for
 * particle effects, creates the entries and only then attaches listeners to them. The reveal is a
 * chain of delayed calls. ShowGetHeroPanel schedules Show after 1.2 s and CloseHint after 3.5 s.
 * CloseHint then either fires the event again or grants the missing sign-in rewards and restores
 * the strip. Destroy unregisters and unhooks what Init set up.
 */
using UnityEngine;
using System.Collections.Generic;
using Mono.Data.Sqlite;

public class UIVip : UIBase
{
    private UIScrollView mScrollView;
    private UIScrollBar mScrollBar;
    private GameObject mLbtn;
    private GameObject mRbtn;
    private Transform mVipItem;
    private GameObject mVipli;
    private Transform mVip;

    private int mCurrentVip;
    /// <summary>
    /// Current local x of the entry strip. The paging methods keep it at a multiple of 1200 between
    /// -3600 and 0, which gives four pages: 0, -1200, -2400 and -3600.
    /// </summary>
    private int mXpos;

    private GameObject mCloseBtn;
    private Vector3 mDragStart;
    private Vector3 mDragOver;

    Transform mGetItemPanel;
    GameObject mHint;
    GameObject mEffect;
	GameObject mEffect2;
    Transform mModel;
    /// <summary>
    /// Entry controllers keyed by the same index used as the child object's name, so mShopVips[1]
    /// belongs to child "1".
    /// </summary>
    Dictionary<int, DetailShopVip> mShopVips;
    private VipMono mVipMono;
    private ParticleSystem mPs;
	int mid;
    List<int> mListid;
	/// <summary>
	/// VIP levels whose purchase hint has already been shown by this instance, so Show displays the
	/// big hint at most once per level.
	/// </summary>
	List<int> isHavaVip;

	int pos;
	bool isLeft;
	bool isRight;
	bool isShowPanelfalse;
    public override void OnInit()
    {
        base.OnInit();
        Init();
    }
    private void Init() 
    {
        mVipItem = transform.FindChild("content/CC/content/scrollview/uigrid");
        mVipli = mVipItem.transform.FindChild("vip").gameObject;
        mLbtn = transform.FindChild("content/CC/content/btn/Lbtn").gameObject;
        mRbtn = transform.FindChild("content/CC/content/btn/Rbtn").gameObject;
		mCloseBtn = transform.FindChild("content/CC/content/closebtn").gameObject;
        mGetItemPanel = transform.FindChild("content/CC/content/getcomposepanel");
        mModel = mGetItemPanel.FindChild("model");
        mHint = mGetItemPanel.FindChild("hint").gameObject;
        mEffect = mGetItemPanel.FindChild("effect").gameObject;
		mEffect2 = mGetItemPanel.FindChild("Effect").gameObject;
        mPs = transform.FindChild("content/CC/content/Effect").GetComponent<ParticleSystem>();

		isHavaVip = new List<int>();
        // The id list is read once here. CloseHint checks its Count each time to decide whether to
        // start another reveal.
        mListid = VipController.getInstance().GetListid();
        mVipMono = new VipMono();
        mVipMono.ClassName = "VipMono";
        SceneScriptManager.Reg(mVipMono);
        // VipMono is registered with SceneScriptManager before Init receives the particle system.
        // ShowEffect later queues textures on it, and Destroy unregisters it.
        mVipMono.Init(mPs);
        mGetItemPanel.gameObject.SetActive(false);

		mLbtn.gameObject.SetActive(true);
        mRbtn.gameObject.SetActive(true);


		mEffect.SetActive(false);
		mEffect2.SetActive(false);
		isLeft = false;
		isRight = false;
        isShowPanelfalse = false;
        // The dictionary must exist before CreateShopVip adds entries to it.
        mShopVips = new Dictionary<int, DetailShopVip>();
        CreateShopVip();
        // Listeners go on after CreateShopVip because RisEventListener looks up child "1", which
        // CreateShopVip instantiates.
        RisEventListener();
    }
    /// <summary>
    /// Jumps the strip instantly (time 0) to a page chosen from the role's VIP level. For example,
    /// level 2 gives -1200 * 2 = -2400, and level 4 is special-cased to -600 * 6 = -3600. A
    /// non-zero saved position from VipController overrides this, so pos 3 also gives -3600.
    /// </summary>
    private void GrilPos()
    {
        mCurrentVip = ServiceManager.ServiceScene.GetMainRole().GetVip();
        if (mCurrentVip == 0)
         {
             // Level 0 only resets the offset; no move is issued, so the strip stays where it is.
             mXpos=0;
         }
        else if (mCurrentVip == 4)
        {
            mXpos = -600 * 6;
            iTween.MoveTo(mVipItem.gameObject, iTween.Hash("x", mXpos, "time", 0, "islocal", true));
        }
        else
        {
            mXpos = -1200 * mCurrentVip;
            iTween.MoveTo(mVipItem.gameObject, iTween.Hash("x", mXpos, "time", 0, "islocal", true));
        }
		pos = VipController.getInstance().GetVipPos();
		if(pos != 0)
		{
			mXpos = -1200*pos;
			iTween.MoveTo(mVipItem.gameObject, iTween.Hash("x", mXpos, "time", 0, "islocal", true));
		}
	}
	void OnCloseBtnClick(GameObject go)
	{
		UIManager.CloseUI("force/ui/vipui/vipui");
	}
  
	/// <summary>
	/// Every handler added here is removed in RemoveListener. The two lists must be kept in step,
	/// or the dispatcher keeps a callback into a destroyed UI.
	/// </summary>
	void RisEventListener()
	{
		UIEventListener.Get(mCloseBtn).onClick = OnCloseBtnClick;
		UIEventListener.Get(mLbtn).onClick = LeftBtn;
		UIEventListener.Get(mRbtn).onClick = RightBtn;
		// The loop covers only i = 1, matching the single entry created by CreateShopVip.
		for (int i = 1; i < 2; i++)
        {
            UIEventListener.Get(mVipItem.transform.FindChild(i + "").gameObject).onPress = OnPressCenter;
            
        }
        IClientEventManager.ClientDispatcher.AddEventListener("Event_ShowGetHeroPanel", ShowGetHeroPanel);
        UIEventListener.Get(mHint).onClick = CloseHint;
	}
	
	void RemoveListener()
	{
        UIEventListener.Get(mCloseBtn).onClick = null;
		UIEventListener.Get(mLbtn).onClick = null;
		UIEventListener.Get(mRbtn).onClick = null;
		for (int i = 1; i < 2; i++)
        {
            UIEventListener.Get(mVipItem.transform.FindChild(i + "").gameObject).onPress = null;
            
        }
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_ShowGetHeroPanel", ShowGetHeroPanel);
        UIEventListener.Get(mHint).onClick = null;
    }

    /// <summary>
    /// Hides the strip and spins the card to y = 1800 over one second, which is five full turns. It
    /// then fills the card from the hero config entry whose id comes from VipController. Show runs
    /// at 1.2 s and closeHintTime at 3.5 s, so the reveal closes by itself unless the hint is
    /// clicked first.
    /// </summary>
    void ShowGetHeroPanel(object obj)
    {
        PlayerUpgradeSuccessedSound();
        mVipItem.gameObject.SetActive(false);
        mGetItemPanel.gameObject.SetActive(true);
		GameObject card = mGetItemPanel.FindChild("card").gameObject;

        iTween.RotateTo(card, iTween.Hash("y", 1800, "time", 1f, "isLocal", true, "easeType", iTween.EaseType.easeOutCubic));
        mEffect.SetActive(true);
		mEffect2.SetActive(true);
        CSharpEnumerator.Instance.YieldReturn(1.2f, Show);

		mid = VipController.getInstance().Getid();
        HeroData mheroData = ConfigManager.Instance.HeroConfigClass.GetHeroData(mid);
		mGetItemPanel.FindChild("card/name").GetComponent<UILabel>().text = mheroData.name;
		mGetItemPanel.FindChild("card/pic").GetComponent<AsynTexture>().ClearData();
        mGetItemPanel.FindChild("card/pic").GetComponent<AsynTexture>().SetData(mheroData.modelicon, Vector3.one);
		mGetItemPanel.FindChild("card/power").GetComponent<UILabel>().text = LHelp.GetHeroPower(mheroData.attack, mheroData.hp) +"";
        List<GameObject> mstarlist = new List<GameObject>();
        // The card has six star objects named 1 to 6. The first quality-many are switched on.
        for (int i = 1; i < 7; i++)
        {
            mstarlist.Add(mGetItemPanel.FindChild("card/stars/" + i).gameObject);
        }
        int mQuality = mheroData.quality;
        for (int i = 0; i < mQuality; i++)
        {
            mstarlist[i].gameObject.SetActive(true);
        }

        CSharpEnumerator.Instance.YieldReturn(3.5f, closeHintTime);
    }

    public void ShowEffect(AsynTexture texture, string name)
    {
        mVipMono.Add(texture, name);
    }
    /// <summary>
    /// Runs as a delayed callback, so it checks UIRoot first. Levels 1 to 4 all receive the same
    /// name text. Any other level leaves the name empty inside the "buy_vip_success" format.
    /// </summary>
    public void Show()
    {
        if (this.UIRoot != null)
        {
			mCurrentVip = ServiceManager.ServiceScene.GetMainRole().GetVip();
            string mFormat = TextItemManager.getInstance().GetText("buy_vip_success");
			string mVipName = string.Empty;
			
           if (mCurrentVip == 1)
            {
				mVipName = "会员";
            }
           else if (mCurrentVip == 2)
            {
				mVipName = "会员";
            }
           else if (mCurrentVip == 3)
            {
				mVipName = "会员";
            }
           else if (mCurrentVip == 4)
            {
				mVipName = "会员";
            }

            string mHint = string.Format(mFormat, mVipName);
			mEffect2.SetActive(false);

			if(!isHavaVip.Contains(mCurrentVip))
			{
				MsgHintController.getInstance().BigHint(mHint);
				isHavaVip.Add(mCurrentVip);
			}
        }
    }
    /// <summary>
    /// Delayed by 3.5 s from ShowGetHeroPanel. The transform check returns early when the UI has
    /// already been destroyed.
    /// </summary>
    void closeHintTime()
    {
        if (transform == null)
        {
            return;
        }
        CloseHint(null);
    }
	/// <summary>
	/// Called both by clicking the hint and by the timer. While mListid is non-empty, it fires
	/// Event_ShowGetHeroPanel again, which this class itself handles, so another reveal starts.
	/// Otherwise it resets the entries, grants any missing sign-in rewards, shows the strip again
	/// and ends a try-baby flow. The isOpenSign check runs in both branches.
	/// </summary>
	void CloseHint(GameObject go)
	{
		mEffect.SetActive(false);
		mEffect2.SetActive(false);
        
		if(mListid.Count>0)
		{
			int mmCuurentVip = ServiceManager.ServiceScene.GetMainRole().GetVip();
            IClientEventManager.ClientDispatcher.DispatchEvent("Event_ShowGetHeroPanel", mmCuurentVip);
		}
		else {
			if (!isShowPanelfalse)
            {
                isShowPanelfalse = true;
            }
            foreach(DetailShopVip mg in mShopVips.Values)
            {
                mg.Reuse();
            }
            // Sign entries have the form "day-level". The day before the first '-' of the last
            // entry sets how many days to check, and int.Parse throws if that part is not an
            // integer. For example, with the last entry "3-2" and VIP 2, keys 1-1 through 3-2 are
            // checked. A missing "2-1" is marked and then rewarded from config key "1-2", because
            // the config id reverses the order.
            List<string> signlist = ServiceManager.ServiceScene.GetMainRole().GetSign();
            if(signlist.Count != 0)
            {
                int mCurrentVip = ServiceManager.ServiceScene.GetMainRole().GetVip();
                int length = signlist.Count - 1;
                string lastString = signlist[length];
                string[] newstr = lastString.Split(new char[1] { '-' });
                int day = int.Parse(newstr[0]);
                for(int i = 1;i <= day;i ++)
                {
                    for (int j = 1; j <= mCurrentVip; j++)
                    {
                        if(!signlist.Contains(i+"-"+j))
                        {
                            AsynTexture mIcon =  mVipItem.transform.FindChild(mCurrentVip + "/info/d/" + i + "/icon").GetComponent<AsynTexture>();
                            Debug.Log("this is UIVip");
                            ServiceManager.ServiceScene.GetMainRole().MarkSign(i+"-"+ j);
                            string mID = j + "-" + i;
                            VipData vipData = ConfigManager.Instance.VipConfigClass.GetVipData(mID);
                            // item1 chooses the reward kind. 1 adds gold labelled "diamond", 2
                            // adds coin labelled "gold", and 4000007 is handled through the Occ
                            // config. Any other id is added as an item with vipData.num.
                            if (vipData.item1 == 1)
                            {
                                ServiceManager.ServiceScene.GetMainRole().AddGold(vipData.num);
                                string mName1 = TextItemManager.getInstance().GetText("diamond");
                                VipController.getInstance().ShowVipEffect(mIcon, mName1);
                            }
                            else if (vipData.item1 == 2)
                            {
                                ServiceManager.ServiceScene.GetMainRole().AddCoin(vipData.num);
                                string mName1 = TextItemManager.getInstance().GetText("gold");
                                VipController.getInstance().ShowVipEffect(mIcon, mName1);
                            }
                            else if (vipData.item1 == 4000007)
                            {
                                OccData mOccData = ConfigManager.Instance.OccConfigClass.GetOccData(vipData.item1);
                                ServiceManager.AddOcc(vipData.item1);
                                VipController.getInstance().ShowVipEffect(mIcon, mOccData.name);
                            }
                            else
                            {
                                ItemsData mItem = ConfigManager.Instance.ItemsConfigClass.GetItemData(vipData.item1);
                                ServiceManager.AddItem(vipData.item1, vipData.num);
                                VipController.getInstance().ShowVipEffect(mIcon, mItem.name);
                            }
                        }
                    }
                }
            }

            mVipItem.gameObject.SetActive(true);
            mGetItemPanel.gameObject.SetActive(false);
            // In the try-baby flow, the game is unpaused and Event_VipTryBabyGet is fired after
            // the UI closes.
            if (VipController.getInstance().GetTryBaby())
            {
                UIManager.CloseUI("force/ui/vipui/vipui");
                IHelp.SetGamePause(false);
                IClientEventManager.ClientDispatcher.DispatchEvent("Event_VipTryBabyGet", null);
            }
        }
        if(VipController.getInstance().isOpenSign)
        {
            OnCloseBtnClick(null);
            VipController.getInstance().isOpenSign = false;
            IClientEventManager.ClientDispatcher.DispatchEvent("Event_SigninToVipBack",null);
        }
	}
	
	
	
	/// <summary>
	/// Records the pointer position on press and compares it on release. Start minus end x above
	/// 100 pages right, below -100 pages left. For example, pressing at x 500 and releasing at 350
	/// gives 150, so the strip moves right. Drags of 100 or less do nothing.
	/// </summary>
	private void OnPressCenter(GameObject go, bool flag)
    {
		
        if (flag)
        {
             mDragStart = Input.mousePosition;
        }
        else
        {
             mDragOver = Input.mousePosition;
			
            Vector3 mMovie = mDragStart - mDragOver;
			
			
            if (mMovie.x > 100)
            {
                RightBtn(null);
            }
            else if (mMovie.x < -100)
            {
                LeftBtn(null);
            }
		}
        
    }
    
	/// <summary>
	/// Instantiates the hidden template once per index and places each copy 1200 units apart, at (i
	/// - 1) * 1200. The local mXpos shadows the field, so the scroll offset is not changed here.
	/// </summary>
	void CreateShopVip()
    {
        for (int i = 1; i < 2; i++)
        {
            GameObject g = GameObjectTool.Instantiate(mVipli) as GameObject;
            g.SetActive(true);
            g.name = i + "";
            int mXpos = 0;
            if (i == 1)
            {
                mXpos = 0;
            }
            else
            {
                mXpos = (i - 1) * 1200;
            }

            Vector3 matPos = new Vector3(mXpos, 0, 0);
            g.transform.parent = mVipItem;
            g.transform.localPosition = matPos;
            g.transform.localScale = Vector3.one;
            DetailShopVip mdsv = DetailShopVip.CreateDetailShopVip(i, g);
            mShopVips.Add(i, mdsv);
            Debug.Log("shop vip count :" + mShopVips.Count);
        }
    }

   /// <summary>
   /// Moves the strip one page right over one second while isLeft is false. It stops at offset 0,
   /// so at 0 the call returns without moving.
   /// </summary>
   private void LeftBtn(GameObject go)
    {
		if (isLeft==false)
        {
            if (mXpos >= 0)
            {
                return;
            }
            mXpos += 1200;
            iTween.MoveTo(mVipItem.gameObject, iTween.Hash("x", mXpos, "time", 1, "islocal", true));
        }

    }
   /// <summary>
   /// Moves one page left over one second while isRight is false. It returns at -3600, the last of
   /// the four pages.
   /// </summary>
   private void RightBtn(GameObject go)
   {
			if(isRight == false)
            {
                if (mXpos <= -3600)
                {
                    return;
                }
                mXpos -= 1200;
                iTween.MoveTo(mVipItem.gameObject, iTween.Hash("x", mXpos, "time", 1, "islocal", true));
			}
   }
   private void ISLeft()
   {
			isLeft = false;
   }
   private void ISRight()
   {
			isRight = false;
   }
   /// <summary>
   /// Hides each entry's reward icon, panel and count. The transform check guards a call made after
   /// destruction.
   /// </summary>
   void ShowPanelfalse()
   {
       if (transform == null)
       {
           return;
       }
        for (int i = 1; i < 2; i++)
        {
            mVipItem.transform.FindChild(i.ToString() + "/reward/icon").gameObject.SetActive(false);
            mVipItem.transform.FindChild(i.ToString() + "/reward/panel").gameObject.SetActive(false);
            mVipItem.transform.FindChild(i.ToString() + "/reward/panel/num").gameObject.SetActive(false);
        }
   }
    void ShowPaneltrue()
    {
       
        if (transform == null)
        {
            return;
        }
        for (int i = 1; i < 2; i++)
        {
            mVipItem.transform.FindChild(i.ToString() + "/reward/icon").gameObject.SetActive(true);
            mVipItem.transform.FindChild(i.ToString() + "/reward/panel").gameObject.SetActive(true);
            mVipItem.transform.FindChild(i.ToString() + "/reward/panel/num").gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Plays the AudioSource on content/CC only if one exists and the sound setting equals 1.
    /// </summary>
    public void PlayerUpgradeSuccessedSound()
    {
        AudioSource constr = transform.FindChild("content/CC").GetComponent<AudioSource>();
        if (constr != null)
        {
            if (IHelp.GetSound() == 1)
            {
                constr.PlayDelayed(0.0f);
            }
        }
    }

    /// <summary>
    /// RemoveListener runs while mVipItem and the button fields are still set, because it looks
    /// them up. If it ran after they are nulled, it would fail. Entries are destroyed by the same
    /// index 1 used in CreateShopVip. A try-baby session unpauses the game here.
    /// </summary>
    public override void Destroy()
    {
        if (mVipMono != null)
        {
            SceneScriptManager.UnReg(mVipMono);
            mVipMono = null;
        }
        for (int i = 1; i < 2; i++)
        {
            mShopVips[i].Destory();
            mShopVips[i] = null;
        }

        RemoveListener();

        mScrollView = null;
        mScrollBar = null;
        mLbtn = null;
        mRbtn = null;
        mVipItem = null;
        mVipli = null;
        mVip = null;
        base.Destroy();
        if (VipController.getInstance().GetTryBaby())
        {
            IHelp.SetGamePause(false);
        }
    }
	

}
