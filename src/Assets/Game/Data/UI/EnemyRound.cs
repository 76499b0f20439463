/*
 * Each frame turns the model given to SetModel about its own Y axis; until one is set, or once it
 * is destroyed, nothing moves.
 */
using UnityEngine;

/// <summary>
/// 怪物介绍里的模型慢慢转圈展示 (界面打开时战斗暂停, 所以用不受暂停影响的时间)
/// </summary>
public class EnemyRound : MonoBehaviour
{
    const float RoundSpeed = 30f;   //每秒转的角度

    Transform mModel;

    public void SetModel(Transform model)
    {
        mModel = model;
    }

    void Update()
    {
        if (mModel == null) return;
        // At 30 degrees per second one full turn takes 12 seconds.
        mModel.Rotate(0f, RoundSpeed * Time.unscaledDeltaTime, 0f);
    }
}
