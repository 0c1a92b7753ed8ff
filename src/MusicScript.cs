/*
 * Runs two music layers. One is a looping presence track on the second source whose volume follows
 * the enemy's distance; the other is situation music on the first source. Other scripts reach the
 * single instance through the instance property. Update sets the presence volume each frame,
 * starts a random presence clip at a random point once it is audible, and stops it at zero volume.
 */
using UnityEngine;

public class MusicScript : MonoBehaviour {

    public enum MusicType {
        Presence,
        Attack,
        Environment,
        Situation,
        None
    }

    private static MusicScript _instance;
    public float musicDelay = 5.0f;
    public int noOfPresenceClips;
    public int noOfEnvironmentClips;
    public int noOfSituationClips;
    public GameObject firstAudioSource, secondAudioSource;
    private AudioSource _firstAudioSource, _secondAudioSource;
    public string path = "[ AUDIO ]/Music/";

    private GameObject _enemy;
    private PlayerEffects _playerEffects;

    private float _presenceDistance;

    /// <summary>
    /// Cached after the first scene search; it stays null if no MusicScript exists.
    /// </summary>
    public static MusicScript instance {
        get {
            if (_instance == null) {
                _instance = FindObjectOfType<MusicScript>();
            }
            return _instance;
        }
    }

    public void Awake() {
        _firstAudioSource = firstAudioSource.GetComponent<AudioSource>();
        _secondAudioSource = secondAudioSource.GetComponent<AudioSource>();
        _secondAudioSource.loop = true;
        _enemy = GameObject.FindGameObjectWithTag("Enemy");
        _playerEffects = GetComponentInParent<PlayerEffects>();
        _presenceDistance = 17.0f;
    }

    void Update() {

        // Volume falls linearly from 1 at the player to 0 at 17 units. For example, an enemy 8.5
        // units away gives (17 − 8.5) / 17 = 0.5. It is 0 whenever the damage effect does not
        // report the enemy close.
        _secondAudioSource.volume = _playerEffects.damageEffect.enemyIsClose ? (_presenceDistance - (_enemy.transform.position - transform.position).magnitude) / _presenceDistance : 0.0f;

        if (_secondAudioSource.volume > 0 && !_secondAudioSource.isPlaying) {

            string curMusicName = "Presence";

            if (noOfPresenceClips > 0) {
                // Builds names like Presence02 from a random index below noOfPresenceClips; with
                // no clips set, nothing plays.
                curMusicName += "0" + Random.Range(0, noOfPresenceClips);

                AudioClip curMusic = Resources.Load<AudioClip>(path + "Presence/" + curMusicName);

                _secondAudioSource.clip = curMusic;
                // Starts somewhere random in the clip rather than at its beginning.
                _secondAudioSource.time = Random.Range(0.0f, curMusic.length);
                _secondAudioSource.Play();
            }

        } else if (_secondAudioSource.volume == 0 && _secondAudioSource.isPlaying) {

            _secondAudioSource.Stop();

        }
    }

    public void PlayMusic(MusicType type) {

        string curMusicName = type.ToString();

        switch (type) {
            case MusicType.Situation:

                // Picks a random name like Situation01 below noOfSituationClips and plays it on
                // the first source, alongside any presence track.
                curMusicName += "0" + Random.Range(0, noOfSituationClips);
                AudioClip curMusic = Resources.Load<AudioClip>(path + "Situation/" + curMusicName);

                _firstAudioSource.clip = curMusic;
                _firstAudioSource.Play();
                break;
        }

        // Only the clip is changed here, and not for situation music, which keeps the presence
        // track playing. It starts only when Update finds the source silent with a volume above 0,
        // but that branch replaces the clip again.
        if (type != MusicType.Situation)
            _secondAudioSource.clip = Resources.Load<AudioClip>(path + curMusicName);

    }
}
