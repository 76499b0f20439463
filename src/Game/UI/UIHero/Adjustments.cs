/*
 * Drives a settings panel with a three-way quality choice, two on/off toggles (yinxiao and music)
 * and a bind-phone entry. OnInit finds the child objects and shows defaults. It then wires the
 * click handlers and replays the saved PlayerPrefs through those same handler methods, so the
 * stored values and the visible state end up matched. Every handler writes its PlayerPrefs key and
 * then calls IHelp.SetSettings. Destroy detaches the handlers and drops the cached references.
 */
using UnityEngine;


public class Adjustments : UIBase {

    private GameObject mCloseBtn;
    /// <summary>
    /// mDown, mAmong and mHigh are the clickable frames. The matching Btn objects are the dian
    /// markers inside them, which show the selected quality.
    /// </summary>
    private Transform mDown;
    private GameObject mDownBtn;
    private Transform mAmong;
    private GameObject mAmongBtn;
    private Transform mHigh;
    private GameObject mHightBtn;
    /// <summary>
    /// Each toggle has an on object and an off object, and exactly one of each pair is active.
    /// Clicking the visible one switches to the other.
    /// </summary>
    private GameObject mYinxiaoOn;
    private GameObject mYinxiaoOff;
    private GameObject mMusicOn;
    private GameObject mMusicOff;
    private GameObject mBindPhone;

    public override void OnInit()
    {
        base.OnInit();
        InitUi();
    }

    private void InitUi()
    {
        mCloseBtn = transform.FindChild("content/CC/content/close").gameObject;
        mDown = transform.FindChild("content/CC/content/quality/down/kuang");
        mDownBtn = transform.FindChild("content/CC/content/quality/down/kuang/dian").gameObject;
        mAmong = transform.FindChild("content/CC/content/quality/zhong/kuang");
        mAmongBtn = transform.FindChild("content/CC/content/quality/zhong/kuang/dian").gameObject;
        mHigh = transform.FindChild("content/CC/content/quality/high/kuang");
        mHightBtn = transform.FindChild("content/CC/content/quality/high/kuang/dian").gameObject;
        mYinxiaoOn = transform.FindChild("content/CC/content/yinxiao/swich/on").gameObject;
        mYinxiaoOff = transform.FindChild("content/CC/content/yinxiao/swich/off").gameObject;
        mMusicOn = transform.FindChild("content/CC/content/music/swich/on").gameObject;
        mMusicOff = transform.FindChild("content/CC/content/music/swich/off").gameObject;
        mBindPhone = transform.FindChild("content/CC/content/bindphone").gameObject;
        // A user-center value of 0 hides the bind-phone entry, but its click handler is still
        // registered below.
        if (GameConfig.GetUserCenter()==0)
        {
            mBindPhone.SetActive(false);
        }

        // These defaults are shown before saved settings are applied: middle quality, with both
        // toggles on. They stay if no preference was ever saved.
        mDownBtn.SetActive(false);
        mAmongBtn.SetActive(true);
        mHightBtn.SetActive(false);

        mYinxiaoOn.SetActive(true);
        mYinxiaoOff.SetActive(false);
        mMusicOn.SetActive(true);
        mMusicOff.SetActive(false);

        RisEventListener();
        // Runs after all the lookups above, because the handler methods it calls use the cached
        // objects.
        InitSettings();
    }

    private void InitSettings()
    {
        // Each key returns -1 when it was never saved. That value matches none of the branches
        // below, so the defaults stay in place. Replaying through the handlers also writes the
        // same value back and calls IHelp.SetSettings once for each setting it applies.
        int yinxiao = PlayerPrefs.GetInt("game_sound",-1);
        int music = PlayerPrefs.GetInt("game_music", -1);
        int effect = PlayerPrefs.GetInt("game_effect", -1);

        // The mapping looks inverted from the handler names. A stored 1 calls OnClickYinxiaoOff,
        // which shows the on object and stores 1 again. A stored 0 calls OnClickYinxiaoOn, which
        // shows the off object and stores 0.
        if (yinxiao==1)
        {
            OnClickYinxiaoOff(null);
        }
        else if (yinxiao==0)
        {
            OnClickYinxiaoOn(null);
        }

        if (music==1)
        {
            OnClickMusicOff(null);
        }
        else if (music==0)
        {
            OnClickMusicOn(null);
        }

        // game_effect uses 1, 2 and 3 for down, among and high. Any other value keeps the middle
        // default.
        if (effect==1)
        {
            OnClickDownBtn(null);
        }
        else if (effect==2)
        {
            OnClickAmongBtn(null);
        }
        else if (effect==3)
        {
            OnClickHightBtn(null);
        }
    }

