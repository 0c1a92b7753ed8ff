using UnityEngine;

/// <summary>
/// Chase state: speeds up toward run speed, attacks when close and drops to looking or patrolling
/// once sight is lost.
/// </summary>
public class AIStatesFollowing : AIStates
{
	private float _deltaAttack;
	private bool _hit;
	private float _attacklength;
	private float _deltaEndAttack = 0.25f; //like a wind-up for the attack

	public AIStatesFollowing(AIMovement aiMovement)
	{
	}

	public override void Action(AIMovement aiMovement, AISight aiSight)
	{
		aiMovement.EnemyGrowls("Following");

        //gradually speed up
        if (aiMovement.navMeshAgent.speed < aiMovement.runSpeed)
        {
			// Adds 0.2 per call, so from 2 to a run speed of 5 takes 15 calls; it may overshoot
			// run speed by up to 0.2.
			aiMovement.navMeshAgent.speed += 0.2f;
        }

		Vector3 enemyPosition = aiMovement.transform.position;

		//if player is not in sight of the enemy lose him and go back to idle/patrolling
		if (!aiSight.PlayerInSight)
		{
			aiMovement.animator.SetBool("CanAttack", false);

			// Heard but unseen sends the enemy searching at the player's current position; neither
			// seen nor heard sends it back to patrolling.
			if (aiSight.IsPlayerHearable(aiMovement))
				aiMovement.aiStates = new AIStatesLooking(aiMovement, true);
			else if (!aiSight.IsPlayerHearable(aiMovement)) 
			{
				aiMovement.animator.SetBool("CanRun", false);
				aiMovement.aiStates = new AIStatesPatrolling(aiMovement);
			}
		}
		else
		{
			Vector3 playerPosition = aiMovement.playerPosition.transform.position;

			//if the player is close enough the enemy should stop and attack
			if (StaticFunctions.Vec3MagWithoutY(enemyPosition, playerPosition) < 1.75f || StaticFunctions.Vec3MagWithoutY(enemyPosition, playerPosition) < 3f && aiMovement.navMeshAgent.velocity == Vector3.zero)
			{
				aiMovement.navMeshAgent.velocity = Vector3.zero;

				aiMovement.animator.SetBool("CanAttack", true);
                
				if (!_hit)
				{
					// The hit lands only after 0.25 s of wind-up in range, then waits for the
					// attack animation to finish before the next wind-up.
					if (_deltaAttack >= _deltaEndAttack)
					{
						aiMovement.playerPosition.GetComponent<PlayerScript>().GotHit(aiMovement.howMuchDamage);
						_hit = true;
						_attacklength += Time.deltaTime;
					}
					else
					{
						_deltaAttack += Time.deltaTime;
						_attacklength += Time.deltaTime;
					}
				}
				else
				{
					if (_attacklength >= aiMovement.animator.GetCurrentAnimatorStateInfo(0).length)
					{
						// Subtracting rather than zeroing carries the overshoot into the next
						// attack cycle.
						_attacklength -= aiMovement.animator.GetCurrentAnimatorStateInfo(0).length;
						_hit = false;
						_deltaAttack = 0f;
					}
					else
					{
						_attacklength += Time.deltaTime;
					}
				}
			}
			else if (StaticFunctions.Vec3MagWithoutY(enemyPosition, playerPosition) >= 3f)
			{
				aiMovement.animator.SetBool("CanAttack", false);
				// The destination follows the player on every step, also while the agent is
				// still walking to an older one.
                
				aiMovement.navMeshAgent.destination = playerPosition;
				aiMovement.Sound("run");
				//reset attack delta stuff
				_deltaAttack = 0f;
				_hit = false;
				_attacklength = 0f;
			}
		}
	}
}
