/*
 * Plays a random numbered hit clip for HitPlayer. The suffix runs from 0 to 9 because
 * Random.Range's int upper bound is exclusive.
 */
using UnityEngine;

public class AudioMovableSourceEnemyHandItem : AudioMovableSourceType {

    public override void PlaySound(AudioMovableScript audioScript, string sourceType = "") {

        string path = string.Empty;

        switch (sourceType) {
            case "HitPlayer":
                path = "Hit/PhantarukHit";
                break;
        }

        audioScript.audioSource.clip = Resources.Load<AudioClip>("[ AUDIO ]/SFX/Enemy/Phantaruk/" + path + Random.Range(0,10));
        audioScript.audioSource.Play();
    }
}
