/*
 * Plays breathing clips whose folder and spacing follow the breath state, and harder running gives
 * shorter gaps. The gap timer counts down only while the source is silent, so deltaMax is the
 * pause after one clip ends before the next random one starts.
 */
using UnityEngine;

public class AudioMovableSourcePlayerGeneral : AudioMovableSourceType {

    float delta = 0.0f;
    float deltaMax = 0.0f;
    string path = string.Empty;

    public override void PlaySound(AudioMovableScript audioScript, string sourceType) {

        switch (sourceType) {
            case "BreathNormal":
                path = "Normal";
                deltaMax = 3.0f;
                break;
            case "BreathRunLight":
                path = "RunLight";
                deltaMax = 0.5f;
                break;
            case "BreathRunMedium":
                path = "RunMedium";
                deltaMax = 0.2f;
                break;
            case "BreathRunHard":
                path = "RunHard";
                deltaMax = 0.1f;
                break;
            default:                
                path = "Normal";
                // The state name also forms the file name, so it is rewritten too. Example:
                // BreathRunLight loads Breath/RunLight/BreathRunLight0 to BreathRunLight3.
                sourceType = "BreathNormal";
                deltaMax = 3.0f;
                break;
        }

        if (!audioScript.audioSource.isPlaying) {
            if (delta <= 0) {
                delta = deltaMax;
                audioScript.audioSource.clip = Resources.Load<AudioClip>("[ AUDIO ]/SFX/Voice/Breath/" + path +  "/" + sourceType + Random.Range(0, 4));
                audioScript.audioSource.Play();
            } else {
                delta -= Time.deltaTime;
            }
        }
    }
}
