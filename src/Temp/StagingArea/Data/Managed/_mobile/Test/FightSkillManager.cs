/*
 * Turns a skill id into a registered behaviour object and spawns timed visual effects, through one
 * instance created on first request. PlayBehavior sets the shared skill flag, reads the skill's
 * config, and for types 0 to 5 builds the matching SkillMonoType object, initialises it with the
 * data and model, and registers it with SceneScriptManager. DestroyBehavior clears the flag and
 * unregisters a behaviour. Each effect method clones a GameObject and wraps it in a
 * DelayEffectMono passed to the single EffectDelayInstance. Init must run before any effect is
 * added, or the null field throws a NullReferenceException, and Unload unregisters and drops that
 * instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 技能播放管理类
/// </summary>
public class FightSkillManager
{
    /// <summary>
    /// Set to true by PlayBehavior and back to false by DestroyBehavior; GetSkillState reports it.
    /// </summary>
    private bool isSkill = false; // 正在释放技能
    /// <summary>
    /// Created and registered by Init and released by Unload; every DelayEffectMono built below is
    /// added to it.
    /// </summary>
    private EffectDelayInstance mEffectDelayInstance; // 延时器
    public FightSkillManager() { }

    static FightSkillManager _self = null;
    /// <summary>
    /// The first call creates the instance, and every later call returns that same object.
    /// </summary>
    public static FightSkillManager GetInstance()
    {
        if (_self != null)
        {
            return _self;
        }
        _self = new FightSkillManager();
        return _self;
    }


    public bool GetSkillState()
    {
        return isSkill;
    }

    public void Init()
    {
        mEffectDelayInstance = new EffectDelayInstance();
        mEffectDelayInstance.ClassName = "EffectDelayInstance";
        mEffectDelayInstance.Init();
        SceneScriptManager.Reg(mEffectDelayInstance);
    }

    public void AddDelayEffect(DelayEffectMono delayMono)
    {
        mEffectDelayInstance.Add(delayMono);
    }

    public void RemoveDelayEffect(DelayEffectMono delayMono)
    {
        mEffectDelayInstance.Remove(delayMono);
    }

    /// <summary>
    /// Clears the shared skill flag for whatever mono is passed in, then removes that mono from
    /// SceneScriptManager.
    /// </summary>
    public void DestroyBehavior(IMonoBase mono)
    {
        isSkill = false;
        SceneScriptManager.UnReg(mono);
    }
    /// <summary>
    /// 播放技能表现
    /// </summary>
    public void PlayBehavior(int skillId, IFightModel model)
    {
        // The flag is raised before the config lookup, so it is already true even when no branch
        // below registers anything.
        isSkill = true;
        SkillData skilldata = ConfigManager.Instance.SkillConfigClass.GetSkillData(skillId);

        // Type 0 and types 4 and 5 are tested by separate ifs, while types 1, 2 and 3 form one
        // else-if chain. Since type holds one value, at most one branch runs, and a type outside 0
        // to 5 registers nothing.
        if (skilldata.type == 0)
        {
            SkillMonoType0 skillmono0 = new SkillMonoType0();
            skillmono0.ClassName = "SkillMonoType0";
            skillmono0.Init(skilldata, model);
            SceneScriptManager.Reg(skillmono0);
        }

        if (skilldata.type == 1)
        {
            SkillMonoType1 skillmono1 = new SkillMonoType1();
            skillmono1.ClassName = "SkillMonoType1";
            skillmono1.Init(skilldata, model);
            SceneScriptManager.Reg(skillmono1); ;
        }
        else if (skilldata.type == 2)
        {
            //主角 伤害摄像机震动
            if (model.type == 0 && skilldata.shaketype != string.Empty)
            {
                // The shake preview runs only for a model of type 0 whose skill has a non-empty
                // shaketype.
                CameraController.Instance.PreviewSkillCamera(2);
            }
            //面对最近怪物攻击
            if (model.type == 0)
            {
                // Only a type 0 model turns to face the nearest enemy, and only when one exists.
                Transform target = RoleManager.Instance.GetNeastEnemy();
                if (target != null)
                {
                    // Zeroing y keeps the turn horizontal. For a target at (3,5,4) and a model at
                    // (0,0,0), the vector becomes (3,0,4) and normalises to (0.6,0,0.8). When the
                    // target is straight above or on the model, the vector stays zero after
                    // Normalize and the facing is left unchanged.
                    Vector3 attackdir = target.localPosition - model.GetModel().transform.localPosition;
                    attackdir.y = 0;
                    attackdir.Normalize();
                    if (attackdir != Vector3.zero)
                    {
                        model.GetModel().transform.forward = attackdir;
                    }
                }
            }
            SkillMonoType2 skillmono2 = new SkillMonoType2();
            skillmono2.ClassName = "SkillMonoType2";
            skillmono2.Init(skilldata, model);
            SceneScriptManager.Reg(skillmono2);
        }
        else if (skilldata.type == 3)
        {
            //主角 伤害摄像机震动
            if (model.type == 0 && skilldata.shaketype != string.Empty)
            {
                CameraController.Instance.PreviewSkillCamera(2);
            }

            // With no main role, the method returns before creating the type 3 behaviour.
            if (FightManager.GetInstance().GetMainRole() == null) return;

            // SetWDTime is applied to the main role, whichever model is casting.
            FightManager.GetInstance().GetMainRole().SetWDTime(4.0f);
            SkillMonoType3 skillmono3 = new SkillMonoType3();
            skillmono3.ClassName = "SkillMonoType3";
            skillmono3.Init(skilldata, model);
            SceneScriptManager.Reg(skillmono3);
        }
        if (skilldata.type == 4)
        {
            SkillMonoType4 skillmono4 = new SkillMonoType4();
            skillmono4.ClassName = "SkillMonoType4";
            skillmono4.Init(skilldata, model);
            SceneScriptManager.Reg(skillmono4);
        }
        if (skilldata.type == 5)
        {
            //主角 伤害摄像机震动
            if (model.type == 0 && skilldata.shaketype != string.Empty)
            {
                CameraController.Instance.PreviewSkillCamera(2);
            }
            //面对最近怪物攻击
            if (model.type == 0)
            {
                Transform target = RoleManager.Instance.GetNeastEnemy();
                if (target != null)
                {
                    // Type 5 repeats the type 2 shake and facing steps before registering its own
                    // behaviour.
                    Vector3 attackdir = target.localPosition - model.GetModel().transform.localPosition;
                    attackdir.y = 0;
                    attackdir.Normalize();
                    if (attackdir != Vector3.zero)
                    {
                        model.GetModel().transform.forward = attackdir;
                    }
                }
            }
            SkillMonoType5 skillmono5 = new SkillMonoType5();
            skillmono5.ClassName = "SkillMonoType5";
            skillmono5.Init(skilldata, model);
            SceneScriptManager.Reg(skillmono5);
        }
    }




    /// <summary>
    /// 播放爆炸特效
    /// </summary>
    public void PlayBoomEffect(UnityEngine.Object obj, Vector3 pos)
    {
        // Runs only when IHelp.GetEffect() returns 3. The clone is parented under the fight
        // container, then placed at a world position and activated.
        if (IHelp.GetEffect() == 3)
        {
            GameObject papar = GameObjectTool.Instantiate(obj);
            papar.transform.parent = FightManager.GetInstance().GetContainer();
            papar.transform.position = pos;
            papar.SetActive(true);
            DelayEffectMono dalymono = new DelayEffectMono();
            dalymono.Init(5.0f, papar);
            GetInstance().AddDelayEffect(dalymono);
        }
    }

    /// <summary>
    /// 播放特效
    /// </summary>
    public void PlayEffect(Vector3 pos, Transform parent, string path)
    {
        // Skips an empty path. A resource that can't be found makes this overload return without
        // logging, and the clone's localPosition is set relative to the given parent.
        if (IHelp.GetEffect() == 3 && path != string.Empty)
        {
            string abname = ComTool.GetABNameByPath(path);
            UnityEngine.Object boomeffect = IResManager.Instance.GetRes(path, abname);
            if (boomeffect == null) return;
            GameObject papar = GameObjectTool.Instantiate(boomeffect);
            papar.transform.parent = parent;
            papar.transform.localPosition = pos;
            DelayEffectMono dalymono = new DelayEffectMono();
            dalymono.Init(5.0f, papar);
            GetInstance().AddDelayEffect(dalymono);
        }

    }

    /// <summary>
    /// 播放特效
    /// </summary>
    public void PlayEffect(Vector3 pos, Transform parent, string path, float delaytime)
    {
        // Like the overload above, but the caller picks the delay passed to DelayEffectMono, and a
        // missing resource is logged as an error.
        if (IHelp.GetEffect() == 3 && path != string.Empty)
        {
            string abname = ComTool.GetABNameByPath(path);
            UnityEngine.Object boomeffect = IResManager.Instance.GetRes(path, abname);
            if (boomeffect == null)
            {
                Debug.LogError("skill res is losing !!!!!!! please check path :" + path);
                return;
            }
            GameObject papar = GameObjectTool.Instantiate(boomeffect);
            papar.transform.parent = parent;
            papar.transform.localPosition = pos;
            DelayEffectMono dalymono = new DelayEffectMono();
            dalymono.Init(delaytime, papar);
            GetInstance().AddDelayEffect(dalymono);
        }

    }

    /// <summary>
    /// 播放受击 特效
    /// </summary>
    public void PlayBeAttackEffect(Vector3 pos)
    {
        if (IHelp.GetEffect() == 3)
        {
            // This path also appears in LabelFightManger's preload list.
            string path = "force/effect/beattack";
            string abname = ComTool.GetABNameByPath(path);
            UnityEngine.Object obj = IResManager.Instance.GetRes(path, abname);
            GameObject papar = GameObjectTool.Instantiate(obj);
            papar.transform.parent = FightManager.GetInstance().GetContainer();
            papar.transform.position = pos;
            DelayEffectMono dalymono = new DelayEffectMono();
            dalymono.Init(5.0f, papar);
            GetInstance().AddDelayEffect(dalymono);
        }
    }

    /// <summary>
    /// 主角攻击 特效
    /// </summary>
    public void PlayAttackEffect(GameObject obj, Transform parent)
    {
        // Unlike the other effect methods, this one has no effect-level check. It copies the
        // template's local position and rotation, so the clone keeps the same offset under the new
        // parent.
        GameObject papar = GameObjectTool.Instantiate(obj);
        papar.transform.parent = parent;
        papar.transform.localPosition = obj.transform.localPosition;
        papar.transform.localRotation = obj.transform.localRotation;
        papar.SetActive(true);
        DelayEffectMono dalymono = new DelayEffectMono();
        dalymono.Init(5.0f, papar);
        GetInstance().AddDelayEffect(dalymono);
    }


    public void Unload()
    {
        // The null check makes a second Unload do nothing. After Unload, Init must run again
        // before any effect is added.
        if (mEffectDelayInstance != null)
        {
            SceneScriptManager.UnReg(mEffectDelayInstance);
            mEffectDelayInstance = null;
        }
    }
}
