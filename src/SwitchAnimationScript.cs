/*
 * A switch the player works with the Use button while inside its trigger and facing it. The first
 * use plays the start animation and toggles the start object lists. If switchable, the next use
 * plays the end animation and toggles the end lists, and uses alternate after that. Start
 * registers the clips under fixed names. With isLoopable, FixedUpdate plays the loop clip whenever
 * the switch is on and no animation is playing.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
[RequireComponent(typeof(Animation))]
public class SwitchAnimationScript : MonoBehaviour {
    
    public bool isLoopable, switchable;
    public AnimationClip startAnimationClip, loopableAnimationClip, endAnimationClip;
    public GameObject[] startObjectsToSwitchOff, startObjectsToSwitchOn, endObjectsToSwitchOn, endObjectsToSwitchOff;
    private Animation _animation;
    private bool _used = false;
    private bool _isLooping = false;
    // The player's collider while it is inside the trigger; Use is read in Update, once a frame,
    // and not while the game is paused.
    private Collider _playerInTrigger;

	// Use this for initialization
	void Start () {
        _animation = GetComponent<Animation>();

        if (startAnimationClip != null) {
            // Each lookup by name in UseSwitch and FixedUpdate has the same checks as its
            // registration here, so only registered names are looked up.
            _animation.AddClip(startAnimationClip, "startAnim");
        }

        if (isLoopable && loopableAnimationClip != null) {
            _animation.AddClip(loopableAnimationClip, "loopAnim");
        }

        if (switchable && endAnimationClip != null) {
            _animation.AddClip(endAnimationClip, "endAnim");
        }

    }

    void Update () {
        if (_playerInTrigger != null && Time.timeScale > 0) {
            UseSwitch(_playerInTrigger);
        }
    }

    void OnTriggerEnter (Collider collider) {
        if (collider.tag == "Player") {
            _playerInTrigger = collider;
        }
    }

    void OnTriggerExit (Collider collider) {
        if (collider.tag == "Player") {
            _playerInTrigger = null;
        }
    }

	void UseSwitch (Collider collider) {
        if(collider.tag == "Player") {
            // The switch must be in front of the camera (positive z) and pass
            // StaticFunctions.IsInView. GetButtonDown is true only on the frame the button goes
            // down, so one press gives one use.
            Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position);

            if(screenPos.z > 0 && StaticFunctions.IsInView(screenPos,0.66f) && Input.GetButtonDown("Use")) {
                if (!_used) {
                    _used = true;

                    if (startAnimationClip != null) {
                        _animation.clip = _animation["startAnim"].clip;
                        _animation.Play();
                    }

                    foreach(GameObject g in startObjectsToSwitchOff) {
                        g.SetActive(false);
                    }
                    foreach (GameObject g in startObjectsToSwitchOn) {
                        g.SetActive(true);
                    }

                } else if(switchable && _used){
                    if (isLoopable && loopableAnimationClip != null) {
                        // Stops the looping clip before the end clip plays; clearing _used below
                        // keeps FixedUpdate from starting it again.
                        _animation.Stop();
                        _isLooping = false;
                    }

                    _used = false;

                    if (endAnimationClip != null) {
                        _animation.clip = _animation["endAnim"].clip;
                        _animation.Play();
                    }

                    foreach (GameObject g in endObjectsToSwitchOn) {
                        g.SetActive(true);
                    }
                    foreach (GameObject g in endObjectsToSwitchOff) {
                        g.SetActive(false);
                    }
                }
            }
        }
    }

    void FixedUpdate() {

        // The first time this holds is right after the start clip ends. While the switch is on,
        // the loop clip starts again whenever the animation goes idle.
        if (_used && isLoopable && !_isLooping && loopableAnimationClip != null && !_animation.isPlaying) {
            _animation.clip = _animation["loopAnim"].clip;
            _animation.Play();
        }
    }
}
