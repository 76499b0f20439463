/*
 * Wraps one owned hero entry. It caches the hero's config HeroData by npcId and asks the main role
 * for current attack and HP. From those it derives next-level values and fight power.
 */
using UnityEngine;

public class NpcObject
{
    public int id;
    public int npcId;
    public int level;
    public int isFight;
    public int isFormation;
    public int isBaby;
    public int isLock;
    public int  isProbation;
    public bool hangup;
    public int  isDrakeFormation;
	
	
	HeroData herodata;
    public int isBuy;
    public HeroData GetHeroData()
    {
        // Refetches when the cache is empty or npcId has changed since the last lookup.
        if (herodata == null || herodata.id != npcId)
        {
            herodata = ConfigManager.Instance.HeroConfigClass.GetHeroData(npcId);
        }
        return herodata;
    }

    public int GetNpcNextFightPower()
    {
        // Uses the same power formula as GetNpcFightPower, fed with values one level up: current
        // attack plus attack_inc, and HP plus hp_inc.
        int att = GetNpcNextAttack();
        int hp = GetNpcNextHp();
        return LHelp.GetHeroPower(att, hp);
    }
    public int GetNpcFightPower()
    {
        int att = GetNpcAttack();
        int hp = GetNpcHp();
        return LHelp.GetHeroPower(att, hp);
    }
    public bool isStarMax()
    {
        Debug.Log(" GetHeroData().evolutionId :" + GetHeroData().evolutionId);
        return GetHeroData().evolutionId == 1 || GetHeroData().evolutionId == -1;

    }
    public bool isLevelMax()
    {
        // A level at or above levelmax counts as maxed.
        return level >= GetHeroData().levelmax;
    }
    public int GetNpcAttack()
    {
        return ServiceManager.ServiceScene.GetMainRole().GetHeroAttack(this);
    }
    public int GetNpcNextAttack()
    {
        int att = GetNpcAttack();
        return att + GetHeroData().attack_inc;
    }
    public int GetNpcNextHp()
    {
        int hp = GetNpcHp();
        return hp + GetHeroData().hp_inc;
    }
    public int GetNpcHp()
    {
        return ServiceManager.ServiceScene.GetMainRole().GetHeroHp(this);
    }
}
