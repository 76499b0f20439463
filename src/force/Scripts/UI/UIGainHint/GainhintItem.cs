/*
 * One reward cell in the gain popup. CreateItem stores the cloned object, the reward data and the
 * cell's index, then init finds the picture, name, border and fragment marker and fills them
 * according to the reward type. It also delays the scale and alpha tweens by 0.2 s per index and
 * binds a click. Clicking passes a detail type and a value to PropDetailController and opens its
 * view. OnDestroy unbinds the click and destroys the cloned object.
 */
using UnityEngine;

public class GainhintItem  {
    private GameObject mRoot;
    private OneRewardData mData;
    private int mIndex;

    private AsynTexture mPic;
    private UILabel mName;
    private UISprite mBorder;
    private GameObject mDebris;

    public static GainhintItem CreateItem(GameObject root, OneRewardData data,int _index)
    {
        GainhintItem _item = new GainhintItem();
        _item.mRoot = root;
        _item.mData = data;
        _item.mIndex = _index;
        _item.init();
        return _item;
    }

    private void init()
    {
        mPic = mRoot.transform.FindChild("pic").GetComponent<AsynTexture>();
        mName = mRoot.transform.FindChild("name").GetComponent<UILabel>();
        mBorder = mRoot.transform.FindChild("border").GetComponent<UISprite>();
        mDebris = mRoot.transform.FindChild("debris").gameObject;
        SetData();
        // Delaying by index makes the cells appear one after another: cell 0 at once, cell 3 after
        // 0.6 s.
        mRoot.GetComponent<TweenScale>().delay = mIndex * 0.2f;
        mRoot.GetComponent<TweenScale>().PlayForward();
        mRoot.GetComponent<TweenAlpha>().delay = mIndex * 0.2f;
        mRoot.GetComponent<TweenAlpha>().PlayForward();
        RisEventListener();
    }

    /// <summary>
    /// 刷新界面
    /// </summary>
    private void SetData()
    {
        mDebris.SetActive(false);
        // Reward types handled here are 2, 1, 3, 4 and 7. Any other type leaves the picture and
        // name as the template had them, with the fragment marker hidden.
        if (mData.type == 2)
        {
            mPic.SetData("force/icons/item/coin", Vector3.one);
            mName.text = "x" + mData.num;
            SetBorder("squareborder");
        }
        else if (mData.type == 1)
        {
            mPic.SetData("force/icons/item/gold", Vector3.one);
            mName.text = "x" + mData.num;
            SetBorder("squareborder");
        }
        else if (mData.type == 3)
        {
            ItemsData _data = ConfigManager.Instance.ItemsConfigClass.GetItemData(mData.id);
            // Config items of type 4 also show the fragment marker.
            if (_data.type == 4)
            {
                mDebris.SetActive(true);
            }
            // A kuang value other than "0", "1" or "2" leaves the border as the template had it.
            if (_data.kuang == "0")
            {
                SetBorder("hideborder");
            }
            else if (_data.kuang == "1")
            {
                SetBorder("squareborder");
            }
            else if (_data.kuang == "2")
            {
                SetBorder("roundborder");
            }
            mPic.SetData(_data.icon, Vector3.one);
            mName.text = _data.name + "x" + mData.num;
        }
        else if (mData.type == 4)
        {
            HeroData _data = ConfigManager.Instance.HeroConfigClass.GetHeroData(mData.id);
            mPic.SetData(_data.icon, Vector3.one);
            // Heroes show only their name, with no count.
            mName.text = _data.name;
            SetBorder("roundborder2");
        }
        else if (mData.type == 7)
        {
            mPic.SetData("force/icons/item/4006", Vector3.one);
            mName.text = "x" + mData.num;
            SetBorder("squareborder");
        }

    }
    /// <summary>
    /// 设置边框显示状态
    /// </summary>
    /// <param name="_bordertype"></param>
    private void SetBorder(string _bordertype)
    {
        // An unknown key matches no case and changes nothing.
        switch (_bordertype)
        {
            case "hideborder":
                mBorder.gameObject.SetActive(false);
                break;
            case "squareborder":
                mBorder.gameObject.SetActive(true);
                mBorder.spriteName = "iconbg_blue";
                break;
            case "roundborder":
                mBorder.gameObject.SetActive(true);
                mBorder.spriteName = "bg_skill";
                break;
            case "roundborder2":
                mBorder.gameObject.SetActive(true);
                mBorder.spriteName = "bg_topkuang";
                break;
        }
    }

    /// <summary>
    /// 点击物品查看物品信息
    /// </summary>
    /// <param name="go"></param>
    private void ClickRoot(GameObject go)
    {
        if (mData.type == 2)
        {
            PropDetailController.getInstance().SetType(2);
            PropDetailController.getInstance().SetData(mData.num);
            PropDetailController.getInstance().InitUi();
        }
        else if (mData.type == 1)
        {
            PropDetailController.getInstance().SetType(3);
            PropDetailController.getInstance().SetData(mData.num);
            PropDetailController.getInstance().InitUi();
        }

        else if (mData.type == 4)
        {
            HeroData _data = ConfigManager.Instance.HeroConfigClass.GetHeroData(mData.id);
            PropDetailController.getInstance().SetType(5);
            // Passes the id read from the hero config entry that was looked up by mData.id.
            PropDetailController.getInstance().SetData(_data.id);
            PropDetailController.getInstance().InitUi();
        }
        else if (mData.type == 7)
        {
            PropDetailController.getInstance().SetType(6);
            PropDetailController.getInstance().SetData(mData.num);
            PropDetailController.getInstance().InitUi();
        }
        else if (mData.type == 3)
        {
            ItemsData _data = ConfigManager.Instance.ItemsConfigClass.GetItemData(mData.id);
            PropDetailController.getInstance().SetType(1);
            PropDetailController.getInstance().SetData(_data.id);
            PropDetailController.getInstance().InitUi();

        }

    }
    private void RisEventListener()
    {
        UIEventListener.Get(mRoot).onClick = ClickRoot;
    }

    private void RemoveListener()
    {
        UIEventListener.Get(mRoot).onClick = null;
    }
    public void OnDestroy()
    {
        RemoveListener();
        GameObjectTool.Destroy(mRoot);
        mRoot = null;
    }
}
