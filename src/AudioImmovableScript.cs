/*
 * Plays clips from a fixed list on this object's AudioSource and never interrupts a clip that is
 * already playing.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioImmovableScript : MonoBehaviour
{
	public AudioClip[] audioClips;
	private AudioSource _audioSource;
	
	public void PlaySound()
	{
		if (!GetComponent<AudioSource>().isPlaying)
		{
			GetComponent<AudioSource>().clip = audioClips[UnityEngine.Random.Range(0, audioClips.Length)];
			GetComponent<AudioSource>().Play();
		}
	}

	public void PlaySound(int index)
	{
		// An index outside the array falls back to a random clip, e.g. index 5 with three clips.
		if (index >= audioClips.Length || index < 0)
		{
			PlaySound();
		}
		else if (!GetComponent<AudioSource>().isPlaying)
		{
			GetComponent<AudioSource>().clip = audioClips[index];
			GetComponent<AudioSource>().Play();
		}
	}

	public void StopSound()
	{
		if (GetComponent<AudioSource>().isPlaying)
		{
			GetComponent<AudioSource>().Stop();
		}
	}
}
