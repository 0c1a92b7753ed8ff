using UnityEngine;

/// <summary>
/// Lift button. Pressing "Use" while the player is inside its trigger and looking at it asks the
/// lift to travel toward this button's end.
/// </summary>
[ExecuteInEditMode]
public class LiftControls : MonoBehaviour {

    public bool upper;
    [System.NonSerializedAttribute]
    public bool wasUpper = false;

    private LiftScript _liftScript;
    // True while the player is inside the trigger; Use is read in Update, once a frame, and not
    // while the game is paused.
    private bool _playerInTrigger;

    // Use this for initialization
    void Awake() {

        // The lift is expected as a sibling named "LiftFloor". If that object is missing, Find
        // returns null and the GetComponent call throws.
        _liftScript = transform.parent.Find("LiftFloor").GetComponent<LiftScript>();
    }

    // Update is called once per frame
    void Update () {
        if (_playerInTrigger && Time.timeScale > 0) {
            CheckIsInView(Camera.main.WorldToScreenPoint(transform.position));
        }
	}

    void CheckIsInView(Vector3 screenPos) {
        // A z value above 0 means the point is in front of the camera. 0.66 is passed to
        // StaticFunctions.IsInView as-is.
        if (screenPos.z > 0 && StaticFunctions.IsInView(screenPos,0.66f)) {
            if(Input.GetButtonDown("Use") && _liftScript != null) { _liftScript.Move(upper); }
        }
    }

    void OnTriggerEnter(Collider other) {
        if (other.tag == "Player") {
            _playerInTrigger = true;
        }
    }

    void OnTriggerStay(Collider other) {
        if (other.tag == "Player") {
            _playerInTrigger = true;
        }
    }

    void OnTriggerExit(Collider other) {
        if (other.tag == "Player") {
            _playerInTrigger = false;
        }
    }
}
