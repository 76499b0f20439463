/*
 * Lists at most one current task per task type as cells under a grid. InitCellData picks each
 * type's first task that has no player record or a tag other than 2, and puts tag 1 entries before
 * tag 0 ones. It then builds a TaskCellItem for each entry. Every cell gets GetCallBack, which
 * destroys all cells and rebuilds the list from the player's current task data.
 */
using System.Collections.Generic;
using UnityEngine;

public class UITasks : UIBase
{
    private GameObject mCloseBtn;
    private GameObject mObj;
    private Transform mPanel;
    private List<TaskCellItem> mTaskList;
    private List<UserTaskInfo> mTaskShowList;
    #region UIBase callback execute
    public override void OnInit()
    {
        base.OnInit();
        Init();
    }
    #endregion

    #region init
    void Init()
    {
        mCloseBtn = transform.FindChild("content/CC/content/bg/close").gameObject;
        mObj = transform.FindChild("content/CC/ItemList/task").gameObject;
        mPanel = transform.FindChild("content/CC/ItemList/UIGrid"); ;
        // Sorting order is set on the UIPanel that is the grid's parent.
        base.SetSortOrder(mPanel.transform.parent.GetComponent<UIPanel>());
        RisEventListener();
        InitCellData();
    }

    /// <summary>
    /// 初始化cell数据
    /// </summary>
    void InitCellData()
    {
        mTaskList = new List<TaskCellItem>();
        mTaskShowList = new List<UserTaskInfo>();
        #region 原始处理
         Dictionary<int, List<TaskData>> dict = ConfigManager.Instance.TaskConfigClass.GetAllTask();
         List<UserTaskInfo> sumList = new List<UserTaskInfo>();
         foreach (int i in dict.Keys)
         {
             List<TaskData> tData = dict[i];
             for (int j = 0; j < tData.Count; j++)
             {
                 int taskId = tData[j].id;
                 // A task with no player record counts as new, with tag 0 and progress "0".
                 UserTaskInfo taskInfo = ServiceManager.ServiceScene.GetMainRole().GetUserTaskInfo(taskId);
                 if (taskInfo == null)
                 {
                     taskInfo = new UserTaskInfo();
                     taskInfo.id = taskId;
                     taskInfo.tag = 0;
                     taskInfo.type = i;
                     taskInfo.progress = "0";
                     sumList.Add(taskInfo);
                     // break keeps at most one task per type: the first without a record or with a
                     // tag other than 2; a type whose tasks all have tag 2 adds nothing.
                     break;
                 }
                 else
                {
                    if (taskInfo.tag != 2)
                    {
                        sumList.Add(taskInfo);
                        break;
                    }
                 }
             }
          }
         // Two passes put tag 1 entries first and then tag 0, each in collection order; entries
         // with any other tag are collected but not shown.
         for (int i = 0; i < sumList.Count; i++)
         {
             if (sumList[i].tag == 1)
             {
                 mTaskShowList.Add(sumList[i]);
             }
         }

         for (int i = 0; i < sumList.Count; i++)
         {
             if (sumList[i].tag == 0)
             {
                 mTaskShowList.Add(sumList[i]);
             }
         }
        #endregion

        for (int i = 0; i < mTaskShowList.Count; i++)
        {
            GameObject item = GameObjectTool.Instantiate(mObj);
            item.SetActive(true);
            item.name = "task" + i;
            item.transform.parent = mPanel;
            // Rows step down 148 units from y 154, e.g. 154, 6 and -142 for three tasks.
            item.transform.localPosition = new Vector3(0, 154 - i * 148, 0);
            item.transform.localScale = Vector3.one;
            TaskCellItem taskItem = TaskCellItem.CreateTaskDragItem(item.transform, mTaskShowList[i].type, mTaskShowList[i].id,
                                                         mTaskShowList[i].tag, mTaskShowList[i].progress, GetCallBack);
            mTaskList.Add(taskItem);
        }
    }

    void GetCallBack()
    {
        // Existing cells are destroyed first; InitCellData then replaces both lists with new ones.
        ClearData();
        InitCellData();
    }

    void ClearData()
    {
        for (int i = 0; i < mTaskList.Count; i++)
        {
            mTaskList[i].OnDestroy();
        }
        mTaskList.Clear();
        mTaskShowList.Clear();
    }
    #endregion

    #region listener
    void RisEventListener()
    {
        UIEventListener.Get(mCloseBtn).onClick = CloseBtn;
    }

    void RemoveListener()
    {
        UIEventListener.Get(mCloseBtn).onClick = null;
    }
    #endregion

    #region envet handler
    void CloseBtn(GameObject go)
    {
        UIManager.CloseUI("force/ui/tasksui/tasksui");
    }
    #endregion

    public override void Destroy()
    {
        base.Destroy();
        RemoveListener();
        mCloseBtn = null;
        mObj = null;
        mPanel = null;
        for (int i = 0; i < mTaskList.Count; i++)
        {
           mTaskList[i].OnDestroy();
        }
        mTaskList.Clear();
        mTaskList = null;
    }
}
