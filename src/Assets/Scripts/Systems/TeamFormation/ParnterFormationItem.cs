/// <summary>
/// A partner slot. CreatItem sets position and root, then Init hooks one click handler on the whole
/// root object. SetData treats data as a boxed int occupation id: a positive id shows that
/// occupation's quality frame and icon, while null or a non-positive id shows the add picture.
/// Clicking an occupied slot dispatches "ChangeHeroData". Clicking an empty slot dispatches
/// "ShowCard" only when the main role has any occupations.
/// </summary>
public class ParnterFormationItem:FormationItem
{
    public ParnterFormationItem()
    {
        
    }
    public static ParnterFormationItem CreatItem(int _position, UnityEngine.GameObject _root)
    {
        ParnterFormationItem item = new ParnterFormationItem();
        item.Position = _position;
        item.root = _root;
        item.Init();
        return item;
    }
    public override void SetData(object _data)
    {
        base.SetData(_data);
       
        if (data != null) {
            // This unboxing cast needs data to be a boxed int; any other type throws
            // InvalidCastException. An id of 0 or less displays as empty.
            int id = (int)data;
            if (id > 0)
            {
                OccData o = ConfigManager.Instance.OccConfigClass.GetOccData(id);
                UnityEngine.Debug.LogError("set Occ item id :" + id );
                 mFrame.spriteName = LHelp.GetFrameSpriteNameByQuality(o.quality);
                 mFrameBack.spriteName = LHelp.GetFrameBackSpriteNameByQuality(o.quality);
                 mIcon.ClearData();
                 mIcon.SetData(o.icon, UnityEngine.Vector3.one);
                 this.mIcon.gameObject.SetActive(true);
                 addpic.SetActive(false);
            }
            else
            {
                this.mIcon.gameObject.SetActive(false);
                addpic.SetActive(true);
             }
        } else {
            this.mIcon.gameObject.SetActive(false);
            addpic.SetActive(true);
       }
    }
    public override void Init()
    {
        base.Init();
        RisEventListener();
    }
    private void RisEventListener()
    {
        UIEventListener.Get(root).onClick = ShowFormationInfo;
    }
    private void RemoveListener()
    {
        UIEventListener.Get(root).onClick = null;
    }
    
    void ShowFormationInfo(UnityEngine.GameObject go)
    {
        if (IsShow)
            return;
        // This test only checks for null, so a slot holding 0 dispatches ChangeHeroData even
        // though it shows the add picture.
        if (data != null)
        {
            TeamFormationController.getInstance().
                DispatchEvent("ChangeHeroData", Position);
        }
        else
        {
            var occlis = ServiceManager.ServiceScene.GetMainRole().GetOccs();
            if (occlis.Count > 0)
            {
            TeamFormationController.getInstance().
                DispatchEvent("ShowCard", Position);
            }
            else
            {
                    // With no occupations, only an error log is written and no event is
                    // dispatched.
                    UnityEngine.Debug.LogError("当前伙伴不足");
            }
        }
    }
    public override void OnDestroy()
    {
        // Clears the root click handler before base teardown.
        RemoveListener();
        base.OnDestroy();
    }
}
