/*
 * Per-frame script that sums frame time and calls OnlineAwardController.Timer each time the total
 * reaches one second.
 */
using UnityEngine;

public class OnlineTimerMono : IMonoBase 
{
    private float mIndex;

    public OnlineTimerMono() { }
	// Update is called once per frame
	public override void Update () {
        base.Update();
        mIndex += Time.deltaTime;
        if (mIndex >= 1)
        {
            // Resetting to 0 drops any time past one second; for example, 1.02 becomes 0 rather
            // than 0.02.
            mIndex = 0;
            OnlineAwardController.getInstance().Timer();
        }
	}
}
