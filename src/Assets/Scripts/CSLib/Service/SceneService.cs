/*
 * Holds the main role and hands out unique NPC and item ids. Start creates the role and both id
 * lists, each seeded with 1000000, so it must run before any id call. Externally added ids join
 * the lists, so later generated ids land above them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SceneService : IService
{
	RoleObject				mMainRole;
	
	List<int> 				mRandomIdsNpc;

	List<int> 				mRandomItemIds;

	public SceneService()
	{

	}

	public override void Start ()
	{		
		if( Started )
		{
			return;
		}

		base.Start ();

		mMainRole = new RoleObject();

		mRandomIdsNpc = new List<int>();
		mRandomIdsNpc.Add(1000000);

		mRandomItemIds = new List<int>();
		mRandomItemIds.Add(1000000);
	
		DebugTool.Log("SceneService Start");
	}
	
	public override void Stop ()
	{			
		if( Stoped )
		{
			return;
		}

		base.Stop ();

		mMainRole = null;
	}
	
	public RoleObject GetMainRole()
	{
		return mMainRole;
	}

	public int GetRandomNpcId()
	{
		// One above the current largest: after Start the first call gives 1000001, then 1000002.
		int id = Max( mRandomIdsNpc ) + 1;
		mRandomIdsNpc.Add(id);

		return id;
	}

	public void AddRandomNpcId( int id )
	{
		if( !mRandomIdsNpc.Contains( id ) )
		{
			mRandomIdsNpc.Add( id );
		}
	}

	public int GetRandomItemId()
	{
		int id = Max( mRandomItemIds ) + 1;
		mRandomItemIds.Add(id);

		return id;
	}

	public void AddRandomItemId( int id )
	{
		if( !mRandomItemIds.Contains( id ) )
		{
			mRandomItemIds.Add( id );
		}
	}

	private int Max( List<int> list )
	{
		// Sorts the caller's list in place; the seed added in Start keeps it non-empty.
		list.Sort();
		
		return list[list.Count - 1];
	}

}
