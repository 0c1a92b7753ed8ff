/*
 * Drives an enemy searching for a player it has lost sight of. When built after hearing the
 * player, it stores the player's position and two path nodes near it. Each Action call ramps up
 * speed and switches to AIStatesFollowing on sight. Hearing the player again refreshes the stored
 * position. Otherwise the enemy runs to that position and idles there for more than _lookingTime
 * seconds, then hands control to AIStatesPatrolling aimed at one of the stored nodes.
 */
using UnityEngine;

public class AIStatesLooking : AIStates
{
	private float _lookingTime = 5f;
	private float _lookingTimeDelta;
	private Vector3 _lastKnownPosition;

	private GameObject _PointClosestDisappearance;
	private GameObject _PointLastDisappearance;

	public AIStatesLooking(AIMovement aiMovement, bool changedStateByHear)
	{
		if (changedStateByHear)
		{
			PlayerHeard(aiMovement);
		}
	}

	private void PlayerHeard(AIMovement aiMovement)
	{
		_lastKnownPosition = aiMovement.playerPosition.transform.position;


		//Calculate PointClosestToDisappearance
		GameObject[] allPossiblePoints = PlayerWaypointTriggerCollider.pathNodesList.ListToArray();
		// A linear nearest-point search seeded with the first entry, so the node list must not be
		// empty; distances here are full 3D.
		_PointClosestDisappearance = allPossiblePoints[0];
		foreach (GameObject g in allPossiblePoints)
		{
			if ((_PointClosestDisappearance.transform.position - _lastKnownPosition).magnitude > (_lastKnownPosition - g.transform.position).magnitude)
			{
				_PointClosestDisappearance = g;
			}
		}

		//Calculate  PointLastDisappearance
		PathNode _pathNodeScript = _PointClosestDisappearance.GetComponent<PathNode>();
		// The second candidate is the neighbour that the nearest node itself reports as closest to
		// the heard position.
		_PointLastDisappearance = _pathNodeScript.GetClosestPathNodeToTargetPosition(_lastKnownPosition);
	}

	public override void Action(AIMovement aiMovement, AISight aiSight)
	{
		aiMovement.EnemyGrowls("Looking");

        // Speed climbs by 0.2 per call until it reaches runSpeed and can overshoot it once, e.g.
        // 4.9 with runSpeed 5 becomes 5.1.
        if (aiMovement.navMeshAgent.speed < aiMovement.runSpeed)
			aiMovement.navMeshAgent.speed += 0.2f;

		//if we see the player change our state
		if (aiSight.PlayerInSight)
		{
			aiMovement.animator.SetBool("ShouldIdle", false);
			aiMovement.aiStates = new AIStatesFollowing(aiMovement);
			return;
		}

		//if we hear something go there and reset looking delta and save new lastknownposition
		if (aiSight.IsPlayerHearable(aiMovement))
		{
			aiMovement.animator.SetBool("ShouldIdle", false);
			aiMovement.animator.SetBool("CanRun", true);

			PlayerHeard(aiMovement);
			// Hearing the player again restarts the wait at the spot.
			_lookingTimeDelta = 0f;
		}

		//if we reached our destination try random decision of where to go next
		else
		{
			Vector3 myPosition = aiMovement.transform.position;

			// Arrival means being within 0.5 units on the XZ plane; height is ignored.
			if (StaticFunctions.Vec3MagWithoutY(myPosition, _lastKnownPosition) < 0.5f)
			{
				aiMovement.animator.SetBool("CanRun", false);
				aiMovement.animator.SetBool("ShouldIdle", true);
                
				if (_lookingTimeDelta > _lookingTime)
				{
					// Random.Range with ints excludes the upper bound, so i is 0 or 1: 0 targets
					// the closest node and stores the other node as lastPos, 1 does the reverse.
					int i = Random.Range(0, 2);
					aiMovement.currentTarget = i == 0 ? _PointClosestDisappearance : _PointLastDisappearance;
					aiMovement.lastPos = i == 0 ? _PointLastDisappearance.transform.position : _PointClosestDisappearance.transform.position;

					aiMovement.animator.SetBool("ShouldIdle", false);
					aiMovement.aiStates = new AIStatesPatrolling(aiMovement);
				}
				else
				{
					_lookingTimeDelta += Time.deltaTime;
				}
			}
			else //otherwise keep going
			{
				aiMovement.navMeshAgent.SetDestination(_lastKnownPosition);
				aiMovement.Sound("run");
			}
		}
	}
}
