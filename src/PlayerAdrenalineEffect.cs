/*
 * Models an adrenaline boost. Used starts a timer of howLongBoost seconds and sets contrast to 3.
 * While the timer runs, each Effect call raises the pulse modifier toward maxPulseAdd, and
 * afterwards lowers it back to zero. Init must supply the ContrastEnhance before Used or Effect is
 * called.
 */
using UnityEngine;

[System.Serializable]
public class PlayerAdrenalineEffect
{
	[System.NonSerialized]
	public float _pulseMod = 0.0f;
	[System.NonSerialized]
	public float _timeDelta = 0.0f;
	
	private ContrastEnhance _contrastEnhance;
	private float _contrastDelta = 0.0f;
	
	[Tooltip("Is enabled during gameplay")]
	public bool enabled = true;
	
    [Tooltip("How many seconds the boost lasts")]
	public float howLongBoost = 6.0f;
    [Tooltip("What is the maximum pulse add")]
    public float maxPulseAdd = 30.0f;
    [Tooltip("How much heartbeats per second the boost adds")]
	public float pulseAddPerSecond = 10.0f;
    [Tooltip("How much heartbeats per second the pulse drops down after the boost")]
	public float pulseSubPerSecond = 5.0f;
	
	public void Init(ContrastEnhance contrastEnhance)
	{
		_contrastEnhance  = contrastEnhance;
	}
	
	public void Used()
	{
		_timeDelta = howLongBoost;
		
		_contrastDelta = 3f;
		_contrastEnhance.intensity = _contrastDelta;
	}
	
	public void Effect()
	{
		if (enabled)
		{
			if (_timeDelta > 0)
			{
				if (_pulseMod < maxPulseAdd) 
				{
					// At the default 10 per second, the cap of 30 is reached after 3 of the 6
					// boost seconds, and the next check trims any overshoot.
					_pulseMod += Time.deltaTime * pulseAddPerSecond;
				} 
				
				if (_pulseMod > maxPulseAdd) 
				{
					_pulseMod = maxPulseAdd;
				}
				
				_timeDelta -= Time.deltaTime;
			}
			else if (_pulseMod > 0) 
			{
				_pulseMod -= Time.deltaTime * pulseSubPerSecond;
				
				if (_pulseMod < 0) 
				{
					_pulseMod = 0;
				}
			}
			
			// Contrast falls by one per second, so the flash from 3 lasts 3 seconds.
			if (_contrastDelta > 0)
			{
				_contrastDelta -= Time.deltaTime;
			}
			if (_contrastDelta < 0)
			{
				_contrastDelta = 0f;
			}
			_contrastEnhance.intensity = _contrastDelta;
		}
	}
}
