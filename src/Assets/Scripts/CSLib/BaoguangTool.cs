/*
 * Plain data holders with public fields and no methods, describing a player's missions, profile,
 * tasks and guide progress. UserMission nests a list of UserMissionStar entries, each pairing a
 * section number with a star count.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserMissionStar
{
	public int 		section;
	public int		star;
}

public class UserMission
{
	public int chapter;
	public int type;
	public List<UserMissionStar> sections;
	/// <summary>
	/// Starts as a non-null string, so a new mission has a value here before anything assigns one.
	/// </summary>
	public string award_geted = "0_0_0";
}

public class UserInfo
{
	public string 	userid;
	public string 	username;
	public int 		level;
	public int 		occ;
	public string 	occs;
	public int 		coin;
	public int 		gold;
	public int 		vip;
	public string 	mission;
	public string 	sign;
	public string 	firstsign;
	public string 	lastsign;
	public int 		continuesign;
	public int 		combo;
	public string 	lastlogin;
	public int 		babynum;
	public int 		heroawardlevel;
	public int 		equipawardlevel;
	public int 		labpoint;
	public int 		labcount;
	public string	astrictshop;
	public int 		passnum;
	public int 		passtime;
	public int 		lotterycount;
}

public class UserTaskInfo
{
    public int 		id;
    public int 		type;
    public int 		tag;
    /// <summary>
    /// Stored as a string rather than an int, and starts as "0" so a new task never carries null.
    /// </summary>
    public string 	progress = "0";
}

public class UserGuidesInfo
{
    public int 		id;
    public int 		ispass;
    public string 	stepstate;
}

public class GuideState
{
	public int 		index;
	public int 		isPass;
}
