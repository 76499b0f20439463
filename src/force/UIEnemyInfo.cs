/*
 * Shows a popup for the enemy NPC whose id EnemyInfoController supplies, filling name,
 * description, type, trait and skill labels from NpcConfigClass and showing a model through a
 * shared RenderTexture. Opening the popup pauses the fight through FightManager, and only the
 * continue button resumes it and closes the UI at "force/ui/newenemyinfo/enemyinfo". InitUI finds
 * every widget by a hierarchy path, so renaming or moving a prefab child breaks the lookup.
 */
using UnityEngine;

public class UIEnemyInfo : UIBase {

    UITexture mTexture;

    UILabel mNameLabel;
    UILabel mInfoLabel;
    UILabel mSkillLabel;
    UILabel mTypeLabel;
    UILabel mTraitLabel;

    GameObject mMask;

    GameObject mBtnDetai;
    GameObject mBtnContune;

    int mNpcid;

    bool isDeatil = false;

    public UIEnemyInfo()
    {

    }

    public override void OnInit()
    {
        base.OnInit();
        InitUI();
    }

    void InitUI()
    {
        mTexture = transform.FindChild("content/CC/content/pic").GetComponent<UITexture>();
        mNameLabel = transform.FindChild("content/CC/content/name").GetComponent<UILabel>();
        mInfoLabel = transform.FindChild("content/CC/content/info").GetComponent<UILabel>();
        mBtnDetai = transform.FindChild("content/CC/content/btn").gameObject;
        mBtnContune = transform.FindChild("content/CC/content/prop/btn2").gameObject;
        mSkillLabel = transform.FindChild("content/CC/content/prop/skill").GetComponent<UILabel>();
        mTypeLabel = transform.FindChild("content/CC/content/prop/type").GetComponent<UILabel>();
        mTraitLabel = transform.FindChild("content/CC/content/prop/trait").GetComponent<UILabel>();

        // Adds 100 to the panel's existing sorting order, so the popup stays above the order it
        // was given instead of replacing it.
        transform.GetComponent<UIPanel>().sortingOrder += 100;

        mMask = transform.FindChild("mask").gameObject;
        //设置敌人相关属性信息
        mNpcid = EnemyInfoController.getInstance().GetNpcData();

        NpcData data = ConfigManager.Instance.NpcConfigClass.GetNpcData(mNpcid);

        mNameLabel.text = data.name;

        mInfoLabel.text = data.desc;

        mTypeLabel.text = data.type;

        mTraitLabel.text = data.trait;

        mSkillLabel.text = data.skillname;

        // The render texture is assigned to the UITexture before InitModel receives that texture's
        // GameObject.
        RenderTexture texture = Resources.Load("force/render/EnemyRender", typeof(RenderTexture))as RenderTexture;

        mTexture.mainTexture = texture;

        EnemyInfoController.getInstance().InitModel(mTexture.gameObject);

        transform.FindChild("content/CC/content").GetComponent<UiTweenGroup>().enabled = true;

        // The fight stays paused while the popup is open; OnClickContinue holds the matching
        // GameResume.
        FightManager.GetInstance().GamePause();

        RigEventListener();
    }

    void HidePanel()
    {
        // Closes only while isDeatil is false and the UIRoot still exists.
        if (!isDeatil)
        {
            if (UIRoot != null)
            {
                UIManager.CloseUI("force/ui/newenemyinfo/enemyinfo");

            }
        }
    }

    void RigEventListener()
    {
        UIEventListener.Get(mBtnContune).onClick = OnClickContinue;
    }

    void RemoveEventListener()
    {
        UIEventListener.Get(mBtnContune).onClick = null;
    }

    void OnClickDetail(GameObject go)
    {
    }

    /// <summary>
    /// Resumes before closing, so the fight runs again even though closing tears this panel down.
    /// </summary>
    void OnClickContinue(GameObject go)
    {
        FightManager.GetInstance().GameResume();

        UIManager.CloseUI("force/ui/newenemyinfo/enemyinfo");
    }

    /// <summary>
    /// Unhooks the continue button before dropping widget references and calling the base teardown.
    /// </summary>
    public override void Destroy()
    {
        RemoveEventListener();
        mTexture = null;
        mNameLabel = null;
        mInfoLabel = null;
        mBtnDetai = null;
        mBtnContune = null;
        mSkillLabel = null;
        mTypeLabel = null;
        mTraitLabel = null;
        base.Destroy();
    }

}
