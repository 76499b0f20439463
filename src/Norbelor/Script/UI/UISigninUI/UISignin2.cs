/*
 * Drives the seven-day sign-in window: it works out which day is next, builds one signin card per
 * day, and grants that day's rewards on click. Init reads the last sign value, consecutive count
 * and VIP level from the main role. SetSignBtn runs before InitSignItem because it sets
 * SigninController.isSignin, which each card reads while placing its day tag. Rewards are keyed as
 * day-tier strings, with tier 0 for everyone and tiers up to the VIP level for VIP players.
 * Effects go through a SignMono registered with SceneScriptManager, and ActivateVipCallBack
 * refreshes the cards after VIP activation.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISignin2 : UIBase
{
    private GameObject mCloseBtn;
    private UIScrollView mScrollView;
    private UIScrollBar mScrollBar;
    private Transform mSigninGrid;
    private Transform mSigninItem;
    private GameObject mSigninLi;
    private List<string> mSignList;
    private GameObject mSigninBtn;
    private GameObject mActivateVipBtn;
    private ParticleSystem mPs;
    private List<signin> mSigninList;
    private int mVip;
    private int mConSign;
    private string mNowTime;
    private string mLastTime;
    private SignMono mSignMono;

    public override void OnInit()
    {
        base.OnInit();

        Init();
    }

    private void Init()
    {
        // The SignMono plays reward effects over time; it is registered with SceneScriptManager
        // here and given the effect particle system below.
        mSignMono = new SignMono();
        mSignMono.ClassName = "SignMono";
        SceneScriptManager.Reg(mSignMono);

        mScrollView = transform.FindChild("content/CC/content/ItemList").GetComponent<UIScrollView>();
        SetSortOrder(mScrollView.panel);
        mScrollBar = transform.FindChild("content/CC/content/dropdown").GetComponent<UIScrollBar>();
        mSigninItem = mScrollView.transform.FindChild("uiGrid");
        mSigninLi = transform.FindChild("content/CC/content/one").gameObject;
        mCloseBtn = transform.FindChild("content/CC/content/bg/bg/close").gameObject;
        mPs = transform.FindChild("content/CC/Effect").GetComponent<ParticleSystem>();
        mSigninBtn = transform.FindChild("content/CC/content/btn/signinbtn").gameObject;
        mActivateVipBtn = transform.FindChild("content/CC/content/btn/activatevipbtn").gameObject;

        mSignMono.Init(mPs);

        mSigninList = new List<signin>();
        System.DateTime now = System.DateTime.Now;
        // Today as year-month-day with no zero padding, compared as a plain string with the role's
        // last sign value.
        mNowTime = now.Year + "-" + now.Month + "-" + now.Day;
        mLastTime = ServiceManager.ServiceScene.GetMainRole().GetLastSign();
        mConSign = ServiceManager.ServiceScene.GetMainRole().GetContinueSign();
        mVip = ServiceManager.ServiceScene.GetMainRole().GetVip();
        SetSignBtn();        
        InitSignItem();

        // At VIP 1 or above the activate button is shown as done, tinted black and made
        // unclickable.
        if (mVip >= 1)
        {
            mActivateVipBtn.transform.FindChild("Sprite1").gameObject.SetActive(false);
            mActivateVipBtn.transform.FindChild("Sprite2").gameObject.SetActive(true);
            mActivateVipBtn.GetComponent<UISprite>().color = new Color(0, 0, 0);
            mActivateVipBtn.GetComponent<BoxCollider>().enabled = false;
        }
        // Claimed day-tier keys, read by OnSigninBtnClick to skip tiers already granted.
        mSignList = ServiceManager.ServiceScene.GetMainRole().GetSign();  
        RisEvemtListener();

    }

    /// <summary>
    /// Creates cards for days 1 to 7, spaced 123 units apart on x starting at 0. Example: day 4
    /// sits at x = 369. Cards are stored in day order, so day d is mSigninList[d - 1].
    /// </summary>
    private void InitSignItem()
    {
        for (int i = 1; i < 8; i++)
        {
            signin signitem = null;
            DragItemData DragItem = new DragItemData();
            float posx = 0.0f;
            if (i == 1)
            {
                posx = 0;
            }
            else
            {
                posx = (i - 1) * 123;
            }
            Vector3 vector = new Vector3(posx, 0, 8);
            DragItem.position = vector;
            DragItem.parent = mSigninItem;
            DragItem.scale = Vector3.one;
            DragItem.root = mSigninLi;
            DragItem.index = i;
            signitem = signin.CreateSign(i, DragItem);
            mSigninList.Add(signitem);
        }

    }

    /// <summary>
    /// Turns mConSign from days signed into the day to sign next. Example: a stored count of 2
    /// gives mConSign 3. Having signed today, or reaching 7 days, disables the button. On the
    /// signed-today path the count is still incremented, and isSignin tells the cards not to
    /// advance their tag again.
    /// </summary>
    private void SetSignBtn()
    {
        if (mLastTime == mNowTime)
        {
            mSigninBtn.transform.FindChild("Sprite1").gameObject.SetActive(false);
            mSigninBtn.transform.FindChild("Sprite2").gameObject.SetActive(true);
            mSigninBtn.GetComponent<UISprite>().color = new Color(0, 0, 0);
            mSigninBtn.GetComponent<BoxCollider>().enabled = false;
            SigninController.getInstance().isSignin = true;
        }
     
        if (mConSign >= 7)
        {
            mSigninBtn.transform.FindChild("Sprite1").gameObject.SetActive(false);
            mSigninBtn.transform.FindChild("Sprite2").gameObject.SetActive(true);
            mSigninBtn.GetComponent<UISprite>().color = new Color(0, 0, 0);
            mSigninBtn.GetComponent<BoxCollider>().enabled = false;
            
        }
        else
        {
            mConSign++;
        }
    }

    /// <summary>
    /// Queues one reward effect on the SignMono.
    /// </summary>
    public void ShowEffect(AsynTexture texture, string name)
    {
        mSignMono.Add(texture, name);
    }

    /// <summary>
    /// Grants every tier from 0 up to the VIP level whose key for the current day is not yet
    /// claimed. Example: VIP 1 on day 3 checks 3-0 and then 3-1, and can grant both in one click.
    /// Each grant greys the card, saves the count and key, then pays by item code: 1 adds gold, 2
    /// adds coin, 4000007 adds that occ, otherwise an item if the config has one, else a hero.
    /// </summary>
    private void OnSigninBtnClick(GameObject go)
    {
        for (int num = 0; num <= mVip; num++)
        {
            string vip = mConSign + "-" + num;
            if (!mSignList.Contains(vip))
            {
                signin sign = mSigninList[mConSign - 1];
                sign.SetSignin(mVip);

                ServiceManager.ServiceScene.GetMainRole().SetContinueSign(mConSign);
                ServiceManager.ServiceScene.GetMainRole().MarkSign(vip);
                SignData signdata = ConfigManager.Instance.SignConfigClass.GetSignData(vip);
                AsynTexture signIcon = sign.GetSigninIcon(num);
                if (signdata.item == 1)
                {
                    ServiceManager.ServiceScene.GetMainRole().AddGold(signdata.num);
					string diamond = TextItemManager.getInstance().GetText("diamond");
                    SigninController.getInstance().ShowSignEffect(signIcon, diamond);
                }
                else if (signdata.item == 2)
                {
                    ServiceManager.ServiceScene.GetMainRole().AddCoin(signdata.num);
					string gold = TextItemManager.getInstance().GetText("gold");
                    SigninController.getInstance().ShowSignEffect(signIcon, gold);
                }
                      
                else if (signdata.item == 4000007)
                {
                    OccData occdata = ConfigManager.Instance.OccConfigClass.GetOccData(signdata.item);
                    ServiceManager.AddOcc(occdata.id);
                    SigninController.getInstance().ShowSignEffect(signIcon, occdata.name);
                }
                else
                {
                    ItemsData itemdata = ConfigManager.Instance.ItemsConfigClass.GetItemData(signdata.item);
                    if (itemdata != null)
                    {
                        SigninController.getInstance().ShowSignEffect(signIcon, itemdata.name);
                        ServiceManager.AddItem(itemdata.id, signdata.num);
                    }
                    else
                    {
                        HeroData herodata = ConfigManager.Instance.HeroConfigClass.GetHeroData(signdata.item);
                        SigninController.getInstance().ShowSignEffect(signIcon, herodata.name);
                        ServiceManager.AddBaby(herodata.id);
                        // Hero rewards also dispatch Event_FreshBabyHangup so listeners of that
                        // event can refresh.
                        IClientEventManager.ClientDispatcher.DispatchEvent("Event_FreshBabyHangup", null);
                    }
                }

                // After a grant the button is disabled and isSignin is set, so today's sign-in
                // cannot be started again from this window.
                mSigninBtn.transform.FindChild("Sprite1").gameObject.SetActive(false);
                mSigninBtn.transform.FindChild("Sprite2").gameObject.SetActive(true);
                mSigninBtn.GetComponent<BoxCollider>().enabled = false;
                mSigninBtn.GetComponent<UISprite>().color = new Color(0, 0, 0);
                SigninController.getInstance().isSignin = true;
                

            }
        }
    }

    /// <summary>
    /// Handler for Event_SigninToVipBack: rereads VIP and greys tiers 0 to the new VIP level on
    /// every day already signed. It takes that day count from the role, not from mConSign.
    /// </summary>
    private void ActivateVipCallBack(object ob)
    {
        mVip = ServiceManager.ServiceScene.GetMainRole().GetVip();
        int continusign = ServiceManager.ServiceScene.GetMainRole().GetContinueSign();

        if (mVip >= 1)
        {
            mActivateVipBtn.transform.FindChild("Sprite1").gameObject.SetActive(false);
            mActivateVipBtn.transform.FindChild("Sprite2").gameObject.SetActive(true);
            mActivateVipBtn.GetComponent<UISprite>().color = new Color(0, 0, 0);
            mActivateVipBtn.GetComponent<BoxCollider>().enabled = false;
        }

        for (int i = 0; i < continusign; i++)
        {
            signin sign = mSigninList[i];
            sign.SetSignin(mVip);
        }
        
    }

    private void OnCloseBtnClick(GameObject go)
    {
        UIManager.CloseUI("force/ui/signinui/signinui");
    }

    private void OnActivateVipBtnClick(GameObject go)
    {
        VipController.getInstance().isOpenSign = true;
        VipController.getInstance().InitUI();
    }

    private void RisEvemtListener()
    {
        UIEventListener.Get(mSigninBtn).onClick = OnSigninBtnClick;
        UIEventListener.Get(mCloseBtn).onClick = OnCloseBtnClick;
        UIEventListener.Get(mActivateVipBtn).onClick = OnActivateVipBtnClick;
        IClientEventManager.ClientDispatcher.AddEventListener("Event_SigninToVipBack", ActivateVipCallBack);
    }

    private void RemoveListener()
    {
        UIEventListener.Get(mSigninBtn).onClick = null;
        UIEventListener.Get(mCloseBtn).onClick = null;
        UIEventListener.Get(mActivateVipBtn).onClick = null;
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_SigninToVipBack", ActivateVipCallBack);
    }

    /// <summary>
    /// Listeners are removed so the Event_SigninToVipBack handler and the button callbacks do not
    /// run after the window is destroyed.
    /// </summary>
    public override void Destroy()
    {
        base.Destroy();
        RemoveListener();
    }
}
