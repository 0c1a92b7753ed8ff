/*
 * Toggles the on state and plays the sound of the AudioImmovableScript found on this object or its
 * children in Awake.
 */
using UnityEngine;

public class EnergyStation : MonoBehaviour {

    public bool isOn;

    private AudioImmovableScript _audioSourceObject;

    // Use this for initialization
    void Awake () {
        _audioSourceObject = GetComponentInChildren<AudioImmovableScript>();
    }

    public void EnergyStationSwitched() {
        isOn = !isOn;

        PlaySound();
    }

    public void PlaySound() {
        _audioSourceObject.PlaySound();
    }
}
