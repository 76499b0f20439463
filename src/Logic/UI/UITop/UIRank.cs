/*
 * Fills one leaderboard row from a RankData record and a zero-based position. CreateRecommend2
 * stores both with the row's root object and calls Init. Init finds the child widgets by path,
 * then SetData writes the background, name, pass count, formatted time, position badge and
 * rank-change sprite. Positions 0 to 2 show medal sprites, and later positions show up to three
 * digit sprites centred by digit count. OnDestroy only drops references and leaves the GameObjects
 * in place.
 */
using UnityEngine;



/// <summary>
/// 积分排行榜
/// </summary>
public class IntegralRank
{

    /// <summary>
    /// Zero-based position in the list; the number shown is num + 1.
    /// </summary>
    private int num;

    private GameObject root = null;

    private RankData data = null;
        
    private UISprite mOnbg;   //排行榜底色  surface 色值

    private UISprite mOffbg;  //排行榜底色  bottom  色值

    private UISprite mNumbg;  //排行榜里面的底色

    private UILabel mName;        // 排行榜里面的名字
        
    private UILabel mPassnum;     // 通关数

    private UILabel mPassTime;    // 通关时间

    private UISprite mRankChange; // 排行变化
        
    private UISprite mFront;      // 前三名的图片

    private Transform mRankNum;   // 前三名后面为数字  

    private UISprite[] mSpriteNum; // 排名数字的各位图片

    // 给所有排行榜组件赋值
    public static IntegralRank CreateRecommend2(int _num, RankData _data, GameObject _root)
    {
        // Fields must be set before Init, because Init immediately reads root and, through
        // SetData, data and num.
        IntegralRank ir = new IntegralRank();
        ir.data = _data as RankData;
        ir.num = _num;
        ir.root = _root;
        ir.Init();
        return ir;
    }

    public void Init()
    {
        mOnbg = root.transform.FindChild("rank/bg/onbg").GetComponent<UISprite>();
        mOffbg = root.transform.FindChild("rank/bg/offbg").GetComponent<UISprite>();

        mName = root.transform.FindChild("rank/name").GetComponent<UILabel>();
        mPassnum = root.transform.FindChild("rank/passnum").GetComponent<UILabel>();
        mPassTime = root.transform.FindChild("rank/time").GetComponent<UILabel>();

        mRankChange = root.transform.FindChild("rank/rankchange").GetComponent<UISprite>();

        mFront = root.transform.FindChild("rank/sprite").GetComponent<UISprite>();
        mNumbg = root.transform.FindChild("rank/bg/Sprite").GetComponent<UISprite>();

        mRankNum = root.transform.FindChild("rank/num");

        
        // Exactly three digit sprites, so SetNum reads indices 0 to 2 of the NumHelp digits.
        mSpriteNum = new UISprite[3];
        mSpriteNum[0] = mRankNum.FindChild("0").GetComponent<UISprite>();
        mSpriteNum[1] = mRankNum.FindChild("1").GetComponent<UISprite>();
        mSpriteNum[2] = mRankNum.FindChild("2").GetComponent<UISprite>();

        SetData();
    }


    private void SetData()
    {
        // 进来的时候隐藏排行榜  
        // 灰色 的排行榜 
        mOnbg.gameObject.SetActive(false);
        mOffbg.gameObject.SetActive(true);
        

        // 金黄色 的排行榜
        if (data.id == 123456)
        {
            // For this one id, the highlighted background replaces the grey one, and the three
            // labels get a new bottom gradient colour.
            mOnbg.gameObject.SetActive(true);
            mOffbg.gameObject.SetActive(false);

            mName.gradientBottom  = new Color(255,237,0,255);
            mPassnum.gradientBottom = new Color(255,237,0,255);
            mPassTime.gradientBottom = new Color(255,237,0,255);

        }

        mName.text = data.name;
        mPassnum.text = data.passnum + "";
        string  rankTime = IHelp.GetRankTime( data.time);
        mPassTime.text = rankTime;
        
        Ranknum();
        RankChange();

    }


