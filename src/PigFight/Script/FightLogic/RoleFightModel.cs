/*
 * Hero fight model: after base setup, it sets the controller's sounds from the hero config.
 */
using UnityEngine;

public class RoleFightModel : IFightModel
{
	public override void Init()
	{
		base.Init();
		
		HeroData data = ConfigManager.Instance.HeroConfigClass.GetHeroData(heroId);
		mController.SetSound(data.attacksound1, data.attacksound2, data.attacksound3, data.beattacksound);
	}
}
