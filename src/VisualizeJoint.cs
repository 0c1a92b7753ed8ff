/*
 * Draws a small red sphere at this transform in the editor scene view, and a red line to each
 * direct child.
 */
using UnityEngine;

[ExecuteInEditMode]
public class VisualizeJoint : MonoBehaviour {
	public VisualizeJoint() {
	}
	
	void Start() {
	}
	
	void Update() {
	}
	
	void OnDrawGizmos() {
		Gizmos.color = Color.red;
		Gizmos.DrawSphere( transform.position, 0.01F);
		
		foreach (Transform child in transform) {
			Gizmos.DrawLine(this.transform.position, child.position);
		}
	}
}
