/*
 * Behavior-tree action that looks up the Player-tagged object again on every Execute. It stores
 * that object's x and z, with the AI's own height, as moveToLocation, then succeeds.
 */
using UnityEngine;
using RAIN.BehaviorTrees;
using RAIN.Action;
using RAIN.Core;
using RAIN.Entities;
using RAIN.Representation;

[RAINAction]
public class MoveToLastKnownPosition : RAINAction
{
	public MoveToLastKnownPosition()
	{

	}
	
	public override void Start(RAIN.Core.AI ai)
	{
		base.Start(ai);
	}
	
	public override RAINAction.ActionResult Execute(RAIN.Core.AI ai)
	{
		GameObject go = GameObject.FindGameObjectWithTag("Player");
		Vector3 position = new Vector3(go.transform.position.x, ai.Kinematic.Position.y ,go.transform.position.z);

		ai.WorkingMemory.SetItem("moveToLocation", position);

		return RAINAction.ActionResult.SUCCESS;
	}

	
	public override void Stop(RAIN.Core.AI ai)
	{
		base.Stop(ai);
	}	
}
