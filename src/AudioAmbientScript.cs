/*
 * Plays a random ship ambient clip every 20 to 60 seconds from a random direction 8 units from the
 * source's parent. FixedUpdate sets this object's local rotation to the negated local Euler angles
 * of the player, while Update counts time, moves the child source and starts the clip.
 */
using UnityEngine;

public class AudioAmbientScript : MonoBehaviour
{
	public GameObject ambientAudioSource;
	private AudioSource _audioSource;

	private float _deltaTime; //Time since the last ambient sound
	private float _deltaMax; //Max time to wait for next ambient sound

	private PlayerScript _playerScript;

	private void Awake()
	{
		// 40 plus a value in [-20, 20] gives a wait between 20 and 60 seconds.
		_deltaMax = 40f + Random.Range(-20f, 20f);
		_audioSource = ambientAudioSource.GetComponent<AudioSource>();

	}

	private void Start()
	{
		_playerScript = GetComponentInParent<PlayerScript>();
	}


	private void FixedUpdate()
	{
		transform.localEulerAngles = -_playerScript.transform.localEulerAngles;
	}

    private void Update()
    {
        if (_deltaTime >= _deltaMax)
        {
            _deltaTime = 0f;

            _deltaMax = 40f + Random.Range(-20f, 20f);

            float yAngle = Random.Range(0f, 360f);
            float xAngle = Random.Range(-90f, 90f);

			Debug.Log("yAngle: " + yAngle + " xAngle: " + xAngle);

			// Forward times 8 is turned by yAngle about Y, then by xAngle about X; rotations keep
			// length, so the source sits 8 units from its parent's origin.
			ambientAudioSource.transform.localPosition = StaticFunctions.RotateVec3ByX(xAngle, StaticFunctions.RotateVec3ByY(yAngle, Vector3.forward * 8f));
			
			_audioSource.clip = Resources.Load<AudioClip>("[ AUDIO ]/SFX/Ambient/Ship/Ship_Ambient" + Random.Range(1, 6));
			_audioSource.Play();
        }
        else
        {
            _deltaTime += Time.deltaTime;
        }
    }
}
