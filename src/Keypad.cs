/*
 * Lets the player walk up to a keypad, press Use to bring the camera in front of it, type a code
 * with the keyboard or by clicking child buttons, and leave with Escape or Decline. UseKeypad and
 * StopUsingKeypad are coroutines that move the camera and toggle the isUsingKeypad flag on
 * PlayerScript, which all keypads share. _transition blocks new entries and exits until a move has
 * finished. A correct code switches the listed objects off and on once, and after the player
 * leaves, that keypad can't be entered again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Keypad : MonoBehaviour
{
	private PlayerScript _playerScript;

	PlayerMotor _playerMotor;

	/// <summary>
	/// Camera world position after the player has been moved into place; StopUsingKeypad returns
	/// the camera here.
	/// </summary>
	Vector3 _oldCameraPosition;
	/// <summary>
	/// Both are computed once in Awake from the keypad's transform, so moving the keypad later
	/// doesn't update them.
	/// </summary>
	Vector3 _newCameraPosition,_newPlayerPosition;

	Camera _playerCamera;
	Text _keypadField;

	[System.Serializable]
	public class KeypadCameraMovement
	{
		[Tooltip("How many seconds start-using animation will last")]
		public float startUsingDuration = 1.0f;

		[Tooltip("How many seconds end-using animation will last")]
		public float endUsingDuration = 0.5f;
	}
	public KeypadCameraMovement cameraMovement = new KeypadCameraMovement();

	[Tooltip("Code the keypad accepts")]
	public string code;

	[Tooltip("Should the keypad choose the code randomly")]
	public bool isRandom;

	/// <summary>
	/// Set once the right code is accepted; it then blocks further Accepts and, on leaving, clears
	/// _canUse.
	/// </summary>
	private bool _wasActivated;
	private bool _canUse = true;
	// Set while this keypad, not another one, is in use, so only it takes the typed keys.
	private bool _inUse;
	// The player's collider while it is inside the trigger.
	private Collider _playerInTrigger;

	KeypadButtons[] _keypadButtons;

	/// <summary>
	/// True while a camera move or the half-second wait after it runs; entering, leaving and
	/// Decline are ignored meanwhile.
	/// </summary>
	bool _transition;

	public GameObject[] objectsToSwitchOff;
	public GameObject[] objectsToSwitchOn;

	void Awake()
    {
		//position
		_newCameraPosition = this.gameObject.transform.position;
		// A 0.4 unit offset along -z, turned by the keypad's negated yaw through
		// StaticFunctions.RotateVec3ByY; the camera stops there and the player stands half that
		// offset again beyond it, 0.6 units out.
		Vector3 vec = StaticFunctions.RotateVec3ByY(-this.gameObject.transform.eulerAngles.y, new Vector3(0,0,-0.4f));
		_newCameraPosition += vec;

		_newPlayerPosition = _newCameraPosition + vec/2;

		//keypad display
		_keypadField = this.gameObject.transform.Find("KeypadField").Find("KeypadText").GetComponent<Text>();

		//code
		if(isRandom)
        {
			// Integer Random.Range excludes 10000, so draws run from 0 to 9999 and repeat until
			// CheckRandomness accepts one; ToString adds no leading zeros, so 42 becomes the
			// two-digit code "42".
			int rand;
			do
			{
				rand = Random.Range(0, 10000);
			}
			while (StaticFunctions.CheckRandomness(rand) == false);
			code = rand.ToString();
		}
			

		// Needs an object tagged Player that carries PlayerScript and PlayerMotor, with a Camera
		// below it, by the time Awake runs.
		_playerScript = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
		_playerCamera = _playerScript.GetComponentInChildren<Camera>();
		_playerMotor = _playerScript.GetComponent<PlayerMotor>();

		//get keypad buttons
		_keypadButtons = this.GetComponentsInChildren<KeypadButtons>();
		// Button colliders stay off until UseKeypad finishes its move, so clicking a button does
		// nothing while the keypad is not in use.
		foreach(KeypadButtons child in _keypadButtons)
        {
			child.GetComponent<Collider>().enabled = false;
		}

	}

	void Update ()
	{
		// Use and Escape are read once a frame here, not in a physics callback, which a frame may
		// run no times or several times; as there, not while the game is paused.
		if (_playerInTrigger != null && Time.timeScale > 0)
			UseOrLeave(_playerInTrigger);

		if (_playerScript != null)
		{
			// isUsingKeypad is shared by every keypad; _inUse limits typing to the keypad the
			// player is actually at.
			if(_playerScript.isUsingKeypad && _inUse)
			{
				//key pressing
				if (Input.GetKeyDown(KeyCode.Alpha0) || Input.GetKeyDown(KeyCode.Keypad0))
					PressedButton("0");
				if (Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Keypad1))
					PressedButton("1");
				if (Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Keypad2))
					PressedButton("2");
				if (Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.Keypad3))
					PressedButton("3");
				if (Input.GetKeyDown(KeyCode.Alpha4) || Input.GetKeyDown(KeyCode.Keypad4))
					PressedButton("4");
				if (Input.GetKeyDown(KeyCode.Alpha5) || Input.GetKeyDown(KeyCode.Keypad5))
					PressedButton("5");
				if (Input.GetKeyDown(KeyCode.Alpha6) || Input.GetKeyDown(KeyCode.Keypad6))
					PressedButton("6");
				if (Input.GetKeyDown(KeyCode.Alpha7) || Input.GetKeyDown(KeyCode.Keypad7))
					PressedButton("7");
				if (Input.GetKeyDown(KeyCode.Alpha8) || Input.GetKeyDown(KeyCode.Keypad8))
					PressedButton("8");
				if (Input.GetKeyDown(KeyCode.Alpha9) || Input.GetKeyDown(KeyCode.Keypad9))
					PressedButton("9");
				if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return))
					PressedButton("Accept");

			}
		}
	}

    //button pressed
    public void PressedButton(string buttonName)
    {
		switch(buttonName)
        {
			case "Accept":
				// After a success Accept does nothing more; the field keeps "Accept", which is six
				// characters long, so no further digits can be appended either.
				if (!_wasActivated)
				{
					//zaakceptowano kod
					if (_keypadField.text == code)
					{
						// Objects are switched off before the listed ones are switched on; null
						// entries are skipped.
						if(objectsToSwitchOff.Length > 0)
						{
							foreach (GameObject obj in objectsToSwitchOff)
							{
								if (obj != null)
									obj.SetActive(false);
							}
						}

						if (objectsToSwitchOn.Length > 0)
						{
							foreach (GameObject obj in objectsToSwitchOn)
							{
								if (obj != null)
									obj.SetActive(true);
							}
						}

						_keypadField.text = "Accept";

						_wasActivated = true;

					}
					else
					{
						// A wrong code just clears the field for a new try.
						_keypadField.text = string.Empty;
					}
				}
				break;
			case "Decline":
				// Decline clears the field and leaves, but only when no camera move is running.
				if (_transition == false)
				{
					_keypadField.text = string.Empty;
					StartCoroutine(StopUsingKeypad());

				}
				break;
			default:
				// Any other name is appended while the text is under six characters: "12345" takes
				// one more digit, "123456" takes none.
				if(_keypadField.text.Length < 6.0f)
					_keypadField.text += buttonName;
				break;
        }
    }
	
	IEnumerator UseKeypad()
    {
        // The flags are set before the first yield, so Update and UseOrLeave can't start a second
        // entry in later frames.
        _transition = true;
        _playerScript.isUsingKeypad = true;
        _inUse = true;

		//disable components
		_playerCamera.GetComponent<ObjectSwinging>().enabled = false;
		_playerMotor.playerMotorCrouching.isEnabled = false;

		Cursor.lockState = CursorLockMode.None;
		Cursor.visible = true;

		//main postion
		Vector3 oldPos = _playerCamera.transform.position;
		// Only x and z come from the spot computed in Awake; the player keeps its current height.
		_newPlayerPosition.y = _playerScript.transform.position.y;
		_playerScript.transform.position = _newPlayerPosition;

		//rotation
		Vector3 vec = _playerScript.transform.eulerAngles;
		// LookAt sets all angles; copying back only its y keeps the player's pitch and roll as
		// they were.
		_playerScript.transform.LookAt(this.gameObject.transform.position);
		vec.y = _playerScript.transform.eulerAngles.y;
		_playerScript.transform.eulerAngles = vec;

		//camera movement
		_oldCameraPosition = _playerCamera.transform.position;
		_playerCamera.transform.position = oldPos;
        while (_playerCamera.transform.position != _newCameraPosition)
        {
			//position
			vec = _newCameraPosition-_playerCamera.transform.position;
			// The speed is 1 / startUsingDuration units per second rather than a fixed time: with
			// 1.0 and 0.6 units to go, the move takes 0.6 s.
			vec = vec.normalized * Time.deltaTime/ cameraMovement.startUsingDuration;
			// Snapping when a step would overshoot lets the exact != test in the loop end.
			if(vec.magnitude > (_playerCamera.transform.position - _newCameraPosition).magnitude)
            {
				_playerCamera.transform.position = _newCameraPosition;
            }
            else
            {
				_playerCamera.transform.position += vec;
			}

			_playerCamera.transform.LookAt(this.gameObject.transform.position);
			yield return null;
		}
        
		// The buttons become clickable, and _transition clears, only half a second after the
		// camera arrives.
		yield return new WaitForSeconds(0.5f);
		foreach (KeypadButtons child in _keypadButtons)
		{
			child.GetComponent<Collider>().enabled = true;
		}
		_transition = false;

		yield return null;
	}
	
	IEnumerator StopUsingKeypad()
    {
        _transition = true;

        // The cursor is locked again at the start, before the camera has returned.
        Cursor.lockState = CursorLockMode.Locked;
		Cursor.visible = false;

		//camera movement
		while (_playerCamera.transform.position != _oldCameraPosition)
		{
			//position
			Vector3 vec = _oldCameraPosition - _playerCamera.transform.position;
			// Same stepping as in UseKeypad, at 1 / endUsingDuration units per second.
			vec = vec.normalized * Time.deltaTime / cameraMovement.endUsingDuration;
			if (vec.magnitude > (_playerCamera.transform.position - _oldCameraPosition).magnitude)
			{
				_playerCamera.transform.position = _oldCameraPosition;
			}
			else
			{
				_playerCamera.transform.position += vec;
			}

			_playerCamera.transform.LookAt(this.gameObject.transform.position);
			yield return null;
		}

		// A keypad that accepted its code can't be entered again once the player has left it.
		if(_wasActivated)
        {
			_canUse = false;
        }

		//enable components
		_playerMotor.playerMotorCrouching.isEnabled = true;
		foreach (KeypadButtons child in _keypadButtons)
		{
			child.GetComponent<Collider>().enabled = false;
		}
		_playerCamera.GetComponent<ObjectSwinging>().enabled = true;

		// isUsingKeypad stays true through this half second, so no keypad can be entered
		// meanwhile.
		yield return new WaitForSeconds(0.5f);
        _playerScript.isUsingKeypad = false;
        _inUse = false;
        _transition = false;

		yield return null;
    }
	
	void OnTriggerEnter(Collider other)
	{
		// Only the player's collider is kept; Update calls UseOrLeave each frame while it is set.
		if (other.tag == "Player")
			_playerInTrigger = other;
	}

	void OnTriggerExit(Collider other)
	{
		if (other.tag == "Player")
			_playerInTrigger = null;
	}

	void UseOrLeave(Collider other)
    {
		if(other.tag == "Player" && _canUse)
        {
			// The keypad's own collider must be a SphereCollider, and the player must stand at
			// least 0.3 units inside its radius, measured without height.
			if(StaticFunctions.Vec3MagWithoutY(other.transform.position, this.gameObject.transform.position) < (this.GetComponent<Collider>() as SphereCollider).radius -0.3f)
			{
				if (_playerScript.isUsingKeypad == false && _transition == false)
				{
					// A z above zero means the keypad is in front of the main camera.
					Vector3 pos = Camera.main.WorldToScreenPoint(this.gameObject.transform.position);

					//sprawdzanie czy obiekt znajduje się w polu widzenia
					if (pos.z > 0 && StaticFunctions.IsInView(pos, 0.66f) && Input.GetButtonDown("Use") && _transition == false && _playerScript.CanPlayerUseItems() && _playerMotor.playerMotorCrouching.isCrouching == false)
					{
						StartCoroutine(UseKeypad());
					}

				}
				else if (_inUse && Input.GetButtonDown("Escape") && _transition == false)
				{
					// Escape leaves only from the keypad in use, and only when no move is running.
					StartCoroutine(StopUsingKeypad());
				}
			}
		}
    }

}
