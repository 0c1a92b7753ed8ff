using UnityEngine;

public class showcasecam : MonoBehaviour {

	public Transform rotationPoint;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		// Orbits about world up through rotationPoint at 20 degrees per second, one turn every 18
		// s.
		transform.RotateAround(rotationPoint.position, Vector3.up, 20*Time.deltaTime);
	}
}
