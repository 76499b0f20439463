/*
 * Adds visual behaviour to a role. It caches each skinned mesh's material and original colour,
 * sets HSV shader values, flashes red for 0.1 seconds on a hit and forwards warnings to a
 * callback. LateUpdate takes the place of clip animation events: when the current clip changes or
 * restarts, BuildEvents makes a time-sorted list of method names, and each frame every event whose
 * time has passed is sent with SendMessage. Attack event times come from the role's action data
 * frames divided by the clip frame rate; other clips get fixed events at their midpoint or end.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 角色的动作表现: 模型材质(HSV, 受击高亮), 技能预警的回调,
/// 以及动画片段上的事件帧(攻击判定, 回到站立, 受击结束, 死亡结束...), 帧数取自角色的动作数据
/// </summary>
public class RoleAction : MonoBehaviour
{
    private const float HightLightTime = 0.1f;     //受击高亮的时间

    private VoidDelegate mWarningCallBack;
    private Animation mAnim;
    private RoleController mController;
    private List<Material> mMaterials;
    private List<Color> mColors;
    private float mHightLightIndex = -1f;

    //当前跟踪的动画片段和它的事件
    private AnimationClip mClip;
    private AnimationState mClipState;
    private float mClipTime;
    private List<KeyValuePair<float, string>> mEvents;
    private int mEventIndex;

    void Awake()
    {
        mAnim = GetComponent<Animation>();
        mController = GetComponent<RoleController>();
        mMaterials = new List<Material>();
        mColors = new List<Color>();
        mEvents = new List<KeyValuePair<float, string>>();
        SkinnedMeshRenderer[] renderers = GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            // Reading .material gives each renderer its own material instance, so tinting this
            // role leaves others that share the asset unchanged; only the first material of each
            // renderer is tracked.
            mMaterials.Add(renderers[i].material);
            // Colours are stored at the same index as their materials, so Update can restore each
            // one.
            mColors.Add(renderers[i].material.color);
        }
    }

    /// <summary>
    /// 技能预警时的回调
    /// </summary>
    public void SetWarningCallBack(VoidDelegate callback)
    {
        mWarningCallBack = callback;
    }

    /// <summary>
    /// 播放技能预警
    /// </summary>
    public void Warning()
    {
        if (mWarningCallBack != null)
        {
            mWarningCallBack();
        }
    }

    /// <summary>
    /// 设置模型的色相, 饱和度, 明度
    /// </summary>
    public void SetHSV(float h, float s, float v)
    {
        for (int i = 0; i < mMaterials.Count; i++)
        {
            mMaterials[i].SetFloat("_H", h);
            mMaterials[i].SetFloat("_S", s);
            mMaterials[i].SetFloat("_V", v);
        }
    }

    /// <summary>
    /// 受击时模型闪红
    /// </summary>
    public void ShowHightLight()
    {
        for (int i = 0; i < mMaterials.Count; i++)
        {
            mMaterials[i].color = Color.red;
        }
        // Setting 0 starts the timer and -1 means no flash, so a new hit during a flash restarts
        // the full 0.1 seconds.
        mHightLightIndex = 0f;
    }

    void Update()
    {
        if (mHightLightIndex >= 0f)
        {
            mHightLightIndex += Time.deltaTime;
            // Once 0.1 seconds have built up, the saved colours return; at 60 fps that is about
            // six frames.
            if (mHightLightIndex >= HightLightTime)
            {
                mHightLightIndex = -1f;
                for (int i = 0; i < mMaterials.Count; i++)
                {
                    mMaterials[i].color = mColors[i];
                }
            }
        }
    }

    /// <summary>
    /// 动画走过事件帧时, 像动画事件一样通知角色
    /// </summary>
    void LateUpdate()
    {
        if (mAnim == null || mAnim.clip == null || mController == null || !mController.enabled) return;
        // Only the state of the animation's current default clip is tracked, and its time drives
        // the events.
        AnimationState state = mAnim[mAnim.clip.name];
        // A different clip, a different state object or time going backwards means a new run.
        // BuildEvents then resets the index, so the events fire again from the start.
        if (mAnim.clip != mClip || state != mClipState || state.time < mClipTime)
        {
            //开始了新的动画
            mClip = mAnim.clip;
            mClipState = state;
            mClipTime = 0f;
            BuildEvents();
        }
        while (mEventIndex < mEvents.Count)
        {
            //播放完时, 剩下的事件都发出
            if (state.enabled && state.time < mEvents[mEventIndex].Key) break;
            string method = mEvents[mEventIndex].Value;
            mEventIndex++;
            // The time is read before sending, so a handler that restarts the clip can be detected
            // below.
            float time = state.time;
            gameObject.SendMessage(method, null, SendMessageOptions.DontRequireReceiver);
            if (mAnim.clip != mClip || state.time < time)
            {
                //事件里播放了别的动作
                mClip = null;
                // Clearing the tracked clip forces a rebuild next frame, instead of firing this
                // clip's remaining events during another animation.
                mClipState = null;
                return;
            }
        }
        // The time is saved so that a later frame with a smaller time is detected as a restart.
        mClipTime = state.time;
    }

    void BuildEvents()
    {
        mEvents.Clear();
        mEventIndex = 0;
        string name = mClip.name;
        float length = mClip.length;
        // Clips without a frame rate fall back to 30 fps; for example, damage frame 15 at 30 fps
        // fires at 0.5 seconds.
        float frameRate = mClip.frameRate > 0 ? mClip.frameRate : 30f;
        ActionDetailData detail = mController.GetActionDetail();
        if (detail != null && detail.attackdatas != null)
        {
            for (int i = 0; i < detail.attackdatas.Count; i++)
            {
                AttackDetailData data = detail.attackdatas[i];
                // Only the first attack entry that uses this clip name is taken, and n is its
                // 1-based segment number, giving names such as Attack2DamageCheck.
                if (data == null || data.attackanim_name != name) continue;
                int n = i + 1;
                mEvents.Add(new KeyValuePair<float, string>((float)data.attackframe_damge / frameRate, "Attack" + n + "DamageCheck"));
                mEvents.Add(new KeyValuePair<float, string>((float)data.attackframe_stand / frameRate, "Attack" + n + "ToStand"));
                mEvents.Add(new KeyValuePair<float, string>((float)data.attackframe_complete / frameRate, "Attack" + n + "Complete"));
                break;
            }
        }
        switch (name)
        {
            case "run":
                // run sends its footstep message at the clip's midpoint; every other case below
                // fires at the clip's end.
                mEvents.Add(new KeyValuePair<float, string>(length * 0.5f, "WalkSound"));
                break;
            case "skill":
                mEvents.Add(new KeyValuePair<float, string>(length, "SkillComplete"));
                break;
            case "damage1":
                mEvents.Add(new KeyValuePair<float, string>(length, "BeAttackToStand"));
                break;
            case "damage2":
                mEvents.Add(new KeyValuePair<float, string>(length, "BeAttackBackToStand"));
                break;
            case "damage3":
                mEvents.Add(new KeyValuePair<float, string>(length, "BeAttackFlyToStandUp"));
                break;
            case "standup":
                mEvents.Add(new KeyValuePair<float, string>(length, "StandUpComplete"));
                break;
            case "die":
                mEvents.Add(new KeyValuePair<float, string>(length, "DieComplete"));
                break;
        }
        // Sorting is required because LateUpdate stops at the first event not yet reached.
        mEvents.Sort((a, b) => a.Key.CompareTo(b.Key));
    }
}
