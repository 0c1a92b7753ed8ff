/*
 * Drives blur strength for a hit: GotHit sets a fade level to 1, and each GetEffect call lowers it
 * over blurDurationHit seconds, resting at blurStrengthPresence once it reaches 0.
 */
using UnityEngine;

[System.Serializable]
public class BlurDamageEffect 
{
	private float _blurDelta;
	
	[Tooltip("What is the blur strength during hit")]
	[Range(0f, 0.92f)]
	public float blurStrengthHit = 0.92f;
	[Tooltip("How many seconds the blur is active")]
	public float blurDurationHit = 1f;
	[Tooltip("Maximum blur strength when close to the enemy")]
	[Range(0f, 0.92f)]
	public float blurStrengthPresence = 0.4f;
	
	public bool isActive {get{return _blurDelta == 0 ? false : true;}}
	/// <summary>
	/// True only while the fade level is above zero and hit strength is greater than presence
	/// strength.
	/// </summary>
	public bool isHitEffectActive{get{return _blurDelta * (blurStrengthHit - blurStrengthPresence) > 0 ? true : false;}}
	
	public void GotHit()
	{
		_blurDelta = 1;
	}
	
	public float GetEffect()
	{
		if (_blurDelta > 0)
		{
			_blurDelta -= Time.deltaTime / blurDurationHit;
		}
		if (_blurDelta < 0)
		{
			_blurDelta = 0;
		}
		// Blends from presence strength to hit strength: with the defaults 0.4 and 0.92, a fade
		// level of 0.5 gives 0.4 + 0.5 * 0.52 = 0.66.
		return blurStrengthPresence + _blurDelta * (blurStrengthHit - blurStrengthPresence);
	}
}
