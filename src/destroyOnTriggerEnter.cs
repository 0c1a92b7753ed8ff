/*
 * When a Player-tagged collider enters, destroys every listed object, and this object too if
 * selfDestroy is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class destroyOnTriggerEnter : MonoBehaviour {
	
	public List<GameObject> objectsToDelete = new List<GameObject>();
	public bool selfDestroy = true;

	void OnTriggerEnter(Collider other) {
		if(other.tag == "Player") {
			foreach (GameObject obj in objectsToDelete) {
				Destroy(obj);
			}
			if(selfDestroy)
				Destroy(gameObject);
		}
		
	}
}
