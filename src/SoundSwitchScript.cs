/*
 * Ties an object's active state to a SoundSwitchAdditionalScript: enabling the object requests the
 * start sound and disabling it requests the end sound. Awake sets the object's own active state
 * from the audio script's start state. Start makes it active, End makes it inactive, and Loop
 * leaves it as it is.
 */
using UnityEngine;

public class SoundSwitchScript : MonoBehaviour {

    public GameObject audioSource;
    private SoundSwitchAdditionalScript _audioSourceScript;

    void Awake() {
        if (audioSource != null) {
            _audioSourceScript = audioSource.GetComponent<SoundSwitchAdditionalScript>();

            if (_audioSourceScript.audioStartState == SoundSwitchAdditionalScript.AudioStartState.Start) {
                this.gameObject.SetActive(true);
            } else if(_audioSourceScript.audioStartState == SoundSwitchAdditionalScript.AudioStartState.End) {
                this.gameObject.SetActive(false);
            }
        }
    }

    void OnEnable() {
        if (_audioSourceScript != null) {
            _audioSourceScript.StartSound();
        }
    }

    void OnDisable() {
        if (_audioSourceScript != null) {
            _audioSourceScript.EndSound();
        }
    }
}
