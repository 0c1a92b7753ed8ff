/*
 * Routes hits and enemy nearness to the screen. GotHit starts the blur and blood fades, and
 * HitEffect writes both until they reach zero. PresenceEffect drives the presence overlay while an
 * enemy is close. Init must run before any effect method.
 */
using UnityEngine;

[System.Serializable]
public class PlayerDamageEffect
{
	private bool _wasHit = false;
	private bool _enemyIsClose = false;
	private ScreenOverlayCS _bloodOverlay;
	private ScreenOverlayCS _presenceOverlay;
	private MotionBlur _motionBlur;
	
	[Tooltip("Is enabled during gameplay?")]
	public bool enabled = true;
	
	public BlurDamageEffect blurEffect = new BlurDamageEffect();
	public BloodDamageEffect bloodEffect = new BloodDamageEffect();
	public PresenceDamageEffect presenceEffect = new PresenceDamageEffect();
	
	public bool enemyIsClose 
	{
		get {return _enemyIsClose;}
		set {_enemyIsClose = value;}
	}
	
	public void Init(MotionBlur motionBlur, ScreenOverlayCS bloodOverlay, ScreenOverlayCS presenceOverlay)
	{
		_motionBlur = motionBlur;
		_bloodOverlay = bloodOverlay;
		_presenceOverlay = presenceOverlay;
	}
	
	public void GotHit()
	{
		Debug.Log("Hit");
		_wasHit = true;
		blurEffect.GotHit();
		bloodEffect.GotHit();
	}
	
	public void IsEnemyClose(bool value)
	{
		Debug.Log(value);
		_enemyIsClose = value;
	}
	
	public void HitEffect()
	{
		if (_wasHit)
		{
			_motionBlur.blurAmount = blurEffect.GetEffect();
			_bloodOverlay.intensity = bloodEffect.GetEffect();
			
			// Once both fades reach zero the flag clears, the blood overlay rests at 0, and only
			// PresenceEffect sets the blur.
			if (blurEffect.isActive == false && bloodEffect.isActive == false)
			{
				_wasHit = false;
			}
		}
	}
	
	public void PresenceEffect()
	{
		if (_enemyIsClose)
		{
			var presenceDelta = presenceEffect.GetEffect();
			_presenceOverlay.intensity = presenceEffect.GetPresenceMod();
			// The hit blur takes priority. Presence sets the blur only while no hit fade runs,
			// scaling presence strength by the nearness factor, for example 0.5 * 0.4 = 0.2.
			if (blurEffect.isHitEffectActive == false)
			{
				_motionBlur.blurAmount = (presenceDelta * blurEffect.blurStrengthPresence);
			}
		}
		else
		{
			// With no enemy close the presence overlay and blur go back to rest.
			_presenceOverlay.intensity = 0;
			if (blurEffect.isHitEffectActive == false)
			{
				_motionBlur.blurAmount = 0;
			}
		}
	}
}
