/*
 * Owns the player's five effect objects, connects them in Start to image components found on its
 * children, and advances them each frame. Other code triggers items through the Used methods and
 * reads the summed pulse change through GetPulseModifier.
 */
using UnityEngine;

public class PlayerEffects : MonoBehaviour 
{
	public PlayerAdrenalineEffect adrenalineEffect = new PlayerAdrenalineEffect();
	public PlayerPropranololEffect propranololEffect = new PlayerPropranololEffect();
	public PlayerInfectionEffect infectionEffect = new PlayerInfectionEffect();
	public PlayerDamageEffect damageEffect = new PlayerDamageEffect();
	public PlayerMagneticFieldEffect magneticFieldEffect = new PlayerMagneticFieldEffect();
	
	void Awake()
	{
		// Setting the timer to howMuchTime gives that many seconds before the infection raises the
		// pulse.
		infectionEffect._timeDelta = infectionEffect.howMuchTime;
	}
	
	void Start()
	{
		MotionBlur motionBlur = GetComponentInChildren<MotionBlur>();
		ScreenOverlayCS[] screenOverlays = GetComponentsInChildren<ScreenOverlayCS>();
		ContrastEnhance[] contrastEnhances = GetComponentsInChildren<ContrastEnhance>();
		
		// Relies on child order: at least four overlays and two contrast components are needed.
		// The first two overlays go to damage, the third to the magnetic field and the fourth to
		// infection.
		damageEffect.Init(motionBlur, screenOverlays[0], screenOverlays[1]);
		magneticFieldEffect.Init(screenOverlays[2]);
		infectionEffect.Init(contrastEnhances[0], screenOverlays[3]);
		adrenalineEffect.Init(contrastEnhances[1]);
	}
	
	public float GetPulseModifier()
	{
		// The propranolol part is zero or below; the other parts are zero or above.
		return infectionEffect._pulseMod + adrenalineEffect._pulseMod + propranololEffect._pulseMod + magneticFieldEffect.pulseMod;
	}
	
	public void Effects() 
	{
		damageEffect.HitEffect();
		damageEffect.PresenceEffect();
		infectionEffect.Effect();
		adrenalineEffect.Effect();
		propranololEffect.Effect();
		magneticFieldEffect.Effect();
	}
	
	public void UsedAntidote()
	{
		infectionEffect.AntidoteUsed();
	}
	
	public void UsedAdrenaline()
	{
		adrenalineEffect.Used();
	}
	
	public void UsedPropranolol()
	{
		propranololEffect.Used();
	}
	
	void Update()
	{
		Effects();
	}
	
	[System.Serializable]
	public class PopradrenEffect
	{
		public bool isActive;
		public float strength;
		public bool enabled = true;
	}
}
