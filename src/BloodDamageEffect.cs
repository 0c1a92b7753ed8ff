/*
 * Fades a blood overlay: GotHit sets the fade level to 1, and each GetEffect call lowers it by
 * frame time divided by bloodDuration, never below 0, and returns it scaled by bloodStrength.
 */
using UnityEngine;

[System.Serializable]
public class BloodDamageEffect
{
	private float _bloodDelta;
	
	[Tooltip("Strength of overlay when hit")]
	public float bloodStrength = 1f;
	[Tooltip("How many seconds the overlay lasts on screen")]
	public float bloodDuration = 1f;
	
	public bool isActive {get{return (_bloodDelta == 0) ? false : true;}}
	
	public void GotHit()
	{
		_bloodDelta = 1;
	}
	
	public float GetEffect()
	{
		if (_bloodDelta > 0)
		{
			_bloodDelta -= Time.deltaTime / bloodDuration;
		}
		if (_bloodDelta < 0)
		{
			_bloodDelta = 0;
		}
		return _bloodDelta * bloodStrength;
	}
}
