/*
 * Drives the door with progress from 0, closed, to 1, open, in FixedUpdate. The trigger callbacks
 * set the state and reset a hold timer. Open and Close step progress and play a three-part sound
 * on every found audio source: soundPath plus Start, a looping Middle, then End. Move places the
 * panels from the positions saved in Start, so the panel offsets are absolute and progress alone
 * decides where the panels sit.
 */
using UnityEngine;

/// <summary>
/// Sliding door that opens while the player or enemy is in its trigger. It stays open howLongOpened
/// seconds after the last one leaves, then closes. The children are the door panels.
/// </summary>
[ExecuteInEditMode]
public class OpenDoor : MonoBehaviour {

    /// <summary>
    /// The four single directions apply only with doubleDoor off, and the two Double values only
    /// with it on. Any other pairing leaves the offset zero, so the panels stay at their base
    /// positions.
    /// </summary>
    public enum WhichWay { Left, Right, Up, Down, DoubleUpDown, DoubleRightLeft }
    private enum State { Closing, Opening }

    public WhichWay whichWay = WhichWay.Right;
    public float howFarOpen = 3.0f, howFastOpen = 1.0f, howFastClose = 1.0f, howLongOpened = 4.0f;
    /// <summary>
    /// Open and Close compare it with exact 0 and 1, which they reach only by clamping.
    /// </summary>
    [Range(0,1)]
    public float progress;
    public bool doubleDoor;
    public string soundPath = "[ AUDIO ]/SFX/Enviro/Door/DoorPneumatic";

    private AudioSource[] _audioSources;
    private Vector3[] _basePositions;
    private Transform[] _childrenTransforms;
    private State _state = State.Closing;
    /// <summary>
    /// Seconds left before closing begins. Each enter or stay resets it to howLongOpened, and it
    /// counts down only in the Closing state.
    /// </summary>
    private float _openDelta = 0.0f;

	// Use this for initialization
	void Start () {
        // One saved start position per child. Move uses only the first child, or the first two for
        // a double door.
        _basePositions = new Vector3[transform.childCount];
        _childrenTransforms = new Transform[transform.childCount];

        for(int i = 0; i < transform.childCount; i++) {
            _childrenTransforms[i] = transform.GetChild(i).GetComponent<Transform>();
            _basePositions[i] = _childrenTransforms[i].localPosition;
        }

        // Includes a source on the door object itself; every source plays the same clips together.
        _audioSources = GetComponentsInChildren<AudioSource>();
    }

    void FixedUpdate() {
        if (_state == State.Closing) {
            // Example: with howLongOpened 4, the door starts closing 4 s after the last trigger
            // contact.
            if (_openDelta <= 0f) {
                Close();
            } else {
                _openDelta -= Time.deltaTime;
            }
        } else {
            // Opening has no delay and runs every step until a trigger exit switches the state.
            Open();
        }
    }

    void Open() {
        // Once progress is exactly 1 this block is skipped, so End plays only once.
        if (progress != 1.0f) {
            if (_audioSources.Length > 0) {
                // Start plays only on the step that leaves exactly 0, because progress rises right
                // after. A reversal midway plays no Start.
                if (progress == 0.0f) {
                    foreach (AudioSource a in _audioSources) {
                        a.loop = false;
                        a.clip = Resources.Load<AudioClip>(soundPath + "Start");
                        a.Play();
                    }
                }
            }

            // Example: progress 0.99 with howFastOpen 1 and a 0.02 s step becomes 1.01, so that
            // step places the panels slightly past open. The next step clamps it to 1 and plays
            // End.
            if (progress < 1.0f) {
                progress += Time.deltaTime * howFastOpen;
            } else if (progress > 1.0f) {
                progress = 1.0f;
            }

            if (_audioSources.Length > 0) {
                if (progress == 1.0f) {
                    foreach (AudioSource a in _audioSources) {
                        a.loop = false;
                        a.clip = Resources.Load<AudioClip>(soundPath + "End");
                        a.Play();
                    }
                } else if (progress > 0.0f && progress < 1.0f && !_audioSources[0].isPlaying && !_audioSources[0].loop) {
                    foreach (AudioSource a in _audioSources) {
                        a.loop = true;
                        a.clip = Resources.Load<AudioClip>(soundPath + "Middle");
                        a.Play();
                    }
                }
            }
        }
        
        // Runs on every step, even when nothing changed, so the panels always sit where progress
        // puts them.
        Move();
    }

