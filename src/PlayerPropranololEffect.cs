/*
 * Works like the adrenaline boost in the other direction. Used starts a calm-down timer that
 * lowers the pulse modifier toward -maxPulseSub, and after the timer ends the modifier climbs back
 * to zero.
 */
using UnityEngine;

[System.Serializable]
public class PlayerPropranololEffect
{
	[System.NonSerialized]
	public float _pulseMod = 0.0f;
	[System.NonSerialized]
	public float _timeDelta = 0.0f;
	
	public bool enabled = true;
	public float howLongCalmDown = 3.0f;
	
	public float maxPulseSub = 25.0f;
	public float pulseSubPerSecond = 7.5f;
	
	public float pulseAddPerSecond = 5.0f;
	
	/// <summary>
	/// Restarts the full calm-down.
	/// </summary>
	public void Used()
	{
		_timeDelta = howLongCalmDown;
	}
	
	public void Effect()
	{
		if (enabled)
		{
			if (_timeDelta > 0)
			{
				// With the defaults, 7.5 per second for 3 seconds reaches -22.5, short of the -25
				// floor, and then recovers in 4.5 seconds at 5 per second.
				if (_pulseMod > -maxPulseSub) 
				{
					_pulseMod -= Time.deltaTime * pulseSubPerSecond;
				} 
				
				if (_pulseMod < -maxPulseSub) 
				{
					_pulseMod = -maxPulseSub;
				}
				
				_timeDelta -= Time.deltaTime;
			}
			else if (_pulseMod < 0) 
			{
				_pulseMod += Time.deltaTime * pulseAddPerSecond;
				
				if (_pulseMod > 0) 
				{
					_pulseMod = 0;
				}
			}
		}
	}
}
