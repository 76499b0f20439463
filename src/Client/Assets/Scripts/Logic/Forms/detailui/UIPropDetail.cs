/*
 * Fills a name-and-description popup chosen by PropDetailController's type code. Type 1 reads an
 * item id from the items config, types 2 and 3 format a coin or gold amount with localized text,
 * and type 4 reads an Occ id. The name label's colour comes from a quality value where one is set.
 * Tapping the mask object closes the popup, and Destroy clears that handler and the cached
 * references.
 */
using UnityEngine;

public class UIPropDetail : UIBase
{
    private UILabel mName;
    private UILabel mInfo;
    public GameObject mCloseBtn;

    public override void OnInit()
    {
        base.OnInit();

        Init();
    }
    private void Init()
    {
        // Same sort order and depth as the hero detail panel, so the popup draws above
        // lower-ordered panels.
        transform.GetComponent<UIPanel>().sortingOrder = 1000;
        transform.GetComponent<UIPanel>().depth = 1000;

        mName = transform.FindChild("content/CC/name").GetComponent<UILabel>();
        mInfo = transform.FindChild("content/CC/info").GetComponent<UILabel>();
        mCloseBtn = transform.FindChild("mask").gameObject;

        // For a type outside 1–4, name and info stay empty and the name colour is left unchanged.
        int dataType = PropDetailController.getInstance().GetType();
        string name = string.Empty;
        string info = string.Empty;
        if (dataType == 1)
        {
            int id = (int)(PropDetailController.getInstance().GetData());
            ItemsData itemdata = ConfigManager.Instance.ItemsConfigClass.GetItemData(id);
            mName.color = LHelp.GetNameColorByQuality(itemdata.quality);

            name = itemdata.name;
            info = itemdata.desc;
        }
        else if (dataType == 2)
        {
            int curCoin = (int)(PropDetailController.getInstance().GetData());

            string temp = TextItemManager.getInstance().GetText("coin_formation");
            // The amount fills the localized format, and the colour uses fixed quality 5 for coins
            // (quality 6 is used below for gold).
            name = string.Format(temp, curCoin);
            mName.color = LHelp.GetNameColorByQuality(5);
            info = TextItemManager.getInstance().GetText("coin_infomation");
        }
        else if (dataType == 3)
        {
            int curCoin = (int)(PropDetailController.getInstance().GetData());

            string temp = TextItemManager.getInstance().GetText("gold_formation");
            name = string.Format(temp, curCoin);
            mName.color = LHelp.GetNameColorByQuality(6);
            info = TextItemManager.getInstance().GetText("gold_infomation");
        }
        else if (dataType == 4)//Occ
        {
            // The Occ branch sets name and description but no name colour.
            int occId = (int)(PropDetailController.getInstance().GetData());
            OccData occdata = ConfigManager.Instance.OccConfigClass.GetOccData(occId);

            name = occdata.name;
            info = occdata.desc;
        }

        mName.text = name;
        mInfo.text = info;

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
        UIManager.CloseUI("force/ui/detailui/itemdetailui");
    }

    public override void Destroy()
    {
        RemoveListener();
        mName = null;
        mInfo = null;
        mCloseBtn = null;
        base.Destroy();
    }
}
