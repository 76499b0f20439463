/*
 * Loads one NPC's model through the resource manager and shows it under the scene object named
 * EnemyTrans for a preview camera. ShowEnemy looks up the NPC config, and SetModelPath records the
 * model path and hides the preview texture. LoadRes then subscribes to the completion event and
 * queues the load. OnModelPreLoadComplete instantiates the model, disables its gameplay
 * components, fits and tints it, then shows the texture and camera. UnLoad drops the listener and
 * destroys spawned models; OnDestroy runs it before clearing references.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EnemyInfoData
{
    public const string Event_EnemyInfoModelLoadComplete = "Event_EnemyInfoModelLoadComplete";

    private Transform mEnemyTrans;
    private Transform mEnemyCamera;
    private string mModelPath = string.Empty;
    private List<GameObject> mShowModels;
    private List<string> mPreLoadList;
    private List<string> mModelPaths;
    private GameObject mTexture;
    private NpcData  npcdata;
    public EnemyInfoData()
    {

    }

    /// <summary>
    /// Use this factory rather than the constructor, because Init finds the scene transforms and
    /// creates the lists that every later call touches.
    /// </summary>
    public static EnemyInfoData CreatEnemyInfoModel()
    {
        EnemyInfoData model = new EnemyInfoData();
        model.Init();
        return model;
    }

    private void Init()
    {
        // Requires an EnemyTrans object in the scene with a direct child named EnemyCamera; later
        // steps parent models under the first and toggle the second.
        mEnemyTrans = GameObjectTool.Find("EnemyTrans").transform;
        mEnemyCamera = mEnemyTrans.FindChild("EnemyCamera");
        mModelPaths = new List<string>();
        mShowModels = new List<GameObject>();
      
    }
    /// <summary>
    /// 展示模型
    /// </summary>
    /// <param name="texture">只用来控制激活与否 </param>
    /// <param name="npcid">npc对于模型id</param>
    public void ShowEnemy(GameObject texture, int npcid)
    {
        mTexture = texture;
        npcdata = ConfigManager.Instance.NpcConfigClass.GetNpcData(npcid);
        SetModelPath(npcdata.model);    
    }

    public void OnDestroy()
    {
        UnLoad();
        mEnemyTrans = null;
        mEnemyCamera = null;
        mShowModels = null;
        mModelPaths.Clear();
        mModelPaths = null;
        npcdata = null;
    }

    private void SetModelPath(string path)
    {
        if (mModelPath != string.Empty)
        {
            return;
        }
        // Hides the texture until OnModelPreLoadComplete has a model ready to render into it.
        mTexture.SetActive(false);
        mModelPath = path;
        InitModel();
    }

    private void InitModel()
    {
        // OnModelPreLoadComplete spawns one model per entry in this list.
        mModelPaths.Add(mModelPath);
        LoadRes(mModelPaths);
    }

    private void LoadRes(List<string> paths)
    {
        UnLoad();
        IClientEventManager.ClientDispatcher.AddEventListener(Event_EnemyInfoModelLoadComplete, OnModelPreLoadComplete);
        // A separate copy of the paths goes to the resource manager. UnLoad uses its non-null
        // state to know that spawned models may need destroying.
        mPreLoadList = new List<string>();
        for (int i = 0; i <= paths.Count - 1; i++)
        {
            mPreLoadList.Add(paths[i]);
        }
        IResManager.Instance.AddResTask(mPreLoadList, Event_EnemyInfoModelLoadComplete);
    }

    private void UnLoad()
    {
       
        IClientEventManager.ClientDispatcher.RemoveEventListener(Event_EnemyInfoModelLoadComplete, OnModelPreLoadComplete);
        if (mPreLoadList != null)
        {
          
            mPreLoadList.Clear();
            mPreLoadList = null;
            // Walks backwards so that RemoveAt does not shift entries still to be visited.
            for (int i = mShowModels.Count - 1; i >= 0; i--)
            {
                if (mShowModels[i] != null)
                {
                    GameObjectTool.Destroy(mShowModels[i]);
                    mShowModels.RemoveAt(i);
                }
            }
        }
        mEnemyCamera.gameObject.SetActive(false);
        mModelPath = string.Empty;
    }

    private void OnModelPreLoadComplete(object cea)
    {
        // Unsubscribes first so the handler runs once per queued load.
        IClientEventManager.ClientDispatcher.RemoveEventListener(Event_EnemyInfoModelLoadComplete, OnModelPreLoadComplete);

        for (int i = 0; i < mModelPaths.Count; i++)
        {
            string bundlename = ComTool.GetABNameByPath(mModelPaths[i]);
            UnityEngine.Object modelobj = IResManager.Instance.GetRes(mModelPaths[i], bundlename);
            GameObject item = GameObjectTool.Instantiate(modelobj) as GameObject;

            item.transform.parent = mEnemyTrans;
            // The prefab must carry all four of these components, since each GetComponent result
            // is used directly. Disabling them keeps the preview model's movement, damage,
            // navigation and collision logic off.
            item.GetComponent<RoleController>().enabled = false;
            item.GetComponent<DamageController>().enabled = false;
            item.GetComponent<NavMeshAgent>().enabled = false;
            item.GetComponent<BoxCollider>().enabled = false;
            item.AddComponent<EnemyRound>().SetModel(item.transform);
            Debug.LogError("get detail :" + npcdata.detail_id);
            EnemyInfoDetail emd =  ConfigManager.Instance.EnemyInfoConfigClass.GetData(npcdata.detail_id);
            emd.AdaptModel(item.transform);
            SetHSV(item);
            IHelp.SetLayer(item.transform, 10);
            mShowModels.Add(item);
        }
        mTexture.SetActive(true);
        mEnemyCamera.gameObject.SetActive(true);
    }

    private void SetHSV(GameObject model)
    {
        // Reading renderer.material gives each renderer its own material instance, so the tint
        // changes only this model and not the shared asset.
        SkinnedMeshRenderer[] renderers = model.GetComponentsInChildren<SkinnedMeshRenderer>();
        List<Material> list = new List<Material>();
        for (int i = 0; i < renderers.Length; i++)
        {
            list.Add(renderers[i].material);
        }

        for (int i = 0; i < list.Count; i++)
        {
            list[i].SetFloat("_Factor", 0.4f);
            list[i].SetFloat("_H", npcdata.h);
            list[i].SetFloat("_S", npcdata.s);
            list[i].SetFloat("_V", npcdata.v);
        }
    }


}