    /// <summary>
    /// Quality clicks go to the frame transforms, not the dian markers. The handlers therefore sit
    /// on objects that this class never deactivates.
    /// </summary>
    private void RisEventListener()
    {
        UIEventListener.Get(mCloseBtn).onClick = OnClickCloseBg;
        UIEventListener.Get(mDown.gameObject).onClick = OnClickDownBtn;
        UIEventListener.Get(mAmong.gameObject).onClick = OnClickAmongBtn;
        UIEventListener.Get(mHigh.gameObject).onClick = OnClickHightBtn;
        UIEventListener.Get(mYinxiaoOn.gameObject).onClick = OnClickYinxiaoOn;
        UIEventListener.Get(mYinxiaoOff.gameObject).onClick = OnClickYinxiaoOff;
        UIEventListener.Get(mMusicOn.gameObject).onClick = OnClickMusicOn;
        UIEventListener.Get(mMusicOff.gameObject).onClick = OnClickMusicOff;
        UIEventListener.Get(mBindPhone).onClick = BindPhone;
    }

    private void RemoveListener()
    {
        UIEventListener.Get(mDown.gameObject).onClick = null;
        UIEventListener.Get(mAmong.gameObject).onClick = null;
        UIEventListener.Get(mHigh.gameObject).onClick = null;
        UIEventListener.Get(mYinxiaoOn.gameObject).onClick = null;
        UIEventListener.Get(mYinxiaoOff.gameObject).onClick = null;
        UIEventListener.Get(mMusicOn.gameObject).onClick = null;
        UIEventListener.Get(mMusicOff.gameObject).onClick = null;
        UIEventListener.Get(mBindPhone).onClick = null;
    }

    /// <summary>
    /// Hands off to DXIGame.ComeInUserCenter, and the panel itself stays open.
    /// </summary>
    private void BindPhone(GameObject go)
    {
        DXIGame.ComeInUserCenter();
    }

    private void OnClickCloseBg(GameObject go)
    {
        UIManager.CloseUI("force/ui/adjustmentsui/adjustmentsui");
    }

    /// <summary>
    /// Shows only this quality's marker, stores its number in game_effect and applies the settings.
    /// Null is accepted for go because go is never read, which lets InitSettings call this
    /// directly.
    /// </summary>
    private void OnClickDownBtn(GameObject go)
    {
        mDownBtn.SetActive(true);
        mAmongBtn.SetActive(false);
        mHightBtn.SetActive(false);
        PlayerPrefs.SetInt("game_effect", 1);
        IHelp.SetSettings();
    }

    private void OnClickAmongBtn(GameObject go)
    {
        mDownBtn.SetActive(false);
        mAmongBtn.SetActive(true);
        mHightBtn.SetActive(false);
        PlayerPrefs.SetInt("game_effect", 2);
        IHelp.SetSettings();
    }

    private void OnClickHightBtn(GameObject go)
    {
        mDownBtn.SetActive(false);
        mAmongBtn.SetActive(false);
        mHightBtn.SetActive(true);
        PlayerPrefs.SetInt("game_effect", 3);
        IHelp.SetSettings();
    }

    /// <summary>
    /// Switches yinxiao off: the off object becomes visible and game_sound is set to 0.
    /// </summary>
    private void OnClickYinxiaoOn(GameObject go)
    {
        mYinxiaoOn.SetActive(false);
        mYinxiaoOff.SetActive(true);
        PlayerPrefs.SetInt("game_sound", 0);
        IHelp.SetSettings();
    }

    /// <summary>
    /// Switches yinxiao back on: the on object becomes visible and game_sound is set to 1.
    /// </summary>
    private void OnClickYinxiaoOff(GameObject go)
    {
        mYinxiaoOn.SetActive(true);
        mYinxiaoOff.SetActive(false);
        PlayerPrefs.SetInt("game_sound", 1);
        IHelp.SetSettings();
    }

    /// <summary>
    /// Same as the yinxiao pair, but for music: the off object becomes visible and game_music is
    /// set to 0.
    /// </summary>
    private void OnClickMusicOn(GameObject go)
    {
        mMusicOn.SetActive(false);
        mMusicOff.SetActive(true);
        PlayerPrefs.SetInt("game_music", 0);
        IHelp.SetSettings();
    }

    private void OnClickMusicOff(GameObject go)
    {
        mMusicOn.SetActive(true);
        mMusicOff.SetActive(false);
        PlayerPrefs.SetInt("game_music", 1);
        IHelp.SetSettings();
    }

    /// <summary>
    /// The click handlers are detached before the fields are nulled, because RemoveListener reads
    /// those fields.
    /// </summary>
    public override void Destroy()
    {
        base.Destroy();
        RemoveListener();

        mDown = null;
        mDownBtn = null;
        mAmong = null;
        mAmongBtn = null;
        mHigh = null;
        mHightBtn = null;
        mYinxiaoOn = null;
        mYinxiaoOff = null;
        mMusicOn = null;
        mMusicOff = null;
    }
}
