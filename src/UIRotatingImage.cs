/*
 * Spins a UI element about its z axis, one full turn per secondsPerRotation, with clockwise as a
 * falling angle. The angle is wrapped back into 0 to 360 after each step.
 */
using UnityEngine;

public class UIRotatingImage : MonoBehaviour {

	public RotationDirection rotationDirection;
	public float secondsPerRotation = 1f;

	private RectTransform rectTransform;

	public enum RotationDirection {
		Clockwise,
		Anticlockwise
	};

	// Use this for initialization
	void Awake () {
		rectTransform = GetComponent<RectTransform> ();
	}
	
	// Update is called once per frame
	void Update () {
		float direction = (rotationDirection == RotationDirection.Clockwise) ? -1 : 1;

		Vector3 euler = rectTransform.localEulerAngles;
		// With 0.5 s per rotation at 60 fps, this adds 12 degrees per frame.
		euler.z += 360f * direction * Time.deltaTime / secondsPerRotation;

		if(euler.z > 360)
			euler.z -= 360;
		else if(euler.z < 0)
			euler.z += 360;

		rectTransform.localEulerAngles = euler;
	}
}
