/*
 * State objects for AIMovement. Each Action call, made from AIMovement.FixedUpdate, reads AISight
 * and may replace aiMovement.aiStates with a new state, which takes over from the next call. Idle
 * only waits to become Following; Patrolling walks between PathNodes and switches to Following on
 * sight or to Looking on hearing.
 */
using System;
using UnityEngine;

public abstract class AIStates
{
    public abstract void Action(AIMovement aiMovement, AISight aiSight);
}

public class AIStatesIdle : AIStates
{
    public override void Action(AIMovement aiMovement, AISight aiSight)
    {
        if (aiSight.inRangeOfHearing && aiSight.PlayerInSight)
        {
            aiMovement.aiStates = new AIStatesFollowing(aiMovement);
        }
    }
}

public class AIStatesPatrolling : AIStates
{
    public AIStatesPatrolling(AIMovement aiMovement)
    {
        // Because the constructor touches the agent, states can only be built after AIMovement has
        // assigned navMeshAgent.
        aiMovement.navMeshAgent.speed = aiMovement.walkSpeed;
    }

    public override void Action(AIMovement aiMovement, AISight aiSight)
    {
        aiMovement.EnemyGrowls("Patrolling");
        // Sight is checked before hearing, and both paths set the CanRun animator flag before
        // switching.
        if (aiSight.PlayerInSight)
        {
            aiMovement.animator.SetBool("CanRun", true);
            Debug.Log("Wzrok");
            aiMovement.aiStates = new AIStatesFollowing(aiMovement);
        }
        else
        {
            if (aiSight.IsPlayerHearable(aiMovement))
            {
                aiMovement.animator.SetBool("CanRun", true);
                Debug.Log("Słuch");
                aiMovement.aiStates = new AIStatesLooking(aiMovement, true);
            }
            else
            {
				Vector3 positionOne = aiMovement.transform.position;
				Vector3 positionTwo = aiMovement.currentTarget.transform.position;
				// Heights are flattened, so arrival means being within 0.5 units horizontally of
				// the node.
				positionTwo.y = positionOne.y;
				if (Vector3.Distance(positionOne, positionTwo) < 0.5f) {
					Vector3 currentPosition = aiMovement.currentTarget.transform.position;
					if (aiMovement.isRandomMovement) {
						aiMovement.currentTarget = aiMovement.currentTarget.GetComponent<PathNode>().GetRandomPath(aiMovement.lastPos);
					} else {
						// lastPos holds the previously reached node position for the PathNode
						// choice, and is then updated to the node just reached.
						aiMovement.currentTarget = aiMovement.currentTarget.GetComponent<PathNode>().GetClosestPathNodePosition(currentPosition, aiMovement.lastPos);
					}
					aiMovement.lastPos = currentPosition;
				}

                aiMovement.navMeshAgent.SetDestination(aiMovement.currentTarget.transform.position);
                aiMovement.Sound("walk");

            }
        }
    }
}
