/*
 * Behavior-tree action that moves the AI between waypoints of the WanderNet set by updating
 * varMoveTo. Start aims at the waypoint closest to the body. When StaticFunctions.Vec3MagWithoutY
 * from body to target is under 2, Execute swaps the target for a random neighbour of that
 * waypoint, and it always reports SUCCESS.
 */
using UnityEngine;
using RAIN.BehaviorTrees;
using RAIN.Action;
using RAIN.Core;
using RAIN.Entities;
using RAIN.Navigation;
using RAIN.Navigation.Targets;
using RAIN.Representation;
using RAIN.Navigation.Waypoints;
using RAIN.Navigation.Graph;

[RAINAction]
public class WanderLocation : RAINAction
{
	/// <summary>
	/// Holds the waypoint reached before the current one, and starts at the origin.
	/// </summary>
	private Vector3 _lastLocation = Vector3.zero;
	
	public WanderLocation()
	{

	}

	public override void Start(RAIN.Core.AI ai)
	{
		base.Start(ai);
		WaypointSet waypointSet = NavigationManager.Instance.GetWaypointSet("WanderNet");
		int nearestWaypointIndex = waypointSet.GetClosestWaypointIndex(ai.Body.transform.position);
		ai.WorkingMemory.SetItem("varMoveTo", waypointSet.Graph.GetNode(nearestWaypointIndex).Localize());
	}

	
	public override RAINAction.ActionResult Execute(RAIN.Core.AI ai)
	{
		Vector3 currentLocation = ai.WorkingMemory.GetItem<Vector3>("varMoveTo");
		if(StaticFunctions.Vec3MagWithoutY(ai.Body.transform.position, currentLocation) < 2f)
		{
			Vector3 newLocation = Vector3.zero;

			Vector3 lastLocation = currentLocation;
			WaypointSet waypointSet = NavigationManager.Instance.GetWaypointSet("WanderNet");
			int nearestWaypointIndex = waypointSet.GetClosestWaypointIndex(currentLocation);
			NavigationGraphNode node = waypointSet.Graph.GetNode(nearestWaypointIndex);
			if(node.OutEdgeCount > 1)
			{
				do
				{
					// Redraws until the neighbour differs from the waypoint reached before this
					// one, so the AI does not turn straight back.
					nearestWaypointIndex = Random.Range(0, node.OutEdgeCount);
					newLocation = node.EdgeOut(nearestWaypointIndex).ToNode.Localize();
				}
				while (newLocation == _lastLocation);
			}
			else
			{
				// With a single out-edge that neighbour is taken, even if it leads back.
				newLocation = node.EdgeOut(0).ToNode.Localize();
			}
				// Records the waypoint just reached for the next choice.
				_lastLocation = lastLocation;

			currentLocation = newLocation;
		}
		
		ai.WorkingMemory.SetItem("varMoveTo", currentLocation);

		return RAINAction.ActionResult.SUCCESS;
	}

	
	public override void Stop(RAIN.Core.AI ai)
	{
		base.Stop(ai);
	}	
}
