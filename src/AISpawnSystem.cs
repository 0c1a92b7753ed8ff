/*
 * Runs the lifetime and respawn cycle for an AIMovement enemy and picks where it reappears.
 * FixedUpdate, called on each physics step, counts life while canDisappear is set, hides the enemy
 * once timeOfLife is reached, then counts toward timeToNextSpawn and returns false meanwhile. When
 * both counts are due it asks GetSpawnPoint for a node. Only if a node is found does it show and
 * move the enemy and restart both counters; otherwise it tries again on the next step.
 */
using UnityEngine;

[System.Serializable]
public class AISpawnSystem
{
    public float timeToNextSpawn = 15;
    public float timeOfLife = 20;
    public bool canDisappear = true;

	private float _timeDeltaNextSpawn;
	private float _timeDeltaLife;


    public GameObject GetSpawnPoint(Vector3 playerPosition)
    {
        // Candidates come from PlayerWaypointTriggerCollider.pathNodesList; an empty list means no
        // spawn this step.
        if (PlayerWaypointTriggerCollider.pathNodesList.IsEmpty()) {
            return null;
        }
        GameObject[] allNodes = PlayerWaypointTriggerCollider.pathNodesList.ListToArray();
        CustomList<GameObject> gameObjectList = new CustomList<GameObject>();
        foreach (GameObject node in allNodes)
        {
			RaycastHit hit;
			Vector3 tempVector = playerPosition - node.transform.position;
			// A node is kept only if the ray toward the player first hits something not tagged
			// Player; a ray that hits nothing drops the node.
			if (Physics.Raycast(node.transform.position, tempVector, out hit)) {
				if (hit.collider.tag != "Player") {
					gameObjectList.Add (node);
				}
			}
        }
		if (gameObjectList.IsEmpty()) {
			Debug.Log ("Puste");
			return null;
		}
		allNodes = null;
        allNodes = gameObjectList.ListToArray();
        gameObjectList.Clear();
        foreach (GameObject node in allNodes)
        {
            // Each hidden node is replaced by the furthest unseen node its PathNode reports, and
            // the loop below keeps the one furthest from the player.
            gameObjectList.Add(node.GetComponent<PathNode>().GetFurthestUnseenPathNodeFrom(playerPosition));
        }
		allNodes = null;
		allNodes = gameObjectList.ListToArray();
		gameObjectList.Clear();
		GameObject furthestPlayerNode = allNodes[0];
		float distanceOfFurthestPlayerNode = 0;
		foreach (GameObject node in allNodes) {
			if ((node.transform.position - playerPosition).magnitude > distanceOfFurthestPlayerNode) {
				furthestPlayerNode = node;
				distanceOfFurthestPlayerNode = (node.transform.position - playerPosition).magnitude;
			}
		}
		return furthestPlayerNode;
    }

    public bool FixedUpdate(AIMovement aiMovement)
    {
        // While the enemy must stay and no respawn wait has begun, life is zeroed, so a full
        // timeOfLife runs once it may disappear again.
        if (!canDisappear && _timeDeltaLife > 0 && _timeDeltaNextSpawn == 0)
        {
            _timeDeltaLife = 0;
        }
        else
        {
            if (canDisappear)
            {
                if (_timeDeltaLife >= timeOfLife)
                {
                    if (aiMovement.gameObject.activeSelf)
                    {
                        aiMovement.SetVisible(false);
                    }
                }
                else
                {
                    _timeDeltaLife += Time.deltaTime;
                }
            }
        }

        // With the defaults the enemy stays visible for about 20 seconds and hidden for at least
        // 15; _timeDeltaLife stays at or above timeOfLife until a spawn succeeds.
        if (_timeDeltaLife >= timeOfLife)
        {
            if (_timeDeltaNextSpawn >= timeToNextSpawn)
            {
                GameObject spawnPoint = GetSpawnPoint(aiMovement.playerPosition.transform.position);
                if (spawnPoint != null)
                {
                    _timeDeltaLife = 0;
                    _timeDeltaNextSpawn = 0;
                    aiMovement.SetVisible(true);
                    aiMovement.SetPositionForNextSpawn(spawnPoint);
                }
            }
            else
            {
                _timeDeltaNextSpawn += Time.deltaTime;
                return false;
            }
        }
        return true;
    }
}
