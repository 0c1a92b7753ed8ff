/*
 * Raises the pulse and an overlay while inMagneticField is set, and brings both down afterwards.
 * Each Effect call moves the overlay level at magneticOverlaySpeed per second toward
 * magneticOverlayStrength, or toward 0, and writes it to the overlay given to Init.
 */
using UnityEngine;

[System.Serializable]
public class PlayerMagneticFieldEffect
{
	private bool _isInMagneticField;
	private float _pulseMod;
	private ScreenOverlayCS _overlay;
	private float _overlayDelta;
	
	[Tooltip("Is enabled during gameplay?")]
	public bool enabled = true;
	
	[Tooltip("How many heartbeats per second magnetic field adds to player's pulse")]
	public float magneticPulsePerSecond = 30.0f;
	[Tooltip("How many heartbeats per second are subtracted from player's pulse after exiting magnetic field")]
	public float cooldownPulsePerSecond = 6.0f;
	[Tooltip("Maximum strength of magnetic field overlay")]
	public float magneticOverlayStrength = 1.0f;
	[Tooltip("After how many seconds magnetic field overlay appears")]
	public float magneticOverlaySpeed = 1.0f;
	
	public bool inMagneticField
	{
		set {_isInMagneticField = value;}
	}
	
	public float pulseMod
	{
		get {return _pulseMod;}
	}
	
	public void Init(ScreenOverlayCS overlay)
	{
		_overlay = overlay;
		_overlayDelta = 0.0f;
	}
	
	public void Effect()
	{
		if (enabled)
		{
			if (_isInMagneticField)
			{
				// The rise stops once the level reaches the strength, and the last step can pass
				// it slightly.
				if (_overlayDelta < magneticOverlayStrength)
				{
					_overlayDelta += Time.deltaTime * magneticOverlaySpeed;
				}
				
				// Inside the field the pulse climbs with no cap: at the default 30 per second, 5
				// seconds add 150, which takes 25 seconds to drain at 6 per second.
				_pulseMod += Time.deltaTime * magneticPulsePerSecond;
			}
			else
			{
				if (_overlayDelta > 0)
				{
					_overlayDelta -= Time.deltaTime * magneticOverlaySpeed;
					if (_overlayDelta < 0)
					{
						_overlayDelta = 0;
					}
				}
				
				if (_pulseMod > 0) 
				{
					_pulseMod -= Time.deltaTime * cooldownPulsePerSecond;
					if (_pulseMod < 0) 
					{
						_pulseMod = 0;
					}
				}
			}
			
			_overlay.intensity = _overlayDelta;
		}
	}
}
