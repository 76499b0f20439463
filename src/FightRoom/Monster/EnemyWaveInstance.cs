/*
 * Spawns one wave of enemies handed over by EnemyWaveManager. Init copies the wave's list and
 * starts the run. Each time the time counter reaches mEnemyCreateTime, Update opens doors at the
 * queued positions, takes the first queued enemy and asks FightManager to create it. When the
 * queue is empty it stops and hides all doors half a second later.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyWaveInstance : IMonoBase
{

    private List<SimpleEnemy> mCurrentWaveList;

    private bool mStart = false;

    private float mEnemyCreateTime = 0.2f;
    private bool mEffectCreating = false;
    private float mEffectCreateIndex = 0f;
    private float mEffectCreateTime = 0.5f;

    private List<EnemyDoor> mDoors;

    private bool mIsShowDoor = false;
    private float doortime = 0;

    private string labdoorpath = "force/effect/labeleffects/door";
    public void Init(List<SimpleEnemy> ids)
    {
        mCurrentWaveList = new List<SimpleEnemy>();
        foreach (SimpleEnemy p in ids)
        {
            mCurrentWaveList.Add(p);
        }
        // time is not advanced in this class; Update relies on it reaching mEnemyCreateTime
        // between spawns.
        time = 0f;
        mStart = true;
        // A new door list is made for each wave, so doors from the previous wave are not reused.
        mDoors = new List<EnemyDoor>();
    }

    void Stop()
    {
        time = 0f;
        mStart = false;
        mEffectCreateIndex = 0f;
        mEffectCreating = false;
        mIsShowDoor = false;
    }

    public override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// Expects Init to have run, since both lists are dereferenced without null checks.
    /// </summary>
    public override void OnDestroy()
    {
        mDoors.Clear();
        mDoors = null;
        mStart = false;
        time = 0f;
        mStart = false;
        mEffectCreateIndex = 0f;
        mEffectCreating = false;
        mIsShowDoor = false;
        mCurrentWaveList.Clear();
        mCurrentWaveList = null;
        base.OnDestroy();
    }

    private void CheckDoorOnpen()
    {
        if (mCurrentWaveList.Count > 0)
        {
            for (int i = 0; i < mCurrentWaveList.Count; i++)
            {
                SimpleEnemy enemy = mCurrentWaveList[i];
                this.OpenDoor(enemy.pos);
                // Each queued enemy adds mEnemyCreateTime, plus 0.3 at the end; three enemies add
                // 0.2 × 3 + 0.3 = 0.9.
                doortime += mEnemyCreateTime;
            }
            doortime += 0.3f;
        }
    }

    /// <summary>
    /// Reuses and reactivates any door already at this position, or otherwise creates one through
    /// FightManager. Either way, the door's time grows by mEnemyCreateTime per call.
    /// </summary>
    private void OpenDoor(int pos)
    {
        EnemyDoor door = null;
        for (int i = 0; i < mDoors.Count; i++)
        {
            if (mDoors[i].pos == pos)
            {
                door = mDoors[i];
                if (!door.door.activeSelf)
                {
                    door.door.SetActive(true);
                }
            }
        }

        if (door == null)
        {
            door = new EnemyDoor();
            door.pos = pos;
            door.door = FightManager.GetInstance().CreatDoor(door);
            mDoors.Add(door);

        }
        door.time += mEnemyCreateTime;
    }

    private void CheckDoorClose()
    {
        if (mDoors != null)
        {
            for (int i = 0; i < mDoors.Count; i++)
            {
                mDoors[i].door.SetActive(false);
                mDoors[i].time = 0;
            }
        }
    }

    public void CreateEnemyEffect(int creator, int isBoss)
    {
        // Only one creation effect plays at a time. mEffectCreating is cleared in Update after 0.5
        // seconds of deltaTime, summed only on spawn ticks.
        if (!mEffectCreating)
        {
            mEffectCreating = true;
            FightManager.GetInstance().PlayCreateEnemyEffect(creator, isBoss);
        }
    }

    public override void Update()
    {
        base.Update();
        if (!mStart)
            return;
        if (IHelp.GetGamePause() || IHelp.GetFightOver())
            return;
            if (time >= mEnemyCreateTime)
            {
                // While mIsShowDoor is false, every spawn tick opens doors for all enemies still
                // queued, including the one about to spawn.
                if (!mIsShowDoor)
                {
                    CheckDoorOnpen();
                }

                if (mCurrentWaveList.Count > 0)
                {
                    SimpleEnemy enemy = mCurrentWaveList[0];
                    mCurrentWaveList.RemoveAt(0);
                    time = 0f;
                    FightManager.GetInstance().CreateEnemy(enemy.id, enemy.pos);

                    // The effect timer below is the last step, so returning here skips only that
                    // timer.
                    if (!mEffectCreating)
                        return;
                    mEffectCreateIndex += Time.deltaTime;
                    if (mEffectCreateIndex >= mEffectCreateTime)
                    {
                        mEffectCreateIndex = 0f;
                        mEffectCreating = false;
                    }
                }
                else
                {
                    // Empty queue: spawning stops, and the doors close 0.5 seconds later.
                    this.Stop();
                    CSharpEnumerator.Instance.YieldReturn(0.5f, CheckDoorClose);
                }
            }
        
    }
}

public class EnemyDoor
{
    public int pos;
    public float time = 0;
    public GameObject door;
}
