/*
 * Plays heartbeats whose volume is the sourceType string parsed as a float, beating faster as the
 * volume rises.
 */
using UnityEngine;

public class AudioMovableSourcePlayerHeart : AudioMovableSourceType
{
	private float _delta;
	private float _deltaMax = 0.7f;
	public override void PlaySound(AudioMovableScript audioScript, string sourceType = "")
	{
		float volume = System.Convert.ToSingle(sourceType);
		audioScript.audioSource.volume = volume;
		// Volume 1 gives 0.5 s between beats, volume 0.5 gives 0.6 s.
		_deltaMax = 0.7f - (0.2f * volume);

		// At 0.01 or below nothing plays and the timer stops.
		if (volume > 0.01f)
		{
			if (_delta >= _deltaMax)
			{
				audioScript.audioSource.clip = Resources.Load<AudioClip>("[ AUDIO ]/SFX/Body/Heart/Heartbeata" + Random.Range(1, 11));
				audioScript.audioSource.Play();
				_delta = 0;
			}
			else
			{
				_delta += Time.deltaTime;
			}
		}
	}
}
