/*
 * Behavior-tree action that stores the string Following under phantarukState in working memory on
 * each Execute and reports SUCCESS. Start and Stop only call the base class.
 */
using UnityEngine;
using RAIN.BehaviorTrees;
using RAIN.Action;
using RAIN.Core;
using RAIN.Entities;
using RAIN.Representation;

[RAINAction]
public class SetPhantarukStateFollowing : RAINAction
{
	public SetPhantarukStateFollowing()
	{
	}
	
	public override void Start(RAIN.Core.AI ai)
	{
		base.Start(ai);
	}
	
	public override RAINAction.ActionResult Execute(RAIN.Core.AI ai)
	{		
		ai.WorkingMemory.SetItem("phantarukState", "Following");
		return RAINAction.ActionResult.SUCCESS;
	}

	
	public override void Stop(RAIN.Core.AI ai)
	{
		base.Stop(ai);
	}	
}
