/*
 * Computes enemy-presence strength from a distance set from outside. GetEffect turns the distance
 * into a nearness factor from 0 to 1 and advances a pulse phase. GetPresenceMod multiplies that
 * factor by strength and the pulse curve, so GetEffect must run first.
 */
using UnityEngine;

[System.Serializable]
public class PresenceDamageEffect
{
	private float _presenceDelta;
	private float _presenceDeltaMod;
	private float _distanceFromEnemy;
	
	[Tooltip("How strong the presence overlay is when enemy is nearby")]
	public float enemyPresenceStrength = 1f;
	[Tooltip("Maximum distance when presence overlay is visible")]
	public float distanceFromEnemyFar = 12.0f;
	[Tooltip("Distance at which presence overlay is at full strength")]
	public float distanceFromEnemyClose = 4.0f;
	
	[Tooltip("Curve of how fast the presence overlay raises")]
	public AnimationCurve presencePulseCurve = new AnimationCurve
	(
		new Keyframe(0f, 0f),
		new Keyframe(1f, 1f),
		new Keyframe(2f, 0f)
	);
	[Tooltip("How fast per second the presence overlay is pulsing")]
	public float presencePulsingSpeed = 1f;
		
	public float distanceFromEnemy
	{
		set {_distanceFromEnemy = value;}
	}
	
	public float GetEffect()
	{
		if (_distanceFromEnemy <= distanceFromEnemyFar)
		{
			// The phase advances only within range and wraps within 0 to 2, the span of the
			// default pulse curve.
			_presenceDeltaMod += Time.deltaTime * presencePulsingSpeed;
			if (_presenceDeltaMod > 2)
			{
				_presenceDeltaMod -= 2;
			}
			
			// Far must differ from close. With far 12 and close 4, distance 4 or less gives 1,
			// distance 8 gives 0.5, and 12 gives 0.
			_presenceDelta = Mathf.Clamp01((distanceFromEnemyFar - _distanceFromEnemy) / (distanceFromEnemyFar - distanceFromEnemyClose));
			return _presenceDelta;
		}
		// Out of range, the stored factor keeps its last value, which GetPresenceMod still uses.
		return 0f;
	}
	
	public float GetPresenceMod()
	{
		return _presenceDelta * enemyPresenceStrength * presencePulseCurve.Evaluate(_presenceDeltaMod);
	}
}