    private void Ranknum()
    {
        
        // 0, 1 and 2 show the gold, silver and bronze medal sprites and hide the digit display;
        // MakePixelPerfect resizes the sprite to its new image.
        if (num == 0)
        {
            mFront.gameObject.SetActive(true);
            mNumbg.gameObject.SetActive(false);
            mRankNum.gameObject.SetActive(false);

            mFront.spriteName = ("GoldMedal");
            mFront.MakePixelPerfect();
        }
        else if (num == 1)
        {
            mFront.gameObject.SetActive(true);
            mNumbg.gameObject.SetActive(false); 
            mRankNum.gameObject.SetActive(false);  
            mFront.spriteName = ("SilverMedal");
            mFront.MakePixelPerfect();
        }
        else if (num == 2)
        {
            mFront.gameObject.SetActive(true);
            mNumbg.gameObject.SetActive(false); 
            mRankNum.gameObject.SetActive(false);

            mFront.spriteName = ("BronzeMedal");
            mFront.MakePixelPerfect();
        }
        else
        {
            mFront.gameObject.SetActive(false);
            mNumbg.gameObject.SetActive(true);
            mRankNum.gameObject.SetActive(true);

            // Digit count picks the x offset. For example, num 3 shows 4, one digit, at x -20; num
            // 9 shows 10 at x -10; 100 and above sit at 0.
            int num1 = num + 1;
            SetNum("RANK", LabelHelp.ParseNum(num1));
           
            // 位数小的时候 显示在中间  
            if (num1.ToString().Length == 1)
            {
                mRankNum.localPosition = new Vector3(-20, 0, 0);
            }
            else if (num1.ToString().Length == 2)
            {
                mRankNum.localPosition = new Vector3(-10, 0, 0);
            }
            else
            {
                mRankNum.localPosition = Vector3.zero;
            }
        }

    }


    /// <summary>
    ///  设置数字 及 前缀   RANK
    /// </summary>
    /// <param name="head">设置的前缀 </param>
    /// <param name="num">设置 </param>
    private void SetNum(string head, NumHelp num)
    {
        // Walks from index 2 down and hides each sprite whose digit parses to 0, stopping at the
        // first non-zero one; int.Parse throws if an entry is not numeric.
        for (int nLoop = 2; nLoop >= 0; --nLoop)
        {
            if (int.Parse(num.nums[nLoop]) == 0)
            {
                mSpriteNum[nLoop].gameObject.SetActive(false);
            }
            else
            {
                break;
            }
        }
        // Only sprites still active get a name: the head plus the digit string, for example head
        // RANK with digit 5 gives RANK5.
        for (int nLoop = 0; nLoop <= 2; ++nLoop)
        {
            if (mSpriteNum[nLoop].gameObject.activeSelf)
                mSpriteNum[nLoop].spriteName = head + num.nums[nLoop];
        }
    }


    /// <summary>
    /// 排名变化
    /// </summary>
    private void RankChange()
    {
        // 1 selects the up sprite, 2 the down sprite, and any other value the neutral sprite.
        if (data.rankchange == 1)
        {
            mRankChange.spriteName = "RankUP";
            mRankChange.MakePixelPerfect();
        }
        else if (data.rankchange == 2)
        {
            mRankChange.spriteName = "RankDOWN";
            mRankChange.MakePixelPerfect();
        }
        else
        {
            mRankChange.spriteName = "RankNONE";
            mRankChange.MakePixelPerfect();
        }
    }

    // 销毁时 释放内存 置为null
    public void OnDestroy()
    {
        // Only references are cleared here; the row's widgets stay in the scene.
        data = null;
        mOnbg = null;
        mOffbg = null;
        mNumbg = null;
        mName = null;
        mPassnum = null;
        mPassTime = null;
        mRankChange = null;
        mFront = null;
        mRankNum = null;
        mSpriteNum = new UISprite[0];
        mSpriteNum = null;
    }

}    
