/*
 * Decides whether the enemy perceives the player, using a trigger sphere on this object. Entering
 * the trigger marks hearing range, sets the player's enemyIsClose flag and blocks despawning;
 * leaving undoes all three. While the player stays inside, OnTriggerStay recomputes PlayerInSight
 * on each physics step from a view cone that widens toward a full circle as the player nears, plus
 * a raycast limited to the sphere radius. IsPlayerHearable and CalculateSoundPath let the states
 * test hearing by NavMesh path length rather than straight distance.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class AISight : MonoBehaviour
{
    /// <summary>
    /// At or inside this distance the view cone reaches the full 360 degrees.
    /// </summary>
    const float _closeRangeOfVigilance = 1;
	
	public bool drawDebugAngleOfView = true;
    [NonSerialized]
    public bool PlayerInSight;
    [NonSerialized]
    public bool inRangeOfHearing;

    [Range(0, 360)]
    public float angleOfSight = 140;
    [Range(0, 360)]
    public float angleOfSightWhenCrouching = 100;
    public float rangeOfSight = 12;
    public float rangeOfHearing = 17;
    public float rangeOfVigilance = 5;

	PlayerScript _playerScript;
	PlayerEffects _playerEffects;
    PlayerMotor _playerMotor;
    SphereCollider _sphereCollider;

    private void Awake()
    {
		_sphereCollider = GetComponent<SphereCollider>();
        _playerScript = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
		_playerMotor = _playerScript.GetComponent<PlayerMotor>();
        _playerEffects = _playerScript.GetComponent<PlayerEffects>();
    }

    private void FixedUpdate()
    {
    }

    /// <summary>
    /// This sets the same enemyIsClose flag that AIEnemyBehaviour also writes, and keeps the
    /// enemy from vanishing while it is set.
    /// </summary>
    private void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag == "Player")
        {
            inRangeOfHearing = true;
            _playerEffects.damageEffect.enemyIsClose = true;
            GetComponentInParent<AIMovement>().CanDisappear(false);
        }
    }

    private void OnTriggerStay(Collider collider)
    {
        if (collider.gameObject.tag == "Player") {

			// Both flags are cleared first, so they are true only for a step in which the ray
			// actually reaches the player.
			PlayerInSight = false;
			_playerScript.playerVisible = false;
			Vector3 direction = _playerScript.transform.position - transform.position;
            
            _playerEffects.damageEffect.presenceEffect.distanceFromEnemy = direction.magnitude;
            RaycastHit hit;
            float angleOfSeeing = _playerMotor.playerMotorCrouching.isCrouching ? angleOfSightWhenCrouching : angleOfSight;
            // With angleOfSight 140, rangeOfVigilance 5 and the player 3 units away: vigilance =
            // 220 * (1 - (3 - 1) / 4) = 110, giving a 250 degree cone. At 1 unit the result is
            // 360; closer than that the factor exceeds 1, and the clamp below caps the angle.
            if (direction.magnitude <= rangeOfVigilance)
            {
                float vigilance = 360 - angleOfSeeing;
                vigilance *= 1 - ((direction.magnitude-_closeRangeOfVigilance) / (rangeOfVigilance - _closeRangeOfVigilance));
                angleOfSeeing += vigilance;
            }
            if (angleOfSeeing > 360)
            {
                angleOfSeeing = 360;
            }
			// Half the angle is used because Vector3.Angle measures from forward to one side only,
			// in the range 0 to 180.
			if (Vector3.Angle(direction, transform.forward) < angleOfSeeing / 2)
			{
					// The ray is only as long as the trigger radius, and any collider between the
					// enemy and the player blocks sight.
					if (Physics.Raycast(transform.position, direction.normalized, out hit, _sphereCollider.radius))
					{
						if (hit.collider.gameObject.tag == "Player")
						{
							PlayerInSight = true;
                        _playerScript.playerVisible = true;
						}
					}
			}
		}
    }
	
    private void OnTriggerExit(Collider collider)
    {
        if (collider.gameObject.tag == "Player")
        {
            inRangeOfHearing = false;
            _playerEffects.damageEffect.enemyIsClose = false;
            GetComponentInParent<AIMovement>().CanDisappear(true);
        }
    }
	
	private void OnDrawGizmosSelected()
	{
		if (drawDebugAngleOfView) {
			Gizmos.color = Color.cyan;
			Vector3 directionLines = transform.forward * _sphereCollider.radius;
			if (_playerMotor.playerMotorCrouching.isCrouching) {
				directionLines = StaticFunctions.RotateVec3ByY (angleOfSightWhenCrouching / 2, directionLines);
			} else {
				directionLines = StaticFunctions.RotateVec3ByY (angleOfSight / 2, directionLines);
			}
			Gizmos.DrawLine (transform.position, directionLines + transform.position);
			if (_playerMotor.playerMotorCrouching.isCrouching) {
				directionLines = StaticFunctions.RotateVec3ByY (-angleOfSightWhenCrouching, directionLines);
			} else {
				directionLines = StaticFunctions.RotateVec3ByY (-angleOfSight, directionLines);
			}
			Gizmos.DrawLine (transform.position, directionLines + transform.position);
		}
	}
	
    private void Update()
    {
    }

    //Is Player Hearable
    public bool IsPlayerHearable(AIMovement aiMovement)
    {
		// A crouching player is never heard; otherwise the player is heard only while moving and
		// within rangeOfHearing along the path.
		if (_playerMotor.playerMotorCrouching.isCrouching) {
			return false;
		}
		if (CalculateSoundPath (aiMovement.playerPosition.transform.position, aiMovement) <= rangeOfHearing && _playerMotor.playerMotorMovement.velocity != Vector3.zero) {
			return true;
		}
        return false;
    }

    //How far is sounds way to enemy
    public float CalculateSoundPath(Vector3 targetPosition, AIMovement aiMovement)
    {
        // If the agent is disabled or no path is found, corners stays empty and the result is the
        // straight-line distance from the enemy to the target.
        NavMeshPath path = new NavMeshPath();
		if (aiMovement.navMeshAgent.enabled) {
			aiMovement.navMeshAgent.CalculatePath (targetPosition, path);
		}
        // The enemy position and the target are added around the corners, so with no corners the
        // array holds two points and one segment.
        Vector3[] allwaypoints = new Vector3[path.corners.Length + 2];
        allwaypoints[0] = aiMovement.transform.position;
        allwaypoints[allwaypoints.Length - 1] = targetPosition;

        for (int i = 0; i < path.corners.Length; i++)
        {
            allwaypoints[i + 1] = path.corners[i];
        }

        float pathLength = 0;
        for (int i = 0; i < allwaypoints.Length - 1; i++)
        {
            pathLength += Vector3.Distance(allwaypoints[i], allwaypoints[i + 1]);
        }

        return pathLength;
    }
}
