/*
 * Shows one star-reward chest on a progress bar, built around a prefab GameObject. CreatReward
 * stores the data and calls Init, which finds the child widgets, applies the data through SetData
 * and hooks the chest click. SetData picks one of three looks from the state and slides the chest
 * along the bar in proportion to its star threshold. A click hands the same StarRewardState to
 * RewardBoxController, opens its dialog and waits for "RewardBoxClose", whose payload is fed back
 * into SetData.
 */
using UnityEngine;


public class RewardBox
{
    public GameObject root;
    public Transform transform;
    public UILabel starnum;
    public GameObject cicle;
    public UISprite rewardpic;
    public int State;
    public StarRewardState rewarddata;
    private GameObject mEffect;
    private int mType;
    /// <summary>
    /// Bar length in local units; a chest needing 15 of 30 stars sits at x = 0.5 * 502 = 251.
    /// </summary>
    public float StarBarLength = 502f;
    public static RewardBox CreatReward(StarRewardState reward, GameObject model)
    {
        RewardBox ms = new RewardBox();
        ms.root = model;
        ms.rewarddata = reward;
        ms.transform = model.transform;
        ms.Init();
        return ms;
    }

    public void SetData(StarRewardState reward)
    {
        rewarddata = reward;
        // A null reward hides the whole chest, and rewarddata is left null as well.
        if (reward == null)
        {
            root.gameObject.SetActive(false);
        }
        else
        {
            root.gameObject.SetActive(true);
            State = rewarddata.state;
            starnum.text = rewarddata.rewarddata.starnum + "";
            // These values match SectionState as UIRewardBox uses them: 2 (Current) shows the open
            // chest with ring and effect, 1 (Passed) a closed chest, and 3 (Locked) a darkened
            // empty box; any other state keeps the previous sprites.
            if (State == 2)//ksly
            {
                rewardpic.spriteName = "bx02";
                cicle.gameObject.SetActive(true);
                rewardpic.color = Color.white;
                mEffect.gameObject.SetActive(true);
            }
            else if (State == 1)//weidacheng
            {
                rewardpic.spriteName = "boxcolose";
                cicle.gameObject.SetActive(false);
                rewardpic.color = Color.white;
                mEffect.gameObject.SetActive(false);
            }
            else if (State == 3)
            {
                rewardpic.spriteName = "boxempty";
                rewardpic.color = Color.black;
                cicle.gameObject.SetActive(false);
                mEffect.gameObject.SetActive(false);
            }

            // Position is the chest's own star requirement over the chapter maximum, not the stars
            // earned, so it does not move as stars are gained.
            float pro = (float)rewarddata.rewarddata.starnum / (float)rewarddata.starmaxnums;
            transform.localPosition = new Vector3(pro * StarBarLength, 0, 0);
        }
    }
    public void Init()
    {
        // Widgets must be looked up before SetData runs, because SetData writes to every one of
        // them.
        cicle = transform.FindChild("cicle").gameObject;
        starnum = transform.FindChild("star/num").GetComponent<UILabel>();
        rewardpic = transform.FindChild("pic").GetComponent<UISprite>();
        mEffect = transform.FindChild("effect").gameObject;
        SetData(rewarddata);

        RisEventListener();
    } 
    #region 监听事件
    private void RisEventListener()
    {
        UIEventListener.Get(rewardpic.gameObject).onClick = OnClickPic;
    }
    private void RemoveListener()
    {
        UIEventListener.Get(rewardpic.gameObject).onClick = null;
    }
    private void OnClickPic(GameObject go)
    {
        RewardBoxController.getInstance().SetData(rewarddata);
        RewardBoxController.getInstance().InitUI();
        // A listener is added on every click; GetRewardBoxRespon removes itself when the dialog
        // reports back, so each open keeps only one subscription.
        RewardBoxController.getInstance().AddEventListener("RewardBoxClose", GetRewardBoxRespon);
    }

    void GetRewardBoxRespon(object args)
    {
        RewardBoxController.getInstance().RemoveEventListener("RewardBoxClose", GetRewardBoxRespon);
        // The dialog sends back the same object, with state set to Locked if the reward was
        // claimed, so the chest redraws as empty.
        StarRewardState reward = (StarRewardState)args;
        SetData(reward);
    }
    #endregion
    /// <summary>
    /// Unhooks the click, destroys the prefab instance and drops the references; the chest cannot
    /// be used after this.
    /// </summary>
    public void OnDestory()
    {
        RemoveListener();
        GameObjectTool.Destroy(root);
        root = null;
        transform = null;
        starnum = null;
        rewardpic = null;
        rewarddata = null;
    } 
}

/// <summary>
/// Data for one chest: state uses the SectionState values, starnums is the stars earned,
/// starmaxnums is the bar's full scale, and type, chapter and index identify the reward when
/// UIRewardBox records the claim.
/// </summary>
public class StarRewardState
{
    public int state;
    public int starnums;
    public int starmaxnums;
    public StarReward rewarddata;
    public int type;
    public int index;
    public int chapter;
}
