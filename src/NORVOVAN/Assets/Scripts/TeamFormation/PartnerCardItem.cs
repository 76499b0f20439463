/*
 * Shows one partner card, identified only by an occupation id, and lets the player set that
 * occupation on the main role. Init reads the OccData for Occid to draw the name, stars and
 * portrait. Clicking the button calls SetOcc and dispatches "SetHeroPosition" with the selected
 * slot's position.
 */
using UnityEngine;
using System.Collections;

public class PartnerCardItem : UIDragItem
{
    public int Occid;
    GameObject mFormationBtn;
    Transform mStarTrans;
    UILabel mName;

    /// <summary>
    /// Occid is set before CreatDragItem because Init looks it up.
    /// </summary>
    public static PartnerCardItem CreatItem(int _id, DragItemData _parameter)
    {
        PartnerCardItem _item = new PartnerCardItem();
        _item.Occid = _id;
        _item.CreatDragItem(_parameter);
        return _item;
    }

    public override void Init()
    {
        base.Init();
        mStarTrans = ef.FindChild("stars");
        mName = ef.FindChild("name").GetComponent<UILabel>();
        mFormationBtn = ef.FindChild("btn").gameObject;

        OccData d = ConfigManager.Instance.OccConfigClass.GetOccData(Occid);
        // With no config entry the id is logged and Init stops. The stars and portrait stay unset,
        // and the button gets no click handler.
        if (d == null)
        {
            Debug.LogError(Occid);
            return;
        }
        int q = d.quality;
        mName.text = d.name;
        for (int i = 1; i <= 6; i++)
        {
            if (q >= i)
            {
                mStarTrans.FindChild(i.ToString()).gameObject.SetActive(true);
            }
            else
            {
                mStarTrans.FindChild(i.ToString()).gameObject.SetActive(false);
            }
        }
        ef.FindChild("pic").GetComponent<AsynTexture>().SetData(d.modelicon, Vector3.one);
        RisEventListener();
    }

    void RisEventListener()
    {
        UIEventListener.Get(mFormationBtn).onClick = FormationEvent;
    }

    void RemoveListener()
    {
        UIEventListener.Get(mFormationBtn).onClick = null;
    }

    void ShowFormationInfo(GameObject go)
    {

    }

    void FormationEvent(GameObject go)
    {
        FormationItem item = TeamFormationController.getInstance().GetPreItem();
        int index = item.Position;
        ServiceManager.ServiceScene.GetMainRole().SetOcc(Occid);
        ArrayList msg = new ArrayList();
        // Unlike the hero and baby cards, element 1 of the payload is the int Occid, not an
        // NpcObject.
        msg.Add(index);
        msg.Add(Occid);
        Debug.LogError(Occid);
        TeamFormationController.getInstance().DispatchEvent("SetHeroPosition", msg);
    }

    public override void OnDestroy()
    {
        if (isSpawn == true)
        {
            RemoveListener();
            mFormationBtn = null;
            mStarTrans = null;
            mName = null;
        }
        base.OnDestroy();
    }
}
