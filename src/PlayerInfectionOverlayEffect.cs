/*
 * Turns infection progress into a pulsing overlay intensity. Progress runs from 0 to 1, growing
 * over howLongToFullPower seconds while the infection rises and shrinking over
 * howLongAfterAntidote seconds afterwards. Three curves map progress to pulse speed, overall
 * strength and a floor under the pulse.
 */
using UnityEngine;

[System.Serializable]
public class PlayerInfectionOverlayEffect
{
	private float _infectionDeltaMod;
	private float _infectionPulsingDelta;
	private float _pulsingSpeed;
	
	[Tooltip("After how many seconds infection overlay has full strength")]
	public float howLongToFullPower = 240f;
	[Tooltip("After how many seconds infection overlay disappears after taking antidote")]
	public float howLongAfterAntidote = 40f;
	
	[Tooltip("Curve how infection overlay pulses")]
	public AnimationCurve infectionPulsingCurve = new AnimationCurve
	(
		new Keyframe(0f, 0f),
		new Keyframe(1f, 1f),
		new Keyframe(2f, 0f)
	);
	
	[Tooltip("Curve of how much the overlay pulses per second")]
	public AnimationCurve pulsingPerSecondCurve = new AnimationCurve
	(
		new Keyframe(0f, 0.5f),
		new Keyframe(1f, 2f)
	);
	
	[Tooltip("Curve of infection intensity. Best to keep it that way")]
	public AnimationCurve infectionIntensity = new AnimationCurve
	(
		new Keyframe(0f, 0f),
		new Keyframe(1f, 1f)
	);
	
	[Tooltip("What is the lower level of infection intensity after some time")]
	public AnimationCurve lowerLimitInfectionIntensity = new AnimationCurve
	(
		new Keyframe(0f, 0f),
		new Keyframe(1f, 0.3f)
	);
	
	public void Init()
	{
		_pulsingSpeed = pulsingPerSecondCurve.Evaluate(0.0f);
	}
	
	public float GetIntensity(bool isInfectionRaising)
	{
		if (isInfectionRaising)
		{
			if (_infectionDeltaMod < 1f)
			{
				// With the default of 240 seconds to full power, 60 rising seconds give a progress
				// of 0.25.
				_infectionDeltaMod += Time.deltaTime / howLongToFullPower;
				if (_infectionDeltaMod > 1)
				{
					_infectionDeltaMod = 1f;
				}
			}
		}
		else
		{
			if (_infectionDeltaMod > 0)
			{
				_infectionDeltaMod -= Time.deltaTime / howLongAfterAntidote;
				if (_infectionDeltaMod < 0)
				{
					_infectionDeltaMod = 0f;
				}
			}
		}
		
		if (_infectionDeltaMod > 0) 
		{
			_pulsingSpeed = pulsingPerSecondCurve.Evaluate(_infectionDeltaMod);
			_infectionPulsingDelta += Time.deltaTime * _pulsingSpeed;
			// The phase wraps within 0 to 2, the span of the default pulsing curve, which goes
			// from 0 up to 1 and back.
			if (_infectionPulsingDelta > 2)
			{
				_infectionPulsingDelta -= 2;
			}
			// Intensity is strength * (pulse * (1 - floor) + floor). With the default curves at
			// progress 0.5, the floor is 0.15 and the strength 0.5, so the output swings between
			// 0.075 and 0.5.
			return infectionIntensity.Evaluate(_infectionDeltaMod) * (infectionPulsingCurve.Evaluate(_infectionPulsingDelta) * (1 - lowerLimitInfectionIntensity.Evaluate(_infectionDeltaMod)) + lowerLimitInfectionIntensity.Evaluate(_infectionDeltaMod));
		}
		return 0f;
	}
}
