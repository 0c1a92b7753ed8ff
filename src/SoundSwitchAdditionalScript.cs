/*
 * Plays a start, loop and end sequence on one AudioSource. StartSound and EndSound only set
 * request flags, and Update acts on them. Start plays the starting clip, then the looping clip
 * follows if enabled; End plays the ending clip. When a request reverses a start or end clip that
 * is still playing, the new clip begins at the mirrored point. Clip paths are relative to the SFX
 * folder under Resources.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundSwitchAdditionalScript : MonoBehaviour {

    public enum AudioStartState {
        Start,
        Loop,
        End
    }
    /// <summary>
    /// Only Loop is acted on here, in Awake; SoundSwitchScript reads Start and End to set its own
    /// active state.
    /// </summary>
    public AudioStartState audioStartState;
    public bool startingSound;
    public bool loopingSound;
    public bool endingSound;
    public string startingSoundLocation = string.Empty;
    public string loopingSoundLocation = string.Empty;
    public string endingSoundLocation = string.Empty;

    private AudioSource _audioSource;
    private bool _isStarting;
    private bool _isLooping;
    private bool _isEnding;
    private bool _shouldStart;
    private bool _shouldEnd;
    private float _timeDelta;

    public void StartSound() { _shouldStart = true; }
    public void EndSound() { _shouldEnd = true; }

    void Awake() {

        _audioSource = GetComponent<AudioSource>();

        // A Loop start state begins looping at once, as if the start clip had already played.
        if (audioStartState == AudioStartState.Loop && loopingSound)
        {

            if (loopingSoundLocation.Length > 0) {
                AudioClip loadedClip = Resources.Load<AudioClip>("[ AUDIO ]/SFX/" + loopingSoundLocation);
                _audioSource.clip = loadedClip;
                Resources.UnloadAsset(loadedClip);
                _audioSource.Play();

                _isLooping = true;
                _audioSource.loop = true;
            }
        }
    }

    void Update() {
        // 1 means the opposite clip played to its end, so the requested clip plays from its start.
        float soundTimingTemp = 1.0f;

        // A reversal is a start request while the end clip is current, or an end request while the
        // start or loop is current. Clearing both flags lets the branches below take over.
        if (_isEnding && _shouldStart || (_isStarting || _isLooping) && _shouldEnd) {

            if (!_isLooping && _audioSource.isPlaying) {
                // A looping or finished clip has no position to mirror, so the fraction stays 1
                // and the opposite clip starts from its beginning.
                soundTimingTemp = _audioSource.time / _audioSource.clip.length;
            }

            _isEnding = false;
            _isStarting = false;
        }

        if (_shouldStart) {
            // A start request during the loop is not acted on; the flag stays set and is handled
            // as a reversal after the next end.
            if (startingSoundLocation.Length > 0 && !_isLooping) {
                if (_audioSource.isPlaying) {
                    _audioSource.Stop();
                }
                AudioClip loadedClip = Resources.Load<AudioClip>("[ AUDIO ]/SFX/" + startingSoundLocation);
                _audioSource.clip = loadedClip;
                Resources.UnloadAsset(loadedClip);
                // Example: a 2 s start clip stopped at 0.5 s gives a fraction of 0.25, so a 4 s
                // end clip starts at 4 − 4 × 0.25 = 3 s.
                _audioSource.time = _audioSource.clip.length - _audioSource.clip.length * soundTimingTemp;
                _audioSource.Play();

                _isStarting = true;
                _shouldStart = false;
                _audioSource.loop = false;
            }

        }

        if (_shouldEnd) {
            if (endingSoundLocation.Length > 0) {
                if (_audioSource.isPlaying) {
                    _audioSource.Stop();
                }
                AudioClip loadedClip = Resources.Load<AudioClip>("[ AUDIO ]/SFX/" + endingSoundLocation);
                _audioSource.clip = loadedClip;
                Resources.UnloadAsset(loadedClip);
                _audioSource.time = _isLooping ? 0 : _audioSource.clip.length - _audioSource.clip.length * soundTimingTemp;
                _audioSource.Play();

                _isEnding = true;
                _shouldEnd = false;
                _isLooping = false;
                _audioSource.loop = false;
            }
        }

        // When the start clip finishes on its own, the loop clip follows. Without loopingSound the
        // sequence just ends here.
        if (!_audioSource.isPlaying && _isStarting) {
            if (loopingSound) {
                if (loopingSoundLocation.Length > 0) {
                    AudioClip loadedClip = Resources.Load<AudioClip>("[ AUDIO ]/SFX/" + loopingSoundLocation);
                    _audioSource.clip = loadedClip;
                    Resources.UnloadAsset(loadedClip);
                    // The loop flag stays off for now; the steps below turn it on after the clip
                    // has played for more than a second.
                    _audioSource.Play();

                    _isLooping = true;
                }
            }
        }

        if (_isLooping && !_audioSource.loop) {
            _timeDelta += Time.deltaTime;
        }

        // Example: at 60 frames a second this turns looping on after about 61 frames of play and
        // restarts the timer for the next loop.
        if (_audioSource.isPlaying && _timeDelta > 1.0f && _isLooping && !_audioSource.loop) {
            _audioSource.loop = true;
            _timeDelta = 0.0f;
        }
    }
}
