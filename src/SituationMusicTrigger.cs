/*
 * Starts situation music the first time the player enters, then destroys its own object so it
 * cannot fire again.
 */
using UnityEngine;

public class SituationMusicTrigger : MonoBehaviour {

    void OnTriggerEnter(Collider other) {
        if(other.tag == "Player") {
            MusicScript.instance.PlayMusic(MusicScript.MusicType.Situation);
            Destroy(gameObject);
        }
    }
}
