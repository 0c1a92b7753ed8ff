/*
 * Keeps a static list of PathNode-tagged colliders that overlap this trigger, adding them on enter
 * and removing them on exit. Awake replaces the shared list.
 */
using UnityEngine;

public class PlayerWaypointTriggerCollider : MonoBehaviour {
	public static CustomList<GameObject> pathNodesList;
	private AISpawnSystem _aiSpawnSystem;

	void Awake () {
		pathNodesList = new CustomList<GameObject>();
	}

	void OnTriggerEnter(Collider collider){
		if(collider.tag == "PathNode") {
			pathNodesList.Add(collider.gameObject);
		}
	}
	
	void OnTriggerStay(Collider collider){
	}

	void OnTriggerExit(Collider collider){
		if(collider.tag == "PathNode") {
			pathNodesList.Remove(collider.gameObject);
		}
	}
}
