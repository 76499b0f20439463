/// <summary>
/// Turns frame time into one-second ticks for DrakesfightController. Once mIndex reaches 1, it
/// resets to 0, dropping any overshoot, and then calls Timer and TimerJia.
/// </summary>
public class DrakeTimerMono : IMonoBase
{
    private float mIndex = 0;

    public DrakeTimerMono()
    {

    }

    public override void Update()
    {
        base.Update();
        mIndex += UnityEngine.Time.deltaTime;
        if (mIndex >= 1f)
        {
            mIndex = 0;
            DrakesfightController.getInstance().Timer();
            DrakesfightController.getInstance().TimerJia();
        }
    }

}
