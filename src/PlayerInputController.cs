/*
 * Passes player input each frame to PlayerMotor and PlayerScript, but only while the end-game
 * object from GameClass exists and is inactive. Movement is zeroed when the player can't move.
 * Item and torch keys work only when items can be used.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerMotor))]

[AddComponentMenu("Player/Player Input Controller")]
public class PlayerInputController : MonoBehaviour 
{
	private PlayerMotor _playerMotor;
	private PlayerScript _playerScript;
    private GameObject EndGameScript;

    void Awake()
	{
        // Expects a MainGameObject with a GameClass in the scene; the reference is read only here.
        this.EndGameScript = GameObject.Find("MainGameObject").GetComponent<GameClass>().EndGameScript;
		_playerMotor = GetComponent<PlayerMotor>();
		_playerScript = GetComponent<PlayerScript>();
	}
	
	void Update()
	{
        if (this.EndGameScript != null)
        {
            if (this.EndGameScript.activeSelf == false)
            {
                if (Input.GetButtonDown("Inventory"))
                {
                    _playerScript.SwitchInventoryOnOff();
                }

                Vector3 playerInput;
                if (_playerScript.CanPlayerMove())
                {
                    playerInput = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
                }
                else
                {
                    playerInput = Vector3.zero;
                }

                // Rescales the input to its capped length squared: a half tilt of 0.5 becomes
                // 0.25, and a full diagonal of about 1.41 is capped to 1, so diagonal movement is
                // not faster.
                if (playerInput != Vector3.zero)
                {
                    var inputMagnitude = playerInput.magnitude;
                    playerInput /= inputMagnitude;
                    inputMagnitude = Mathf.Min(1, inputMagnitude);
                    inputMagnitude *= inputMagnitude;
                    playerInput *= inputMagnitude;
                }

                // Rotates the local input into world space by the player's facing.
                _playerMotor.inputMoveDirection = transform.rotation * playerInput;
                _playerMotor.pressedCrouch = Input.GetButton("Crouch");
                _playerMotor.pressedSprint = Input.GetButton("Sprint");

                if (_playerScript.CanPlayerUseItems())
                {
                    if (Input.GetButtonDown("Use Battery"))
                    {
                        // Slots passed to UseItem are 1 battery, 2 antidote, 3 propranolol and 4
                        // adrenaline, matching the button names.
                        _playerScript.UseItem(1);
                    }

                    if (Input.GetButtonDown("Use Antidote"))
                    {
                        _playerScript.UseItem(2);
                    }

                    if (Input.GetButtonDown("Use Propranolol"))
                    {
                        _playerScript.UseItem(3);
                    }

                    if (Input.GetButtonDown("Use Adrenaline"))
                    {
                        _playerScript.UseItem(4);
                    }

                    if (Input.GetButtonDown("Torch"))
                    {
                        _playerScript.SwitchTorchOnOff();
                    }
                }

                _playerScript.pressedRMB = Input.GetButton("RMB");
            }
        }
	}
}
