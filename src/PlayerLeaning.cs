/*
 * Moves and rolls the camera sideways while the Lean axis is held, and eases it back when the axis
 * is released or reversed. Update reads the axis, raycasts to that side, then calls Lean or
 * UnLean, which step a shared 0-to-1 progress value. Lean takes movement control from PlayerMotor
 * and snapshots the rotation; UnLean returns control once progress reaches zero. Both place the
 * camera relative to ObjectSwinging's swingingPosition.
 */
using UnityEngine;

public class PlayerLeaning : MonoBehaviour
{

    private MouseLook _mouseLook;
    private PlayerMotor _playerMotor;
    private PlayerScript _playerScript;
    /// <summary>
    /// Euler angles saved when a lean begins; the roll is applied on top of this snapshot, not the
    /// current rotation.
    /// </summary>
    private Vector3 _locRotation;
    private ObjectSwinging _cameraSwinging;


    [Tooltip("How many units sideways the camera leans")]
    public float howFarLeans = 0.5f;

    [Tooltip("How fast camera leans(higher=slower)")]
    public float howFastLeans = 0.5f; 
    [Tooltip("How fast camera un-leans(higher=slower)")]
    public float howFastUnLeans = 0.3f; 

    [Tooltip("Curve of camera height leaning curve")]
    public AnimationCurve leaningHeightCurve = new AnimationCurve(new Keyframe(0.0f, 0.0f), new Keyframe(1.0f, -0.3f));

    [Tooltip("Angle of camera deflection when leaning")]
    public float deflectionAngle = 5.0f;

    /// <summary>
    /// Lean progress, from 0 (upright) to 1 (full lean).
    /// </summary>
    float _leanDelta = 0.0f;
    
    /// <summary>
    /// Side of the current lean; it stays set while unleaning so the camera returns along the same
    /// side.
    /// </summary>
    bool _leanRight;
   



    public bool isLeaning
    {
        get { return _leanDelta > 0.0f; }
    }

    void Awake()
    {
        _playerMotor = GetComponentInParent<PlayerMotor>();
        _playerScript = GetComponentInParent<PlayerScript>();
        _locRotation = transform.localEulerAngles;
        _cameraSwinging = this.GetComponent<ObjectSwinging>();
    }

    void Update()
    {
        if (!_playerScript.isUsingKeypad)
        {
            if (Input.GetAxis("Lean") > 0)
            {
                // With the default 0.5 the ray reaches 0.8 units; a hit skips both Lean and
                // UnLean, so the camera holds its offset this frame.
                if (!Physics.Raycast(transform.position, transform.right, howFarLeans + 0.3f))
                {
                    // Reversing direction first unleans fully before the new side is taken.
                    if (_leanDelta != 0.0f && !_leanRight)
                    {
                        UnLean();
                    }
                    else
                    {
                        _leanRight = true;
                        Lean();
                    }
                }
            }
            else if (Input.GetAxis("Lean") < 0)
            {
                if (!Physics.Raycast(transform.position, -transform.right, howFarLeans + 0.3f))
                {
                    if (_leanDelta != 0.0f && _leanRight)
                    {
                        UnLean();
                    }
                    else
                    {
                        _leanRight = false;

                        Lean();
                    }
                }
            }
            else if (_leanDelta != 0.0f)
            {
                UnLean();
            }
        }
    }

    private void Lean()
    {
        if (_playerMotor.canControl)
        {
            _playerMotor.canControl = false;
            _locRotation = transform.localEulerAngles;
        }

        if (_leanDelta < 1.0f)
        {
            // With howFastLeans 0.5, a 0.02 s frame adds 0.04, so a full lean takes 0.5 s.
            _leanDelta += Time.deltaTime/howFastLeans;
        }
        if (_leanDelta > 1.0f)
        {
            _leanDelta = 1.0f;
        }

        // The height term gets the side sign twice, so it always drops by the curve: full right
        // gives (0.5, -0.3, 0), full left (-0.5, -0.3, 0).
        Vector3 locPos = new Vector3(_leanDelta * howFarLeans, leaningHeightCurve.Evaluate(_leanDelta) * (_leanRight ? 1 : -1 ), 0) * (_leanRight ? 1 : -1);
        transform.localPosition = _cameraSwinging.swingingPosition + locPos;
        
        locPos = _locRotation;
        // A full right lean rolls -5 degrees around z, a full left +5.
        locPos.z -= _leanDelta * deflectionAngle * (_leanRight ? 1 : -1);
        transform.localEulerAngles = locPos;
    }

    private void UnLean()
    {
        if (_leanDelta > 0.0f)
        {
            // The lean is undone over howFastUnLeans seconds.
            _leanDelta -= Time.deltaTime/howFastUnLeans;
        }
        if (_leanDelta < 0.0f)
        {
            _leanDelta = 0.0f;
        }
        // Control comes back only once the camera is fully upright.
        if (_leanDelta == 0f && !_playerMotor.canControl)
        {
            _playerMotor.canControl = true;
        }

        

        Vector3 locPos = new Vector3(_leanDelta * howFarLeans, leaningHeightCurve.Evaluate(_leanDelta) * (_leanRight ? 1 : -1 ), 0) * (_leanRight ? 1 : -1);
        transform.localPosition = _cameraSwinging.swingingPosition + locPos;

        locPos = _locRotation;
        locPos.z -= _leanDelta * deflectionAngle * (_leanRight ? 1 : -1);
        transform.localEulerAngles = locPos;
    }
}