    void Close() {

        // Mirrors Open: Start plays on leaving fully open, progress falls at howFastClose, a dip
        // below 0 is clamped one step later together with End, and Middle loops in between.
        if (progress != 0) {

            if (_audioSources.Length > 0) {
                if(progress == 1.0f) {
                    foreach (AudioSource a in _audioSources) {
                        a.loop = false;
                        a.clip = Resources.Load<AudioClip>(soundPath + "Start");
                        a.Play();
                    }
                }
            }

            if (progress > 0.0f) {
                progress -= Time.deltaTime * howFastClose;
            } else if (progress < 0.0f) {
                progress = 0.0f;
            }

            if (_audioSources.Length > 0) {
                if (progress == 0.0f) {
                    foreach (AudioSource a in _audioSources) {
                        a.loop = false;
                        a.clip = Resources.Load<AudioClip>(soundPath + "End");
                        a.Play();
                    }
                } else if (progress > 0.0f && progress < 1.0f && !_audioSources[0].isPlaying && !_audioSources[0].loop) {
                    foreach (AudioSource a in _audioSources) {
                        a.loop = true;
                        a.clip = Resources.Load<AudioClip>(soundPath + "Middle");
                        a.Play();
                    }
                }
            }
        }

        Move();
    }

    void Move() {
        Vector3 whatTranslate = Vector3.zero;

        // A double door needs at least two children. The panels move apart along the chosen axis,
        // and the side each panel goes to depends on their current order along that axis.
        if (doubleDoor) {
            switch (whichWay) {
                // Example: howFarOpen 3 and progress 0.5 give an offset of 1.5, so each panel
                // moves 1.5 from its base, 3 apart in total.
                case WhichWay.DoubleUpDown: whatTranslate.y = howFarOpen * progress; break;
                case WhichWay.DoubleRightLeft: whatTranslate.x = howFarOpen * progress; break;
            }
            if (whichWay == WhichWay.DoubleRightLeft ? _childrenTransforms[0].localPosition.x <= _childrenTransforms[1].localPosition.x :
                _childrenTransforms[0].localPosition.y <= _childrenTransforms[1].localPosition.y) {
                _childrenTransforms[0].localPosition = _basePositions[0] - whatTranslate;
                _childrenTransforms[1].localPosition = _basePositions[1] + whatTranslate;
            } else {
                _childrenTransforms[0].localPosition = _basePositions[0] + whatTranslate;
                _childrenTransforms[1].localPosition = _basePositions[1] - whatTranslate;
            }
        } else {
            switch (whichWay) {
                case WhichWay.Left: whatTranslate.x = -howFarOpen * progress; break;
                case WhichWay.Right: whatTranslate.x = howFarOpen * progress; break;
                case WhichWay.Down: whatTranslate.y = -howFarOpen * progress; break;
                case WhichWay.Up: whatTranslate.y = howFarOpen * progress; break;
            }
            // Only the first child moves; any other children stay where they are.
            _childrenTransforms[0].localPosition = _basePositions[0] + whatTranslate;
        }
    }

    // Update is called once per frame
    void Update () {

    }

    /// <summary>
    /// Both the Player and Enemy tags open it; other colliders are ignored.
    /// </summary>
    void OnTriggerEnter(Collider collider) {
        if (collider.tag == "Player" || collider.tag == "Enemy") {
            _openDelta = howLongOpened;
            this._state = State.Opening;
        }
    }

    /// <summary>
    /// Staying counts as entering again, so someone still inside keeps the door open after another
    /// one leaves.
    /// </summary>
    void OnTriggerStay(Collider collider) {
        OnTriggerEnter(collider);
    }

    /// <summary>
    /// Switching to Closing does not move the door yet; FixedUpdate first counts down the hold
    /// timer set by the last enter or stay.
    /// </summary>
    void OnTriggerExit(Collider collider) {
        if(collider.tag == "Player" || collider.tag == "Enemy") {
            this._state = State.Closing;
        }
    }
}
