/*
 * Plays enemy metal footsteps at a pace set by the gait string; _delta only grows by
 * Time.deltaTime on calls that don't play, so the pace holds when this is called every frame.
 */
using UnityEngine;

public class AudioMovableSourceEnemyFeet : AudioMovableSourceType
{
	private float _delta;
	private float _deltaMax;
	private int _last;
	public override void PlaySound(AudioMovableScript audioScript, string sourceType ="")
	{
        // Footsteps

        switch (sourceType)
        {
            // Only lowercase "walk" and "run" match; any other string keeps the previous interval
            // and volume, and before any match the interval is 0, so every call plays.
            case "walk":
				_deltaMax = 1f;
				audioScript.audioSource.volume = 0.75f;
                break;
            case "run":
				_deltaMax = 0.5f;
				audioScript.audioSource.volume = 1f;
                break;
        }

		if (_delta >= _deltaMax)
        {
            // this makes his footsteps less repeatable (permutable)
            // so he won't do the same sound two times in a row
            int newFootstepIndex;
            do
            {
				// Integer Range gives 1 to 7; _last starts at 0, so the first draw is always
				// accepted.
				newFootstepIndex = UnityEngine.Random.Range(1, 8);
			} while (newFootstepIndex == _last);
			_last = newFootstepIndex;
            
			audioScript.audioSource.clip = Resources.Load<AudioClip>("[ AUDIO ]/SFX/Ground/Metal/PhantarukFootstep" + newFootstepIndex);

			audioScript.audioSource.Play();
			_delta = 0;
		}
		else
		{
			_delta += Time.deltaTime;
		}
	}
}
