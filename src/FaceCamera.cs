/*
 * Each frame, points this object's forward axis opposite to the main camera's forward, using the
 * camera's up axis, so it faces the camera.
 */
using UnityEngine;

public class FaceCamera : MonoBehaviour 
{
	void Update () 
	{
		this.transform.LookAt(transform.position + Camera.main.transform.rotation * Vector3.back, Camera.main.transform.rotation * Vector3.up);
	}
}
