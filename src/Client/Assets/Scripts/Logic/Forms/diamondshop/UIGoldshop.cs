/*
 * Builds the gold shop panel. On init it caches child nodes, hides the row template, wires the
 * close buttons and clones one row per gold-shop id from the money config, placed 250 units apart
 * along x under the grid. Each row is named after its config id, so the buy handler can recover
 * the id from the clicked button's parent. A purchase spends diamonds first and adds coins only if
 * that succeeds; otherwise it shows a hint and may open a diamond shop chosen by charge type.
 * Destroy removes every listener before releasing references.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 金币商店：用钻石购买金币（money_conf中typ为1的档位）
/// </summary>
public class UIGoldshop : UIBase
{
    private UIScrollView mScrollView;
    private GameObject mBgCloseBtn;
    private GameObject mCloseBtn;
    private Transform mGoldItem;
    private GameObject mGoldli;
    private List<GameObject> mItems;

    public override void OnInit()
    {
        base.OnInit();
        Init();
    }
    public override void UIFresh(object args)
    {
    }
    private void Init()
    {
        // These child paths must match the prefab; FindChild returning null here would fail at the
        // GetComponent or gameObject access.
        mScrollView = transform.FindChild("content/CC/content/ItemList").GetComponent<UIScrollView>();
        SetSortOrder(mScrollView.panel);
        mBgCloseBtn = transform.FindChild("bg").gameObject;
        mCloseBtn = transform.FindChild("content/CC/content/btn/closebtn").gameObject;
        mGoldItem = transform.FindChild("content/CC/content/ItemList/uiGrid");
        mGoldli = transform.FindChild("content/CC/content/one").gameObject;
        // The template stays hidden, and each clone is activated individually in GoldItem.
        mGoldli.SetActive(false);
        mItems = new List<GameObject>();
        RisEventListener();
        GoldItem();
    }
    private void GoldItem()
    {
        List<int> gold = ConfigManager.Instance.MoneyConfigClass.GetAllGoldShopId();
        for (int i = 0; i < gold.Count; i++)
        {
            MoneyData moneydata = ConfigManager.Instance.MoneyConfigClass.GetMoneyData(gold[i]);
            GameObject go = GameObjectTool.Instantiate(mGoldli);
            go.SetActive(true);
            // The row's name carries its config id; ShopBtn parses it back with int.Parse.
            go.name = moneydata.id + string.Empty;
            go.transform.parent = mGoldItem;
            // For example, the third row (i = 2) sits at x = 500.
            go.transform.localPosition = new Vector3(i * 250, 0, 0);
            go.transform.localScale = Vector3.one;

            string numText = TextItemManager.getInstance().GetText("numgold");
            go.transform.FindChild("num").GetComponent<UILabel>().text = string.Format(numText, moneydata.num);
            go.transform.FindChild("cost").GetComponent<UILabel>().text = moneydata.diamond + string.Empty;
            go.transform.FindChild("icon").GetComponent<AsynTexture>().SetData(moneydata.icon, Vector3.one);
            // All rows share one handler, which tells rows apart only by the parent's name.
            UIEventListener.Get(go.transform.FindChild("btn").gameObject).onClick = ShopBtn;
            mItems.Add(go);
        }
    }
    public void PlayBuySuccessedSound()
    {
        // Plays with a 0.2 second delay, and only when IHelp reports sound as 1; nothing plays if
        // the node has no AudioSource.
        AudioSource soundSource = transform.FindChild("content/CC").GetComponent<AudioSource>();
        if (soundSource != null)
        {
            if (IHelp.GetSound() == 1)
                soundSource.PlayDelayed(0.2f);
        }
    }
    private void RisEventListener()
    {
        UIEventListener.Get(mBgCloseBtn).onClick = CloseBtn;
        UIEventListener.Get(mCloseBtn).onClick = CloseBtn;
    }
    private void RemoveListener()
    {
        UIEventListener.Get(mBgCloseBtn).onClick = null;
        UIEventListener.Get(mCloseBtn).onClick = null;
        for (int i = 0; i < mItems.Count; i++)
        {
            UIEventListener.Get(mItems[i].transform.FindChild("btn").gameObject).onClick = null;
        }
    }
    //购买：扣除钻石，获得金币
    private void ShopBtn(GameObject go)
    {
        // go is the button, and its parent is the row named by id. int.Parse throws if that name
        // is not a number.
        int id = int.Parse(go.transform.parent.name);
        MoneyData moneydata = ConfigManager.Instance.MoneyConfigClass.GetMoneyData(id);
        // Coins are added only when CostDiamond reports success, so a failed cost grants nothing.
        if (ServiceManager.ServiceScene.GetMainRole().CostDiamond(moneydata.diamond))
        {
            ServiceManager.ServiceScene.GetMainRole().AddCoin(moneydata.num);
            GoldShopController.getInstance().PlayBuySuccessedSound();
            string text = TextItemManager.getInstance().GetText("goldshop_success");
            MsgHintController.getInstance().Hint(string.Format(text, moneydata.num));
        }
        else
        {
            MsgHintController.getInstance().Hint(TextItemManager.getInstance().GetText("notenoughdiamond"));
            // Charge type 1 opens the not-enough-diamond shop with type 1, and type 2 opens the
            // diamond shop. Any other value shows only the hint.
            if (GameConfig.GetChargeDiamondType() == 1)
            {
                NotDiamondshopController.getInstance().SetType(1);
                NotDiamondshopController.getInstance().InitUI();
            }
            else if (GameConfig.GetChargeDiamondType() == 2)
            {
                DiamondShopController.getInstance().InitUi();
            }
        }
    }
    private void CloseBtn(GameObject go)
    {
        UIManager.CloseUI("force/ui/goldshopui/goldshopui");
    }

    public override void Destroy()
    {
        // Listeners are removed while mItems and the button references are still set, because
        // RemoveListener walks them.
        RemoveListener();
        base.Destroy();
        mItems.Clear();
        mItems = null;
        mScrollView = null;
        mBgCloseBtn = null;
        mCloseBtn = null;
        mGoldItem = null;
        mGoldli = null;
    }
}
