/*
 * Picks a sound behaviour once in Awake from audioSourceEnum and forwards each PlaySound call to
 * it along with this component. The chosen AudioMovableSourceType object keeps its own timers, so
 * each component has separate footstep or heartbeat timing.
 */
using UnityEngine;


[RequireComponent(typeof(AudioSource))]
public class AudioMovableScript : MonoBehaviour
{
	public enum AudioSourceEnum { Feet, PlayerGeneral, PlayerHandItem, EnemyGeneral, EnemyFeet, EnemyHandItem, PlayerHeart };

	public AudioSourceEnum audioSourceEnum;

	[System.NonSerialized]
	public AudioSource audioSource;
	
	private AudioMovableSourceType _audioMovableSourceType;

	private void Awake()
	{
		InitializeAudio();
	}

	private void InitializeAudio()
	{
		audioSource = GetComponent<AudioSource>();
		// Each of the seven enum values maps to its own subclass; PlaySound needs Awake to have
		// run first, because the field is only set here.
		switch (audioSourceEnum)
		{
			//"implement" its Class depending on the audioSourceEnum
		case AudioSourceEnum.Feet:
			_audioMovableSourceType = new AudioMovableSourceFeet();
			break;
		case AudioSourceEnum.PlayerGeneral:
			_audioMovableSourceType = new AudioMovableSourcePlayerGeneral();
			break;
		case AudioSourceEnum.PlayerHandItem:
			_audioMovableSourceType = new AudioMovableSourcePlayerHandItem();
			break;
		case AudioSourceEnum.EnemyGeneral:
			_audioMovableSourceType = new AudioMovableSourceEnemyGeneral();
			break;
		case AudioSourceEnum.EnemyFeet:
			_audioMovableSourceType = new AudioMovableSourceEnemyFeet();
			break;
		case AudioSourceEnum.PlayerHeart:
			_audioMovableSourceType = new AudioMovableSourcePlayerHeart();
			break;
		case AudioSourceEnum.EnemyHandItem:
			_audioMovableSourceType = new AudioMovableSourceEnemyHandItem();
			break;
		}
	}

	/// <summary>
	/// The meaning of the string is left to the chosen subclass, such as a gait name or a volume.
	/// </summary>
	public void PlaySound(string sourceType = "")
	{
		_audioMovableSourceType.PlaySound(this, sourceType);
	}

	public void StopSound()
	{
		audioSource.Stop();
	}

}
