/*
 * Drives the torch's Light component: UseLight, called with the player, applies either the normal
 * torch or the UV torch to the same light. The normal torch drains battery strength, fades its
 * colour and intensity through curves, blends toward attack settings while the right mouse button
 * is held, and dims with random blinks from the BlinkProbability coroutine. Both modes are scaled
 * by a magnetic-field multiplier, which fades the light and blinks it fully off while the player
 * is in a field.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
public class TorchScript : MonoBehaviour
{
	[System.Serializable]
	public class TorchClass
	{
		public bool isOn = true;
		/// <summary>
		/// NonSerialized, so these reset to their defaults on load and aren't saved with the
		/// component.
		/// </summary>
		[System.NonSerialized]
		public bool hasPlayer = true;
		[System.NonSerialized]
		public bool canAttack = true;

		[Tooltip("Color of full battery")]
		public Color colorFullBattery = Color.white;
		[Tooltip("Color of low battery")]
		public Color colorLowBattery = Color.yellow;
		[Tooltip("A curve of how colors crossfade with intensity (lower value = more second colour)")]
		public AnimationCurve torchColorXFade = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
		[Tooltip("A curve of torch light intensity")]
		public AnimationCurve torchLightIntensity = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
		/// <summary>
		/// At 0.025 per second, a full battery lasts 40 s of on-time; attack multiplies the drain
		/// by batteryUseModifier, 1.3 by default, giving about 31 s.
		/// </summary>
		[Tooltip("How much battery per second is used while exploring")]
		public float runDownTimeExploration = 0.025f;
		public float runDownTimeAttack = 0.075f;
		[Tooltip("Spot angle of spotlight")]
		[Range(1.0f, 179f)]
		public float spotAngle = 45;
		[Range(0f, 100f)]
		[Tooltip("Range of spotlight")]
		public float range = 9;
		[Tooltip("Battery strength")]
		[Range(0f, 1f)]
		public float strength = 1f;
		[Range(0f, 8f)]
		[Tooltip("Light intensity")]
		public float intensity = 0.5f;
	}

	[System.Serializable]
	public class TorchBlinkingClass
	{
		public bool blinkOn;
		/// <summary>
		/// Set by BlinkProbability; Blinking subtracts it from the intensity factor.
		/// </summary>
		[System.NonSerialized]
		public float _blinkStrength;

		public bool isEnabled = true;

		[Tooltip("Blinking probability curve related to torch strength")]
		public AnimationCurve blinkingProbability = new AnimationCurve(new Keyframe(0f, 0.2f), new Keyframe(1f, 0f));
		[Tooltip("Length of blink related to torch strength")]
		public AnimationCurve blinkingLength = new AnimationCurve(new Keyframe(0f, 0.2f), new Keyframe(1f, 0f));
		[Tooltip("How intense the blink is")]
		public AnimationCurve blinkingStrength = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f));

		[Tooltip("Adds/Subtracts a value to/from blink length to make it more random; value is between 0 and set value")]
		public float blinkingLengthMod = 0.1f;
	}

	[System.Serializable]
	public class UVTorchClass
	{
		public bool enabled;
		public bool isOn;
		[System.NonSerialized]
		public bool hasPlayer = true;
		[System.NonSerialized]
		public bool canAttack;

		public Color color = Color.magenta;
		[Range(1.0f, 179f)]
		public float spotAngle = 45;
		[Range(0f, 100f)]
		public float range = 9;
		[Range(0f, 1f)]
		public float strength = 1f;
		[Range(0f, 8f)]
		public float intensity = 0.5f;
	}

	[System.Serializable]
	public class TorchAttackClass
	{
		public bool isActive;
		/// <summary>
		/// Blend from 0, the normal settings, to 1, the attack settings, for range, spot angle and
		/// intensity.
		/// </summary>
		[Range(0f, 1f)]
		public float deltaPower;

		public bool isEnabled = true;
		[Range(1.0f, 179f)]
		public float spotAngle = 45;
		[Range(0f, 100f)]
		public float range = 9;
		[Range(0f, 8f)]
		public float intensity = 0.5f;

		/// <summary>
		/// Rates per second: at 2, full attack is reached from 0 in 0.5 s; at 1, it falls back in 1
		/// s.
		/// </summary>
		public float howFastStarts = 2;
		public float howFastEnds = 1;
		public float batteryUseModifier = 1.3f;

	}

	[System.Serializable]
	public class TorchInMagneticField
	{
		/// <summary>
		/// Timers and state advanced by TorchIntensityInMagneticField; not saved.
		/// </summary>
		[System.NonSerialized]
		public float deltaBlink;
		[System.NonSerialized]
		public float deltaBetweenBlinks;
		[System.NonSerialized]
		public bool blinkOn;

		public float howFastTorchGoesOff = 0.1f;
		public float howFastTorchRestarts = 1.0f;

		public float blinkTime = 0.1f;
		public float blinkTimeDelta = 0.1f;
		public float timeBetweenBlinks = 0.3f;
		public float timeBetweenBlinksDelta = 0.25f;

		/// <summary>
		/// Fade factor from 0 to 1, where 1 means no field effect.
		/// </summary>
		[System.NonSerialized]
		public float deltaEffectIntensity = 1f;
	}


	public TorchClass torchClass = new TorchClass();
	public TorchBlinkingClass torchBlinkingClass = new TorchBlinkingClass();
	public UVTorchClass uvTorchClass = new UVTorchClass();
	public TorchAttackClass torchAttackClass = new TorchAttackClass();
	public TorchInMagneticField torchInMagneticField = new TorchInMagneticField();

	public enum TorchType
	{
		Normal,
		UV
	}
	public TorchType torchType;

	public GameObject Torch;

	private Light _spotlightTorch;

	private PlayerScript _playerScript;

	void Awake()
    {
		_playerScript = this.transform.GetComponentInParent<PlayerScript>();
    }

	void Start()
    {
		// The blink loop runs on its own timer, independent of UseLight calls.
		StartCoroutine(BlinkProbability());
		_spotlightTorch = this.GetComponent<Light>();
	}

    void Update()
    {

    }


	public void SwitchOnOff()
    {
		torchClass.isOn = !torchClass.isOn;
	}

	public void SwitchTorch()
    {
        switch(torchType)
        {
			case TorchType.Normal:
				// Switching only moves between lit modes: Normal to UV needs the normal torch on
				// and UV enabled, and UV to Normal needs UV on; otherwise nothing changes.
				if(torchClass.isOn == true && uvTorchClass.enabled == true)
                {
					torchClass.isOn = false;
					torchType = TorchType.UV;

					uvTorchClass.isOn = true;
				}
				break;
			case TorchType.UV:
				if(uvTorchClass.isOn == true)
                {
					uvTorchClass.isOn = false;
					torchType = TorchType.Normal;

					torchClass.isOn = true;
				}
				break;
        }
    }

	public void UseLight(PlayerScript playerScript)
    {
		switch(torchType)
        {
			case TorchType.Normal:
				TorchLight(playerScript);
				break;
			case TorchType.UV:
				UVTorchLight(playerScript);
				break;
        }
    }

	IEnumerator BlinkProbability()
	{
		while (true)
		{
			// Cleared on each pass, so a blink lasts exactly its wait; after a blink, the next
			// roll comes without the 0.2 s pause.
			torchBlinkingClass.blinkOn = false;
			
			float rand = Random.Range(0f, 1f);
			// The chance comes from the curve at the current strength: with the defaults, 0.2 per
			// roll when empty and 0 when full.
			if (rand <= torchBlinkingClass.blinkingProbability.Evaluate(torchClass.strength))
			{
				// The dip and its length are each random up to the curve values at the current
				// strength; with the defaults at strength 0, a blink can go fully dark for up to
				// 0.2 s.
				torchBlinkingClass.blinkOn = true;

				//blink strength
				torchBlinkingClass._blinkStrength = Random.Range(0.0f, torchBlinkingClass.blinkingStrength.Evaluate(torchClass.strength));

				//blinked
				yield return new WaitForSeconds(Random.Range(0, torchBlinkingClass.blinkingLength.Evaluate(torchClass.strength)));
			}
			else
			{
				yield return new WaitForSeconds(0.2f);	//czas czekania do następnej próby migania
			}
		}
	}

	float Blinking()
    {
		// A blink strength of 0.3 gives a factor of 0.7.
		if (torchBlinkingClass.blinkOn == true)
			return 1f - torchBlinkingClass._blinkStrength;
		else
			return 1f;
    }

	public void TorchLight(PlayerScript playerScript)
    {
        if (torchClass.hasPlayer == true)
        {
            // Attack follows the right mouse button on every call.
            torchAttackClass.isActive = playerScript.pressedRMB;

            // The light is shared with the UV mode, so it is turned off only when both torches are
            // off.
            if (_spotlightTorch.enabled == false && torchClass.isOn == true)
            {
                _spotlightTorch.enabled = true;
            }
            else if (_spotlightTorch.enabled == true && torchClass.isOn == false && uvTorchClass.isOn == false)
            {
                _spotlightTorch.enabled = false;
            }

            if (torchClass.isOn)
            {
                if (playerScript.isInMagneticField == false)
                {
                    // Drains only while on, outside a magnetic field and above 0.
                    if (torchClass.strength > 0f)
                    {
                        torchClass.strength -= torchClass.runDownTimeExploration * Time.deltaTime * (torchAttackClass.isActive == true ? torchAttackClass.batteryUseModifier : 1f);
                    }
                }
            }

            // Crossfade weight x = torchColorXFade(strength), and the colour is full * x + low *
            // (1 - x); with the default straight curve, strength 0.5 mixes the two colours half
            // and half.
            Color col = torchClass.colorFullBattery * torchClass.torchColorXFade.Evaluate(torchClass.strength) + torchClass.colorLowBattery * (1 - torchClass.torchColorXFade.Evaluate(torchClass.strength));

            float range, spotAngle;
            if (torchAttackClass.isActive == false)
            {
                // deltaPower moves toward 1 while attacking and toward 0 otherwise, clamped at
                // both ends.
                if (torchAttackClass.deltaPower > 0)
                {
                    torchAttackClass.deltaPower -= Time.deltaTime * torchAttackClass.howFastEnds;
                    if (torchAttackClass.deltaPower < 0)
                        torchAttackClass.deltaPower = 0;
                }
            }
            else
            {
                if (torchAttackClass.deltaPower < 1)
                {
                    torchAttackClass.deltaPower += Time.deltaTime * torchAttackClass.howFastStarts;
                    if (torchAttackClass.deltaPower > 1)
                        torchAttackClass.deltaPower = 1;
                }
            }

            // Linear blend: a normal range of 9, an attack range of 20 and a deltaPower of 0.5
            // give 14.5.
            range = torchClass.range + (torchAttackClass.range - torchClass.range) * torchAttackClass.deltaPower;
            spotAngle = torchClass.spotAngle + (torchAttackClass.spotAngle - torchClass.spotAngle) * torchAttackClass.deltaPower;
            // Intensity is the product of the strength curve, the blended intensity, the
            // magnetic-field factor and the blink factor; any of them at 0 darkens the light.
            float intensity = torchClass.torchLightIntensity.Evaluate(torchClass.strength) * (torchClass.intensity + (torchAttackClass.intensity - torchClass.intensity) * torchAttackClass.deltaPower) * TorchIntensityInMagneticField(playerScript.isInMagneticField) * Blinking();

            _spotlightTorch.range = range;
            _spotlightTorch.spotAngle = spotAngle;
            _spotlightTorch.color = col;
            _spotlightTorch.intensity = intensity;
        }
    }

	public void UVTorchLight(PlayerScript playerScript)
    {
        if (uvTorchClass.hasPlayer == true)
        {
            // UV mode has no battery drain, attack or random blinking, only the magnetic-field
            // factor.
            if (_spotlightTorch.enabled == false && uvTorchClass.isOn == true)
            {
                _spotlightTorch.enabled = true;
            }
            else if (_spotlightTorch.enabled == true && uvTorchClass.isOn == false)
            {
                _spotlightTorch.enabled = false;
            }

            _spotlightTorch.range = uvTorchClass.range;
            _spotlightTorch.spotAngle = uvTorchClass.spotAngle;
            _spotlightTorch.color = uvTorchClass.color;
            _spotlightTorch.intensity = uvTorchClass.intensity * TorchIntensityInMagneticField(playerScript.isInMagneticField);
        }
	}

    public float TorchIntensityInMagneticField(bool isInMagneticField)
    {
        // Outside a field and fully recovered, it returns 1 without touching its timers; every
        // other call advances them by Time.deltaTime, so a second call in the same frame doubles
        // the effect's speed.
        if (isInMagneticField == false && torchInMagneticField.deltaEffectIntensity >= 1f)
        {
            return 1f;
        }

        float multiplier = 1f;

        if(isInMagneticField == false)
        {
            // Recovers at howFastTorchRestarts per second, so at 1.0 it takes one second from 0;
            // field blinks don't apply here.
            torchInMagneticField.deltaEffectIntensity += Time.deltaTime * torchInMagneticField.howFastTorchRestarts;
            if (torchInMagneticField.deltaEffectIntensity >= 1f)
            {
                torchInMagneticField.deltaEffectIntensity = 1f;
            }
            multiplier = torchInMagneticField.deltaEffectIntensity;
        }
        else
        {
            // Fades at howFastTorchGoesOff per second: at 0.1, it takes 10 s to go from 1 to 0.
            torchInMagneticField.deltaEffectIntensity -= Time.deltaTime * torchInMagneticField.howFastTorchGoesOff;
            if (torchInMagneticField.deltaEffectIntensity <= 0f)
            {
                torchInMagneticField.deltaEffectIntensity = 0f;
            }

            if (torchInMagneticField.blinkOn == false)
            {
                multiplier = torchInMagneticField.deltaEffectIntensity;

                // Between blinks the light shows the fade factor while the gap counts down; when
                // the gap runs out, a blink starts.
                if (torchInMagneticField.deltaBetweenBlinks > 0)
                {
                    torchInMagneticField.deltaBetweenBlinks -= Time.deltaTime;
                }
                else
                {
                    // The blink length is random in [max(blinkTime - blinkTimeDelta, 0), blinkTime
                    // + blinkTimeDelta]; the defaults give 0 to 0.2 s.
                    torchInMagneticField.deltaBlink = Random.Range(Mathf.Max(torchInMagneticField.blinkTime - torchInMagneticField.blinkTimeDelta, 0), torchInMagneticField.blinkTime + torchInMagneticField.blinkTimeDelta);
                    torchInMagneticField.blinkOn = true;
                }
            }
            else
            {
                // During a blink the light is fully off.
                multiplier = 0;

                if (torchInMagneticField.deltaBlink > 0)
                {
                    torchInMagneticField.deltaBlink -= Time.deltaTime;
                }
                else
                {
                    // The next gap is drawn the same way; the defaults give 0.05 to 0.55 s.
                    torchInMagneticField.deltaBetweenBlinks = Random.Range(Mathf.Max(torchInMagneticField.timeBetweenBlinks - torchInMagneticField.timeBetweenBlinksDelta, 0), torchInMagneticField.timeBetweenBlinks + torchInMagneticField.timeBetweenBlinksDelta);
                    torchInMagneticField.blinkOn = false;
                }
            }
        }

        return multiplier;
    }

	public void ReloadBattery()
	{
		// Restores the battery to full; colour, intensity and blink chance follow from strength on
		// later calls.
		torchClass.strength = 1f;
	}
}
