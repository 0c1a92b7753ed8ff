/*
 * Plays the item clip named by sourceType from the items folder. If the shared source is still
 * playing, the request is dropped.
 */
using UnityEngine;

public class AudioMovableSourcePlayerHandItem : AudioMovableSourceType {

    enum SoundType {
        Attack,
        Reload,
        Switch
    }

    public override void PlaySound(AudioMovableScript audioScript, string sourceType) {

        if (!audioScript.audioSource.isPlaying) {
            audioScript.audioSource.clip = Resources.Load<AudioClip>("[ AUDIO ]/SFX/Items/" + sourceType);
            audioScript.audioSource.Play();
        }
    }
}
