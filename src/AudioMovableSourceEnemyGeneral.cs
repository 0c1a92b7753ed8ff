/*
 * Picks and times an enemy's growl clips from its current state string. Both timers add
 * Time.deltaTime on each call, so they count seconds only when this runs once a frame. The alert
 * states (Following, Looking, Attacking) play one attack growl once the attack timer reaches
 * _howLongWhenLastSeeing. After that they stay quiet until a calm state (Patrolling, Idle) clears
 * the flag. The calm states play a normal growl every _howLongToGrowl seconds. Every clip waits
 * for the shared source to fall silent.
 */
using UnityEngine;

public class AudioMovableSourceEnemyGeneral : AudioMovableSourceType {

    bool _attackedGrowl = false;
    float _growlDelta = 0.0f;
    /// <summary>
    /// Starts at the threshold, so the first alert state growls at once instead of waiting 30
    /// seconds.
    /// </summary>
    float _attackDelta = 30.0f;
    float _howLongWhenLastSeeing = 30.0f;
    float _howLongToGrowl = 20.0f;

    public override void PlaySound(AudioMovableScript audioScript, string sourceType = "") {

        switch (sourceType) {
            case "Following":
            case "Looking":
            case "Attacking":
                if (_attackDelta >= _howLongWhenLastSeeing && !_attackedGrowl) {

                    if (!audioScript.audioSource.isPlaying) {
                        audioScript.audioSource.clip = Resources.Load<AudioClip>("[ AUDIO ]/SFX/Voice/Growl/GrowlAttack");
                        audioScript.audioSource.Play();
                        _attackedGrowl = true;
                        _attackDelta = 0.0f;
                    }

                } else {
                    _attackDelta += Time.deltaTime;
                }
                break;

            case "Patrolling":
            case "Idle":
                if (_attackedGrowl) {
                    _attackedGrowl = false;
                }

                if (_attackDelta <= _howLongWhenLastSeeing) {
                    _attackDelta += Time.deltaTime;
                }

                if (_growlDelta >= _howLongToGrowl) {

                    if (!audioScript.audioSource.isPlaying) {
                        audioScript.audioSource.clip = Resources.Load<AudioClip>("[ AUDIO ]/SFX/Voice/Growl/GrowlNormal");
                        audioScript.audioSource.Play();
                        _growlDelta = 0.0f;
                    }

                } else {
                    _growlDelta += Time.deltaTime;
                }
                break;
        }
    }
}
