/*
 * Behavior-tree action that sets the working-memory flag canAttackPlayer to true on each Execute
 * and reports SUCCESS. Start and Stop only call the base class.
 */
using UnityEngine;
using RAIN.Action;
using RAIN.Core;
using RAIN.Entities;
using RAIN.Representation;

[RAINAction]
public class SetCanAttack : RAINAction
{
	public SetCanAttack()
	{
		
	}
	public override void Start(RAIN.Core.AI ai)
	{
		base.Start(ai);
	}
	
	public override RAINAction.ActionResult Execute(RAIN.Core.AI ai)
	{	
		ai.WorkingMemory.SetItem("canAttackPlayer", true);
		
		return RAINAction.ActionResult.SUCCESS;
	}

	
	public override void Stop(RAIN.Core.AI ai)
	{
		base.Stop(ai);
	}	
}
