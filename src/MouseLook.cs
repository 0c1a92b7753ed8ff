/*
 * Turns the object with the mouse while the player can move or is dead, and not while time is
 * paused. Both sensitivities are scaled by the value of the "Mouse Sensitivity" slider when it is
 * enabled. Pitch is kept and clamped in rotationY, and yaw is read back from the current local
 * rotation.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook : MonoBehaviour 
{
	private PlayerScript _playerScript;
	
	public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2 }
	public RotationAxes axes = RotationAxes.MouseXAndY;
	
	private float rotationY = 0.0F;
	public float sensitivityX = 15F;
	public float sensitivityY = 15F;
	public float minimumX = -360F;
	public float maximumX = 360F;
	public float minimumY = -60F;
	public float maximumY = 60F;
	
	void Awake()
	{
		_playerScript = GetComponentInParent<PlayerScript>();
	}

	void Update () 
	{
		// Looking still works after death, even when CanPlayerMove returns false.
		if (_playerScript.CanPlayerMove() || _playerScript.healthPulseClass.isAlive == false) {
			if (Time.timeScale != 0)
			{
				GameOptionSlider option = GameOptions.SearchSlider("Mouse Sensitivity");
				float multiplier = 1.0f;
				if (option != null && option.enabled)
				{
					multiplier = option.value;
				}
				
				if (axes == RotationAxes.MouseXAndY)
				{
					float rotationX = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * sensitivityX * multiplier;
					
					rotationY += Input.GetAxis("Mouse Y") * sensitivityY * multiplier;
					// Clamp with the default range of -60 to 60: a pitch of 58 plus 5 of input
					// stops at 60.
					rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
					
					// Pitch is negated, so positive Mouse Y input gives a negative X angle, which
					// tilts the view upward in Unity.
					transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
				}
				else if (axes == RotationAxes.MouseX)
				{
					transform.Rotate(0, Input.GetAxis("Mouse X") * sensitivityX * multiplier, 0);
				}
				else
				{
					rotationY += Input.GetAxis("Mouse Y") * sensitivityY * multiplier;
					rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
					
					transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
				}
			}
		}
	}
	
	void Start ()
	{
		// Make the rigid body not change rotation
		if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;
	}
}
