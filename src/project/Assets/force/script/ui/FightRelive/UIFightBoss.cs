/*
 * Boss-intro banner: plays its AudioSource when the sound setting is 1, slides Top left and Bottom
 * right on each OnUpdate, and closes itself after 1.5 seconds.
 */
using UnityEngine;

public class UIFightBoss : UIBase
{
    private Transform mTop;
    private Transform mBottom;
    private float mTime = 1.5f;
    private float mIndex;
	private AudioSource mAS;

    public override void OnInit()
    {
        base.OnInit();
        InitUI();
    }

    private void InitUI()
    {
        mTop = transform.FindChild("content/CC/content/Top");
        mBottom = transform.FindChild("content/CC/content/Bottom");
		mAS = transform.GetComponent<AudioSource>();
		if( IHelp.GetSound() == 1 )
		{
			mAS.Play();
		}
    }
	public void OnUpdate()
    {
        if (!Inited)
        {
            return;
        }
        // Moves one unit per call, not scaled by deltaTime, so slide speed depends on frame rate.
        mTop.localPosition += new Vector3(-1f, 0, 0);
        mBottom.localPosition += new Vector3(1f, 0, 0);
        mIndex += Time.deltaTime;
        // Closes once accumulated time reaches 1.5 seconds.
        if (mIndex >= mTime)
        {
            UIManager.CloseUI("force/ui/fightherosui/bossui");
        }
    }

    public override void Destroy()
    {
        base.Destroy();
        mTop = null;
        mBottom = null;
    }
}
