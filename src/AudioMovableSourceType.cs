/*
 * Base for the per-source sound behaviours; its PlaySound does nothing.
 */
using UnityEngine;

public class AudioMovableSourceType
{
	protected AudioClip[][] _audioClips;

	public virtual void PlaySound(AudioMovableScript audioScript, string sourceType = "")
	{
		
	}
}
