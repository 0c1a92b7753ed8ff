/*
 * Plays the player's metal footsteps with an interval and volume chosen by "Walk", "Run" or
 * "Crouch"; any other string keeps the last setting.
 */
using UnityEngine;

public class AudioMovableSourceFeet : AudioMovableSourceType
{
	private float _delta;
	private float _deltaMax;
	private int _last;
	public override void PlaySound(AudioMovableScript audioScript, string sourceType = "")
	{
        //				Footsteps

		switch (sourceType)
		{
		// Example: after "Walk", a step plays, then each call that doesn't play adds frame time
		// until 0.8 s has built up.
		case "Walk":
			_deltaMax = 0.8f;
			audioScript.audioSource.volume = 0.35f;
			break;
		case "Run":
			_deltaMax = 0.5f;
			audioScript.audioSource.volume = 0.75f;
			break;
		case "Crouch":
			_deltaMax = 1f;
			audioScript.audioSource.volume = 0.2f;
			break;
		}

		if (_delta >= _deltaMax)
		{
            // this makes his footsteps less repeatable (permutable)
            // so he won't do the same sound two times in a row
            int newFootstepIndex;
			do
			{
				// Redraws from 1 to 7 until the index differs from the previous step.
				newFootstepIndex = UnityEngine.Random.Range(1, 8);
			} while (newFootstepIndex == _last);
			_last = newFootstepIndex;
            
			audioScript.audioSource.clip = Resources.Load<AudioClip>("[ AUDIO ]/SFX/Ground/Metal/MetalFootstep" + newFootstepIndex);
			audioScript.audioSource.Play();
			_delta = 0;
		}
		else
		{
			_delta += Time.deltaTime;
		}
	}
}
