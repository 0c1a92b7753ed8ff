/*
 * Behavior-tree action that writes the Player-tagged object's position into working memory as
 * moveToLocation and succeeds immediately.
 */
using UnityEngine;
using RAIN.BehaviorTrees;
using RAIN.Action;
using RAIN.Core;
using RAIN.Entities;
using RAIN.Representation;

[RAINAction]
public class MoveToLastHeardPosition : RAINAction
{
	#region Attributes
	private Transform _player = null;
	#endregion // Attributes

	public MoveToLastHeardPosition()
	{

	}
	
	public override void Start(RAIN.Core.AI ai)
	{

		// The player transform is looked up once per action instance and then reused on later
		// runs.
		if (_player == null)
		{
			Debug.Log("Piniondze i suawa");
			_player = GameObject.FindGameObjectWithTag("Player").transform;
		}

		base.Start(ai);
	}
	
	public override RAINAction.ActionResult Execute(RAIN.Core.AI ai)
	{
		
		// Keeps the AI's own height, so only x and z follow the player.
		Vector3 position = new Vector3(_player.position.x, ai.Kinematic.Position.y ,_player.position.z);

		ai.WorkingMemory.SetItem("moveToLocation", position);

		return RAINAction.ActionResult.SUCCESS;
	}

	
	public override void Stop(RAIN.Core.AI ai)
	{
		base.Stop(ai);
	}	
}
