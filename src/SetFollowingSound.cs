/*
 * Behavior-tree action that writes the boolean result of its value expression into followingSound
 * during Start. Its Execute always succeeds.
 */
using UnityEngine;
using RAIN.Action;
using RAIN.Core;
using RAIN.Entities;
using RAIN.Representation;

[RAINAction]
public class SetFollowingSound : RAINAction
{
	public Expression value = new Expression();

	public SetFollowingSound()
	{

	}

	public override void Start(RAIN.Core.AI ai)
	{
		// An unset or invalid expression leaves followingSound as it was.
		if (value != null && value.IsValid)
		{
			ai.WorkingMemory.SetItem("followingSound", value.Evaluate<bool>(0.0f, ai.WorkingMemory));
		}

		base.Start(ai);
	}

	public override RAINAction.ActionResult Execute(RAIN.Core.AI ai)
	{

		return RAINAction.ActionResult.SUCCESS;
	}


	public override void Stop(RAIN.Core.AI ai)
	{
		base.Stop(ai);
	}	
}
