/*
 * Tracks a countdown star icon. CreatStar stores the icon's transform and two time thresholds.
 * Each GetTime call passes a falling time value and moves the star through its states: state 0
 * becomes 1 when the time drops to the danger threshold, which enables the tween. State 1 becomes
 * -1 when the time drops to the over threshold, which hides the icon. Alive then returns false.
 */
using UnityEngine;

public class FightStar {

    private Transform mRoot;
    private int mOverTime;
    private int mDangerTime;
    private int state;

    public static FightStar CreatStar(Transform _root,int overtime,int dangertime)
    {
        FightStar star = new FightStar();
        star.mRoot = _root;
        star.mOverTime = overtime;
        star.mDangerTime = dangertime;

        return star;

    }
    public bool Alive()
    {
        return state != -1;
    }
    /// <summary>
    /// Each call advances at most one state, so a single call never both starts the tween and hides
    /// the star, even if the time is already below both thresholds.
    /// </summary>
    public void GetTime(int time)
    {
        if (state == 0)     //  没过危险
        {
           if (time <= mDangerTime)
           {
               ShowEffct();
               state = 1;
           }
        }
        else if (state == 1)    //  过了危险
        {
            if (time <= mOverTime)
            {
                HideStar();
                state = -1;
            }
            
        }
    }
    void HideStar()
    {
        mRoot.gameObject.SetActive(false);
    }
    void ShowEffct()
    {
        mRoot.GetComponent<UITweener>().enabled = true;
    }
}
