/*
 * Queues textures with display names and plays them back one at a time: every 0.5 seconds Update
 * takes the next entry, sets it as the particle material's main texture, shows a hint built from
 * the name, and replays the particle system and its child systems. Init must be called before the
 * first playback, because Update uses mPs.
 */
using System.Collections.Generic;
using UnityEngine;
public class VipMono:IMonoBase
{
	private ParticleSystem mPs;
	private List<string> mNameList;

	private List<AsynTexture> mTargetTextureList;
	private bool mPlay;
	private float mTimeIndex;
	private float mTime = 0.5f;
	
	public void Init(ParticleSystem ps)
	{
		mPs = ps;
		mTimeIndex = 0;
	}
	public void Add(AsynTexture t,string name)
	{
		if (mTargetTextureList==null) {
			mTargetTextureList = new List<AsynTexture>();
		}	
		if (mNameList==null) {
			mNameList = new List<string>();
		}	
		
		mPlay = true;
		mTargetTextureList.Add(t);
		mNameList.Add(name);
	}
	public override void Update()
	{
		base.Update();

		if (!mPlay)
			return;
		
		mTimeIndex += Time.deltaTime;
		// The timer keeps running after the queue empties, so a new entry may wait up to 0.5
		// seconds.
		if (mTimeIndex > mTime) {
			mTimeIndex = 0;
			
			if (mTargetTextureList.Count > 0)
			{
				AsynTexture t = mTargetTextureList[0];
				string name = mNameList[0];
				
				mNameList.RemoveAt(0);
				mTargetTextureList.RemoveAt(0);
				
				mPs.gameObject.SetActive(true);
				mPs.GetComponent<Renderer>().material.SetTexture("_MainTex",t.GetTexture());

				var hintText = TextItemManager.getInstance().GetText("lottery_hint_get_hint");
				var msg = string.Format(hintText,name);
				MsgHintController.getInstance().Hint(msg);
				mPs.Play();
				
				// Children with no ParticleSystem are skipped.
				for (int i=0; i<mPs.transform.childCount; i++) {
					
					var ps = mPs.transform.GetChild(i).GetComponent<ParticleSystem>();
					if (ps!=null) {
						ps.Play();
					}
				}
			}
		}
		
	}
}
