/*
 * Models an infection on a timer. While the timer is non-negative it counts down and the pulse
 * modifier drains at medicationPulsePerSecond; once the timer goes negative, the modifier rises
 * with no cap at infectionPulsePerSecond. AntidoteUsed resets the timer and flashes contrast. Init
 * must run first.
 */
using UnityEngine;

[System.Serializable]
public class PlayerInfectionEffect
{
	[System.NonSerialized]
	public float _timeDelta = 0.0f;
	[System.NonSerialized]
	public float _pulseMod = 0.0f;
	
	private ScreenOverlayCS _infectionOverlay;
	private ContrastEnhance _contrastEnhance;
	private float _contrastDelta = 0.0f;
	
	[Tooltip("Is enabled during gameplay?")]
	public bool enabled = true;
	
	[Tooltip("How much time until infection raises player's pulse")]
	public float howMuchTime = 120.0f;
	[Tooltip("How many heartbeats per second the infection adds to player's pulse")]
	public float infectionPulsePerSecond = 0.5f;
	[Tooltip("How many heartbeats per second the infection subtracts from player's pulse after taking antidote")]
	public float medicationPulsePerSecond = 0.75f;
	
	public PlayerInfectionOverlayEffect infectionOverlayEffect = new PlayerInfectionOverlayEffect();
		
	public void Init(ContrastEnhance contrastEnhance, ScreenOverlayCS overlay)
	{
		_contrastEnhance  = contrastEnhance;
		_infectionOverlay = overlay;
		
		infectionOverlayEffect.Init();
	}
	
	public void AntidoteUsed()
	{
		_timeDelta = howMuchTime;
		
		_contrastDelta = 3f;
		_contrastEnhance.intensity = _contrastDelta;
	}
	
	public void Effect() 
	{
		if (enabled)
		{
			bool isInfectionRaising;
			// With the defaults, the pulse starts rising 120 seconds after a reset at 0.5 per
			// second, adding 60 over the next 120 seconds.
			if (_timeDelta >= 0.0f)
			{
				isInfectionRaising = false;
				
				_timeDelta -= Time.deltaTime;
				if (_pulseMod >= 0.0f)
				{
					_pulseMod -= Time.deltaTime * medicationPulsePerSecond;
					if (_pulseMod < 0)
					{
						_pulseMod = 0;
					}
				}
			}
			else
			{
				isInfectionRaising = true;
				
				_pulseMod += Time.deltaTime * infectionPulsePerSecond;
			}
			
			if (_contrastDelta > 0)
			{
				_contrastDelta -= Time.deltaTime;
			}
			if (_contrastDelta < 0)
			{
				_contrastDelta = 0f;
			}
			_contrastEnhance.intensity = _contrastDelta;
			
			// The same flag feeds the overlay, so the visual fade and the pulse change switch
			// direction together.
			_infectionOverlay.intensity = infectionOverlayEffect.GetIntensity(isInfectionRaising);
		}
	}
}
