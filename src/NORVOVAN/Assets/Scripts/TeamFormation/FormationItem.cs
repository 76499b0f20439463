/*
 * Models one slot of the team formation. FormationItem keeps the slot's root object, its position
 * and whatever has been placed in it, and resets the frame to quality 1 whenever the slot is
 * emptied. BabyFormationItem builds on it for baby slots and shows the baby's icon and quality
 * frame when the slot is filled. An empty baby slot shows either an add button or, for a role with
 * no VIP level, a model picture and hint. Its clicks do not change the formation themselves;
 * unless IsShow is set, they dispatch "ShowCard" or "ChangeHeroData" with the slot position to
 * TeamFormationController.
 */
using UnityEngine;

public class FormationItem
{
    public GameObject root;
    public int Position;
    /// <summary>
    /// Whatever has been placed in the slot, with null meaning empty. Card items cast it to
    /// NpcObject.
    /// </summary>
    public object data;
    protected AsynTexture mIcon;
    protected AsynTexture mModelPic;
    protected GameObject mHint;
    /// <summary>
    /// When true, the baby slot ignores clicks on its icon and add button.
    /// </summary>
    public bool IsShow;
    public GameObject addpic;
    protected UISprite mFrame;
    protected UISprite mFrameBack;
    /// <summary>
    /// root must be assigned first because all children are found under it. The final SetData(null)
    /// leaves the slot empty with quality-1 frames.
    /// </summary>
    public virtual void Init()
    {
        addpic = root.transform.FindChild("add").gameObject;
        mIcon = root.transform.FindChild("pic").GetComponent<AsynTexture>();
        mFrame = root.transform.FindChild("bg").GetComponent<UISprite>();
        mFrameBack = root.transform.FindChild("back").GetComponent<UISprite>();
        mModelPic = root.transform.FindChild("model").GetComponent<AsynTexture>();
        mHint = root.transform.FindChild("hint").gameObject;
        SetData(null);
    }

    /// <summary>
    /// The path argument is ignored, and the call goes straight to SetData(object).
    /// </summary>
    public virtual void SetData(object _data, string path)
    {
        SetData(_data);
    }

    public virtual void SetData(object _data)
    {
        data = _data;
        // Only the empty case is handled here. A filled slot leaves the frame sprites to
        // subclasses.
        if (data == null)
        {
            mFrame.spriteName = LHelp.GetFrameSpriteNameByQuality(1);
            mFrameBack.spriteName = LHelp.GetFrameBackSpriteNameByQuality(1);
        }
    }

    public virtual void Fresh()
    {

    }

    public virtual void OnDestroy()
    {
        root = null;
        mIcon = null;
        data = null;
        mFrame = null;
        mFrameBack = null;
    }
}

public class BabyFormationItem : FormationItem
{
    /// <summary>
    /// Position and root are set before Init because Init searches under root.
    /// </summary>
    public static BabyFormationItem CreatItem(int _position, GameObject _root)
    {
        BabyFormationItem _item = new BabyFormationItem();
        _item.Position = _position;
        _item.root = _root;
        _item.Init();
        return _item;
    }

    /// <summary>
    /// Redraws the slot from its current data, so an empty slot checks the VIP level again.
    /// </summary>
    public override void Fresh()
    {
        SetData(data);
    }

    public override void SetData(object _data)
    {
        // The base call stores data and resets the frames when it is null, before the branch below
        // reads data.
        base.SetData(_data);
        if (data != null)
        {
            // data is expected to be an NpcObject. The as-cast gives null for any other type, and
            // the next line then throws.
            NpcObject h = data as NpcObject;
            int i = h.npcId;
            HeroData d = ConfigManager.Instance.HeroConfigClass.GetHeroData(i);
            Debug.LogError("set baby item id :" + i);
            mFrame.spriteName = LHelp.GetFrameSpriteNameByQuality(d.quality);
            mFrameBack.spriteName = LHelp.GetFrameBackSpriteNameByQuality(d.quality);
            // The icon's previous texture is cleared before the new one is set.
            mIcon.ClearData();
            mIcon.SetData(d.icon, Vector3.one);
            addpic.SetActive(false);
            mHint.SetActive(false);
            mIcon.gameObject.SetActive(true);
            mModelPic.gameObject.SetActive(false);
        }
        else
        {
            mIcon.gameObject.SetActive(false);

            // A VIP level above 0 shows the add button. VIP 0 shows the model picture and hint
            // instead, and clicking the picture opens the VIP screen.
            if (ServiceManager.ServiceScene.GetMainRole().GetVip() > 0)
            {
                addpic.SetActive(true);
                mModelPic.gameObject.SetActive(false);
                mHint.SetActive(false);

            }
            else
            {
                addpic.SetActive(false);
                mModelPic.gameObject.SetActive(true);
                mHint.SetActive(true);
            }
        }
    }

    public override void Init()
    {
        base.Init();
        RisEventListener();
    }

    void RisEventListener()
    {
        UIEventListener.Get(mIcon.gameObject).onClick = ShowFormationInfo;
        UIEventListener.Get(mModelPic.gameObject).onClick = ShowGiftShop;
        UIEventListener.Get(addpic.gameObject).onClick = ShowCard;
    }

    void RemoveListener()
    {
        UIEventListener.Get(mIcon.gameObject).onClick = null;
        UIEventListener.Get(mModelPic.gameObject).onClick = null;
        UIEventListener.Get(addpic.gameObject).onClick = null;
    }

    void ShowGiftShop(GameObject go)
    {
        // Always opens the VIP screen at position 3, whatever the slot.
        VipController.getInstance().SetVipPos(3);
        VipController.getInstance().InitUI();
    }

    void ShowCard(GameObject go)
    {
        if (IsShow)
        {
            return;
        }
        TeamFormationController.getInstance().DispatchEvent("ShowCard", Position);
    }

    void ShowFormationInfo(GameObject go)
    {
        if (IsShow == true)
        {
            return;
        }
        TeamFormationController.getInstance().DispatchEvent("ChangeHeroData", Position);
    }

    public override void OnDestroy()
    {
        // Listeners are removed first because RemoveListener dereferences mIcon, which
        // base.OnDestroy sets to null.
        RemoveListener();
        base.OnDestroy();
    }
}
