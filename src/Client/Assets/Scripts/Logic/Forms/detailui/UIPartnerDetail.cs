/*
 * Shows a partner card and its skill. Init reads an int id from PartnerDetailController and looks
 * up its OccData, then the SkillData named by that entry's skillId. It writes name, portrait,
 * stars, skill name, description and icon, and the partner description into fixed child paths. The
 * close handler is attached last, and Destroy clears it and drops the cached references before
 * base cleanup.
 */
using UnityEngine;

public class UIPartnerDetail : UIBase
{
    private Transform mCardTran;
    private Transform mSkillPaenl;
    public GameObject mCloseBtn;

    public override void OnInit()
    {
        base.OnInit();
        Init();
    }
    private void Init()
    {
        mCardTran = transform.FindChild("content/CC/content/carditem");
        mSkillPaenl = transform.FindChild("content/CC/content/panel");
        mCloseBtn = transform.FindChild("content/CC/content/btn/close").gameObject;

        // The controller's data must be a boxed int here, otherwise the cast throws.
        int npcId = (int)(PartnerDetailController.getInstance().GetData());
        OccData occdata = ConfigManager.Instance.OccConfigClass.GetOccData(npcId);

        mCardTran.FindChild("name").GetComponent<UILabel>().text = occdata.name;
        mCardTran.FindChild("pic").GetComponent<AsynTexture>().SetData(occdata.modelicon, Vector3.one);

        //stars
        Transform qualityRoot = mCardTran.FindChild("stars");
        int quality = occdata.quality;
        // Same star rule as the hero panel: star i is visible only when quality is at least i, for
        // i from 1 to 6.
        for (int i = 1; i <= 6; i++)
        {
            if (quality >= i)
            {
                qualityRoot.FindChild(i.ToString()).gameObject.SetActive(true);
            }
            else
            {
                qualityRoot.FindChild(i.ToString()).gameObject.SetActive(false);
            }
        }


        // The skill shown is the one referenced by the partner's config, so both config tables
        // must contain matching entries.
        SkillData skilldata = ConfigManager.Instance.SkillConfigClass.GetSkillData(occdata.skillId);

        mSkillPaenl.FindChild("skill/name").GetComponent<UILabel>().text = skilldata.name;
        mSkillPaenl.FindChild("skill/desc").GetComponent<UILabel>().text = skilldata.desc;
        mSkillPaenl.FindChild("skill/pic").GetComponent<AsynTexture>().SetData(skilldata.icon, Vector3.one);

        mSkillPaenl.FindChild("info").GetComponent<UILabel>().text = occdata.desc;

        RisEventListener();
    }
    private void RisEventListener()
    {
        UIEventListener.Get(mCloseBtn).onClick = CloseBtn;
    }
    private void RemoveListener()
    {
        UIEventListener.Get(mCloseBtn).onClick = null;
    }
    private void CloseBtn(GameObject gO)
    {
        UIManager.CloseUI("force/ui/detailui/parnterdetailui");
    }

    public override void Destroy()
    {
        RemoveListener();
        mCardTran = null;
        mSkillPaenl = null;
        mCloseBtn = null;
        base.Destroy();
    }
}
