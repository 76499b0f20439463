/*
 * A user-center panel that reads saved account flags from PlayerPrefs and writes status text into
 * its child labels. OnInit runs Init, which finds the child objects by path, fills the
 * current-user label and gives each of the phone, social and identity rows one of two status
 * strings. Destroy clears the click handlers on the close button and the three rows.
 */
using UnityEngine;

public class UIBindPhone : UIBase
{
    private const string USERCENTER = "content/CC/content/usercenter";
    private string mPhoneText;
    private GameObject mUserCenter;
    private GameObject mCloseBtn;
    private UILabel mCurrentUser;
    private GameObject mBindPhoneBtn;
    private GameObject mBindWeixinBtn;
    private GameObject mShiMingBtn;

    private float mGetCodeTime = 60.0f;

    /// <summary>
    /// Base setup runs first, then Init. Init expects the hierarchy under
    /// content/CC/content/usercenter to exist, because it uses each FindChild result without a null
    /// check.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();
        Init();
    }

    void Init()
    {
        mUserCenter = transform.FindChild(USERCENTER).gameObject;
        mCurrentUser = transform.FindChild("content/CC/content/usercenter/currentuser").GetComponent<UILabel>();
        mBindPhoneBtn = transform.FindChild("content/CC/content/usercenter/bindphone").gameObject;
        mBindWeixinBtn = transform.FindChild("content/CC/content/usercenter/weixin").gameObject;
        mShiMingBtn = transform.FindChild("content/CC/content/usercenter/shiming").gameObject;
        mCloseBtn = transform.FindChild("content/CC/content/usercenter/closebtn").gameObject;
        // The default is the string "null", so a missing key and a saved value of exactly "null"
        // both count as not logged in. In that case the nested username label is hidden.
        string username = PlayerPrefs.GetString("UserName", "null");
        if (username == "null")
        {
            mCurrentUser.text = "未登录账号";
            mCurrentUser.transform.FindChild("username").gameObject.SetActive(false);
        }
        else
        {
            mCurrentUser.transform.FindChild("username").GetComponent<UILabel>().text = username;
        }
        // Any saved value other than "null" marks the phone row as bound, whatever that value
        // contains.
        string isBindP = PlayerPrefs.GetString("BindPhone", "null");
        if (isBindP == "null")
        {
            mBindPhoneBtn.transform.FindChild("state").GetComponent<UILabel>().text = "未设置";
        }
        else
        {
            mBindPhoneBtn.transform.FindChild("state").GetComponent<UILabel>().text = "已绑定";
        }

        string isBindW = PlayerPrefs.GetString("BindWeiXin", "null");
        string isBindQ = PlayerPrefs.GetString("BindQQ", "null");
        // The social row shows as bound if either the WeiXin key or the QQ key holds something
        // other than "null". It shows the not-set text only when both keys are missing or "null".
        if (isBindW == "null" && isBindQ == "null")
        {
            mBindWeixinBtn.transform.FindChild("state").GetComponent<UILabel>().text = "未设置";
        }
        else
        {
            mBindWeixinBtn.transform.FindChild("state").GetComponent<UILabel>().text = "已绑定";
        }

        // The identity row follows the same rule: anything but "null" reads as bound.
        string isShiMing = PlayerPrefs.GetString("ShiMing", "null");
        if (isShiMing == "null")
        {
            mShiMingBtn.transform.FindChild("state").GetComponent<UILabel>().text = "未设置";
        }
        else
        {
            mShiMingBtn.transform.FindChild("state").GetComponent<UILabel>().text = "已绑定";
        }

        RisEventListener();
    }
    void OnCloseBtnClick(GameObject go)
    {
        UIManager.CloseUI("force/ui/bindphone/bindphoneui");
    }
    void RisEventListener()
    {
     
    }

    /// <summary>
    /// Sets the onClick handler of each of the four buttons to null.
    /// </summary>
    void RemoveListener()
    {
        UIEventListener.Get(mCloseBtn).onClick = null;
        UIEventListener.Get(mBindPhoneBtn).onClick = null;
        UIEventListener.Get(mBindWeixinBtn).onClick = null;
        UIEventListener.Get(mShiMingBtn).onClick = null;
    }
    /// <summary>
    /// Base teardown runs before the handlers are cleared. RemoveListener uses the button fields
    /// assigned in Init.
    /// </summary>
    public override void Destroy()
    {
        base.Destroy();
        RemoveListener();
    }
}
