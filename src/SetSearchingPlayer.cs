/*
 * Behavior-tree action that sets the working-memory flag isSearchingPlayer to true on each Execute
 * and reports SUCCESS. Start and Stop only call the base class.
 */
using UnityEngine;
using RAIN.BehaviorTrees;
using RAIN.Action;
using RAIN.Core;
using RAIN.Entities;
using RAIN.Representation;

[RAINAction]
public class SetSearchingPlayer : RAINAction
{
	public SetSearchingPlayer()
	{
	}
	
	public override void Start(RAIN.Core.AI ai)
	{
		base.Start(ai);
	}
	
	public override RAINAction.ActionResult Execute(RAIN.Core.AI ai)
	{		
		ai.WorkingMemory.SetItem("isSearchingPlayer", true);
		return RAINAction.ActionResult.SUCCESS;
	}
	
	public override void Stop(RAIN.Core.AI ai)
	{
		base.Stop(ai);
	}	
}
