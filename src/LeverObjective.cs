/*
 * Links a lever to a set of magnetic fields. On each activation, it switches every field on or off
 * and plays a sound. It also tells the fields whether this is the first activation, so they roll
 * their chance to appear only once.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LeverObjective : MonoBehaviour {

	public GameObject[] magneticFields;
	MagneticField[] _magneticFields;

	public Lever lever = new Lever();

	AudioImmovableScript _audioSourceObject;

	public bool drawDebugLines = true;

	void Awake()
	{
		_audioSourceObject = GetComponentInChildren<AudioImmovableScript>();
		// Resolves each listed object's MagneticField component once, up front.
		_magneticFields = System.Array.ConvertAll(magneticFields, x => x.GetComponent<MagneticField>());
	}

	bool _firstTime = true;

	void Start()
	{
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void LeverActivated(bool turnedOn)
	{

		if(_magneticFields != null && _magneticFields.Length > 0)
		{
			foreach(MagneticField x in _magneticFields)
			{
				x.Activate(_firstTime, turnedOn);
			}
		}
		// Later calls pass false, so the fields reuse their first roll.
		if(_firstTime)
			_firstTime = false;
		PlaySound(turnedOn);
	}

	void PlaySound(bool turnedOn)
	{
		_audioSourceObject.PlaySound();
	}

}

public class Lever
{
	public bool isOn = false;
}
