/*
 * Queues reward effects and plays them one at a time on a shared particle system, each with a hint
 * message. Init must supply the particle system before anything is added. Update then drains the
 * queue at one entry per interval once the first Add has switched playback on.
 */
using UnityEngine;
using System.Collections.Generic;

public class SignMono : IMonoBase
{
    private ParticleSystem mPs;
    private List<string> mNameList;
    private List<AsynTexture> mTargetTextureList;
    private bool mPlay;
    /// <summary>
    /// Interval in seconds between two queued effects.
    /// </summary>
    private float mTime = 0.5f;
    private float mTimeIndex;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(ParticleSystem ps) 
    {
        mPs = ps;
        mTimeIndex = 0;
    }

    /// <summary>
    /// 添加一个效果
    /// </summary>
    public void Add(AsynTexture t,string name)
    {
        // Lists are created lazily and stay null until the first Add; Update cannot reach them
        // before that because mPlay is still false.
        if (mTargetTextureList == null)
        {
            mTargetTextureList = new List<AsynTexture>();
        }
        if (mNameList == null)
        {
            mNameList = new List<string>();
        }
        mPlay = true;
        mTargetTextureList.Add(t);
        mNameList.Add(name);
    }

    public override void Update()
    {
        base.Update();
        if (!mPlay)
        {
            return;
        }
        mTimeIndex += Time.deltaTime;
        // The timer resets on every pass over the interval, even when the queue is empty, so a new
        // entry can wait up to 0.5 s. Example: three rewards added in one frame appear about 0.5 s
        // apart.
        if (mTimeIndex > mTime)
        {
            mTimeIndex = 0;
            if (mTargetTextureList.Count > 0)
            {
                AsynTexture t = (AsynTexture)mTargetTextureList[0];
                string name = (string)mNameList[0];
                // Texture and name lists are kept parallel, so both are removed at index 0
                // together.
                mNameList.RemoveAt(0);
                mTargetTextureList.RemoveAt(0);

                mPs.gameObject.SetActive(true);
                mPs.GetComponent<Renderer>().material.SetTexture("_MainTex", t.GetTexture());
				string lottery = TextItemManager.getInstance().GetText("lottery_hint_get_hint");
				string str = string.Format(lottery,name);
                MsgHintController.getInstance().Hint(str);
                mPs.Play();

                // Each child that has a ParticleSystem is started explicitly as well.
                for (int i = 0; i < mPs.transform.childCount; ++i)
                {
                  ParticleSystem nouse = mPs.transform.GetChild(i).GetComponent<ParticleSystem>();
                    if (nouse != null)
                        nouse.Play();
                }


                
            }
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        mTargetTextureList = null;
        mPs = null;
    }
}
