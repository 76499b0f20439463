/*
 * Binds one task row in a list to its prefab children and fills it from the task config. Init
 * caches the labels, progress sprite and two buttons under the given transform, stores the task's
 * type, id, tag and progress, and then calls InitData to fill the row. A tag of 1 makes the row
 * claimable. Clicking the claim button grants the award, writes the task back as finished on the
 * main role and fires the caller's callback once. OnDestroy unhooks the click and destroys the
 * row's game object.
 */
using UnityEngine;

public class TaskCellItem : UIDragItem
{
    Transform transform;

    UILabel mLabelName;
    UILabel mLabelDesc;
    UILabel mLabelProgress;
    UILabel mLabelAward;

    UISprite mSpriteProgress;

    GameObject mBtn;
    GameObject mBtnNot;

    VoidDelegate callback;

    int mType;

    int mId;

    int mTag;

    string mProgress;

    int mAward;

    /// <summary>
    /// Builds the item and runs Init straight away, so the returned row is already filled.
    /// </summary>
    public static TaskCellItem CreateTaskDragItem(Transform t, int type, int id, int tag, string progress, VoidDelegate _callback)
    {
        TaskCellItem item = new TaskCellItem();
        item.Init(t, type, id, tag, progress, _callback);
        return item;
    }

    /// <summary>
    /// Each FindChild path must exist under t. A missing child yields null, and the GetComponent or
    /// gameObject access after it then throws.
    /// </summary>
    public void Init(Transform t, int type, int id, int tag, string progress, VoidDelegate _callback)
    {
        root = t.gameObject;
        callback = _callback;
        transform = t;
        mLabelName = transform.FindChild("info/name").GetComponent<UILabel>();
        mLabelDesc = transform.FindChild("info/desc").GetComponent<UILabel>();
        mLabelProgress = transform.FindChild("info/progressLabel").GetComponent<UILabel>();
        mLabelAward = transform.FindChild("info/num").GetComponent<UILabel>();
        mSpriteProgress = transform.FindChild("info/progressSprite").GetComponent<UISprite>();
        mBtn = transform.FindChild("btnget").gameObject;
        mBtnNot = transform.FindChild("btnnotget").gameObject;
        mType = type;
        mId = id;
        mTag = tag;
        mProgress = progress;
        callback = _callback;
        InitData();
    }

    void InitData()
    {
        TaskData tdata = ConfigManager.Instance.TaskConfigClass.GetTaskByTypeId(mType, mId);
        mAward = tdata.award;
        mLabelName.text = tdata.name;
        mLabelDesc.text = tdata.desc;
        mLabelProgress.text = mProgress + "%";
        mLabelAward.text = tdata.award.ToString();
        // Progress is parsed as a percentage string: "50" gives 0.5 and a 101-pixel bar out of a
        // full 202. A non-numeric string makes float.Parse throw.
        float dtt = float.Parse(mProgress) / 100f;
        // At 5% or less the bar drops to the sprite's minimum width, so "3" gives minWidth rather
        // than 6 pixels.
        if (dtt <= 0.05f)
        {
            mSpriteProgress.width = mSpriteProgress.minWidth;
        }
        else
        {
            mSpriteProgress.width = Mathf.FloorToInt(202 * dtt);
        }
        // Only tag 1 shows the claim button and wires its click. Every other tag shows the
        // inactive button with no handler.
        if (mTag == 1)
        {
            mBtn.SetActive(true);
            mBtnNot.SetActive(false);
            UIEventListener.Get(mBtn).onClick = OnClickGet;
        }
        else
        {
            mBtn.SetActive(false);
            mBtnNot.SetActive(true);
        }
    }

    void OnClickGet(GameObject go)
    {
        // The same award value goes both to gold and to BonusDiamond. The task is then written
        // back with status 2 and progress "100".
        ServiceManager.ServiceScene.GetMainRole().AddGold(mAward);
        CSharpRoot.Instance.BonusDiamond(mAward);
        ServiceManager.ServiceScene.GetMainRole().UpdateUserTaskInfo(mId, mType, 2, "100");
        if (callback != null)
        {
            callback();
            // Cleared after the call so the callback runs at most once for this row.
            callback = null;
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (mBtn != null)
        {
            UIEventListener.Get(mBtn).onClick = null;
        }
        mLabelName = null;
        mLabelDesc = null;
        mLabelProgress = null;
        mLabelAward = null;
        mSpriteProgress = null;
        mBtn = null;
        callback = null;
        // The transform is still held here because it is not cleared above, so the row's own game
        // object can be destroyed after the other references are dropped.
        if (transform != null)
        {
            GameObjectTool.Destroy(transform.gameObject);
        }
    }
}
