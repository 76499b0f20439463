/*
 * Shows a skill close-up. On init it reads the skill name, a flag and a model path from
 * FightSkillController. When the flag is set, the plain label shows the name and the view lasts
 * 0.6 s; otherwise the animated banner shows it and the view lasts 1.5 s. OnUpdate slides the
 * background left each call. When the summed time reaches that length, it closes this UI and tells
 * the controller to release the skill.
 */
using UnityEngine;

public class UIFightSkill : UIBase {
    
    private Transform mBG;              // 特写背景
    private Transform mModel;           // 特写图片
    private Transform mName;            // 特写技能名字
    private GameObject mAnim;

    private UILabel mLabelOcc;

    private float mIndex = 0f;
    private float mTime = 1.5f;

    public override void OnInit()
    {
        base.OnInit();

        InitUI();
    }

    private void InitUI()
    {
        mBG = transform.FindChild("content/CC/content/SkillBG");
        mModel = transform.FindChild("content/CC/content/Texture");
        mName = transform.FindChild("content/CC/content/yanleibaofa/wenzi/wenzi/Label");
        mAnim = transform.FindChild("content/CC/content/yanleibaofa").gameObject;
        mLabelOcc = transform.FindChild("content/CC/content/Label1").GetComponent<UILabel>();

        string _name = FightSkillController.getInstance().GetSkillName();

        bool _isOcc = FightSkillController.getInstance().GetIsOcc();
        if (_isOcc)
        {
            mTime = 0.6f;
            mAnim.SetActive(false);
            mLabelOcc.gameObject.SetActive(true);
            mLabelOcc.text = _name;
        }
        else
        {
            mTime = 1.5f;
            mAnim.SetActive(true);
            mLabelOcc.gameObject.SetActive(false);
            mName.GetComponent<UILabel>().text = _name;
        }

        string _path = FightSkillController.getInstance().GetModelPath();
        mModel.GetComponent<AsynTexture>().SetData(_path, Vector3.one);

    }

    public void OnUpdate()
    {
        // Calls that arrive before init has finished return early, because the transforms used
        // below are not yet set.
        if (!Inited)
        {
            return;
        }

        mBG.localPosition += new Vector3(-1f, 0, 0);
        // Adds the fixed time step on every call, not the real frame time, so the length counts
        // calls multiplied by the fixed step. At 0.02 per step, 1.5 s takes 75 calls.
        mIndex += Time.fixedDeltaTime;
        // The close and ReleaseSkill happen on the call where mIndex first reaches mTime.
        if (mIndex >= mTime)
        {
            UIManager.CloseUI("force/ui/fightherosui/fightskillui");
            FightSkillController.getInstance().ReleaseSkill();
        }
    }

    public override void Destroy()
    {
        base.Destroy();
        mBG = null;
        mModel = null;
        mName = null;
       
    }
}
