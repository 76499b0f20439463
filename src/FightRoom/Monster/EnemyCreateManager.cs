/*
 * Drives the enemy waves of a fight. Init fills a map from wave number to that wave's enemies,
 * either by parsing a string or from round data, and registers an EnemyWaveInstance that does the
 * spawning. OnUpdate waits until no enemies have been alive for a set time and then calls
 * NextWave. NextWave hands the next wave's list to the instance after a short delay. When no wave
 * has the next number, it runs the win sequence instead: the KO display, then FightWin.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyWaveManager
{

    private int mCurrentWave = 0;
    private int mMaxWave = 1;
    private Dictionary<int, List<SimpleEnemy>> mEnemyDic;
    private EnemyWaveInstance mWaveInstance;
    private float mEnemyWaveTime = 1f;

    /// <summary>
    /// mCheckWaveIndex counts time with no enemy alive; mCheckTime is the wait before the next
    /// wave.
    /// </summary>
    private bool mCheckWave = false;
    private float mCheckWaveIndex = 0f;
	private float mCheckTime = 10f;

	public EnemyWaveManager()
	{}

    private static EnemyWaveManager _self = null;
    public static EnemyWaveManager GetInstance()
    {
        if (_self != null)
        {
            return _self;
        }
        _self = new EnemyWaveManager();
        return _self;
    }

    public int GetCurrentWave()
    {
        return mCurrentWave;
    }


    /// <summary>
    /// Waves are split by '|', each written as 'wave;id_pos,id_pos'. For example,
    /// "1;101_2,102_3|2;201_1" gives wave 1 with ids 101 and 102 at positions 2 and 3, wave 2 with
    /// id 201 at position 1, and an mMaxWave of 2. Empty segments, such as after a trailing '|',
    /// are skipped. A repeated wave number throws from Dictionary.Add, and a malformed number
    /// throws from int.Parse.
    /// </summary>
    public void Init(string enemyStr)
    {
        mEnemyDic = new Dictionary<int, List<SimpleEnemy>>();
        string[] mStrs = enemyStr.Split('|');
        for (int i = 0; i < mStrs.Length; i++)
        {
            if (mStrs[i] == string.Empty)
                continue;
            string[] stand = mStrs[i].Split(';');
            int index = int.Parse(stand[0]);
            string str = stand[1];
            string[] parm = str.Split(',');

            List<SimpleEnemy> list = new List<SimpleEnemy>();


            for (int j = 0; j < parm.Length; j++)
            {
                string[] value = parm[j].Split('_');
                SimpleEnemy enemy = new SimpleEnemy();
                enemy.id = int.Parse(value[0]);
                enemy.pos = int.Parse(value[1]);

                list.Add(enemy);
            }
            mEnemyDic.Add(index, list);
            mMaxWave = mEnemyDic.Count;
        }

        mWaveInstance = new EnemyWaveInstance();
        mWaveInstance.ClassName = "EnemyWaveInstance";
        SceneScriptManager.Reg(mWaveInstance);

    }

    private Dictionary<int, LabelRoundData> mRounds;
    public void Init(Dictionary<int, LabelRoundData> rounds)
    {
        mEnemyDic = new Dictionary<int, List<SimpleEnemy>>();
        mRounds = rounds;

        foreach (LabelRoundData data in rounds.Values)
        {
            mEnemyDic.Add(data.round, data.enemys);
        }

        mMaxWave = mEnemyDic.Count;
        mWaveInstance = new EnemyWaveInstance();
        mWaveInstance.ClassName = "EnemyWaveInstance";
        SceneScriptManager.Reg(mWaveInstance);

    }

    /// <summary>
    /// mCurrentWave starts at 0, so the first call starts wave 1. Wave numbers must run 1, 2, 3
    /// without gaps, because the first missing number is treated as the end of the fight.
    /// </summary>
    public void NextWave()
    {
        mCurrentWave++;
        Debug.LogError("currentWave:"+ mCurrentWave +"  maxWave" + mEnemyDic.Count);
        if (mEnemyDic.ContainsKey(mCurrentWave))
        {
            FightHeroController.getInstance().SetWave(mCurrentWave,mMaxWave);

            // Only later waves get the wave-change display. Reaching mMaxWave also switches the
            // background music to the boss track.
            if (mCurrentWave > 1)
            {
                FightHeroController.getInstance().ChangeWave();
            }
            if (mCurrentWave == mMaxWave)
            {
                Object obj = IResManager.Instance.GetRes("force/sound/fightbgboss", "fightbgboss");
                SceneBGSoundManager.Instance.Play(obj);
            }
            CSharpEnumerator.Instance.YieldReturn(mEnemyWaveTime, DelayNextWave);

        }
        else
        {
            Debug.LogError("FightWin");
            // Restores normal speed before the win sequence: the KO display comes 2 seconds later,
            // and FightWin follows 1 second after that.
            Time.timeScale = 1f;
            FightHeroController.getInstance().HidePauseBtn();
            CSharpEnumerator.Instance.YieldReturn(2f, DelayShowKO);
            if (FightManager.GetInstance().GetBaby() != null)
            {
                FightManager.GetInstance().GetBaby().GetController().SetCommandStop();
            }
        }


    }

    private void DelayShowKO()
    {
        FightHeroController.getInstance().ShowKO();
        CSharpEnumerator.Instance.YieldReturn(1f, DelayCallWin);
        

    }

    private void DelayCallWin()
    {
        FightManager.GetInstance().FightWin();
    }
    private void DelayNextWave()
    {
        // For fight type 2, a wave label is shown before the wave's list is handed to the spawner.
        if(FightManager.GetInstance().GetFightType() == 2)
        {
            Debug.LogError("show wave");
            FightHeroController.getInstance().ShowLabelWave();
        }

        List<SimpleEnemy> current = mEnemyDic[mCurrentWave];
		mWaveInstance.Init(current);
    }

    public void CreateEnemyEffect(int creator, int isBoss)
    {
        if (mWaveInstance != null)
        {
            mWaveInstance.CreateEnemyEffect(creator, isBoss);
        }
    }

    public void OnUpdate()
    {
        if (IHelp.GetFightOver() || IHelp.GetGamePause())
            return;
        int currentAlive = FightManager.GetInstance().GetEnemyCount();
        if (currentAlive == 0)
        {
            mCheckWave = true;
        }
        else
        {
            mCheckWave = false;
            mCheckWaveIndex = 0;
        }

        if (mCheckWave)
        {
            // Time.deltaTime already scales with Time.timeScale and is multiplied by it again
            // here. At timeScale 1 the wait is 10 seconds; at timeScale 2 the counter grows four
            // times as fast, so the wait is 2.5 real seconds. Any living enemy resets the counter.
            mCheckWaveIndex += Time.deltaTime*Time.timeScale;
            if (mCheckWaveIndex > mCheckTime)
            {
                mCheckWave = false;
                mCheckWaveIndex = 0;
                Debug.LogError("mCheckWaveIndexTime:" + mCheckWaveIndex);
                NextWave();
            }
        }
    }

    /// <summary>
    /// Resets wave progress so the singleton can be initialised again for the next fight; Init must
    /// have run first.
    /// </summary>
    public void Unload()
    {
        mEnemyDic.Clear();
        mEnemyDic = null;
        SceneScriptManager.UnReg(mWaveInstance);
        mWaveInstance = null;
        mCurrentWave = 0;
        mCheckWave = false;
        mCheckWaveIndex = 0;
    }

}
