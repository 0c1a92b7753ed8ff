using UnityEngine;
using RAIN.Core;
using RAIN.Navigation;
using RAIN.Navigation.Waypoints;

public class AIEnemyBehaviour : MonoBehaviour
{
    AIRig _aiRig;
    public AIEnemySpawnSystem _aiEnemySpawnSystem = new AIEnemySpawnSystem();
	Animator _animator;
	public GameObject creature; //Creature with visible body
	
	public GameObject aiRig; //AI Rig

	AudioMovableScript _audioSourceFeet;
	AudioMovableScript _audioSourceEnemyGeneral;
	AudioMovableScript _audioSourceEnemyHandItem;
	PlayerEffects _playerEffects;
	
	public float howMuchDamage = 50f;
    float _deltaEndAttack = 0.25f;
	bool _hit = false;
	float _deltaAttack = 0;
	float _attackLength = 0;

	/// <summary>
	/// enemyIsClose changes only on a transition, since other enemies write it too; canDisappear
	/// follows this enemy's own close check every frame, so a visible enemy near the player never
	/// despawns.
	/// </summary>
	private void PresenceAndAttack () {
		if (_aiEnemySpawnSystem.isVisible) {
			if (_aiRig.AI.WorkingMemory.GetItem<Object> ("phantarukIsClose") != null) {
				if (!_playerEffects.damageEffect.enemyIsClose) {
					_playerEffects.damageEffect.enemyIsClose = true;
				}
				_aiEnemySpawnSystem.canDisappear = false;
			} else {
				if (_playerEffects.damageEffect.enemyIsClose) {
					_playerEffects.damageEffect.enemyIsClose = false;
				}
				_aiEnemySpawnSystem.canDisappear = true;
			}
			if (_playerEffects.damageEffect.enemyIsClose) {
				_playerEffects.damageEffect.presenceEffect.distanceFromEnemy = (_playerEffects.transform.position - transform.position).magnitude;
			}
			
			if (_aiRig.AI.WorkingMemory.GetItem<bool> ("canAttackPlayer")) {
				if(!_hit)
				{
					// The hit lands after canAttackPlayer has held for _deltaEndAttack (0.25 s).
					// The next hit waits until _attackLength reaches the current animator state
					// length.
					if(_deltaAttack >= _deltaEndAttack)
					{
						_playerEffects.GetComponent<PlayerScript>().GotHit(howMuchDamage);
						_audioSourceEnemyHandItem.PlaySound("HitPlayer");
						_hit = true;
						_attackLength += Time.deltaTime;
					}
					else
					{
						_deltaAttack += Time.deltaTime;
						_attackLength += Time.deltaTime;
					}
				}
				else
				{
					if (_attackLength >= _animator.GetCurrentAnimatorStateInfo (0).length)
					{
						// The overshoot is carried over, not zeroed. With a 1.2 s state and
						// _attackLength at 1.25, the next cycle starts from 0.05.
						_attackLength -= _animator.GetCurrentAnimatorStateInfo (0).length;
						_hit = false;
						_deltaAttack = 0;
					}
					else
					{
						_attackLength += Time.deltaTime;
					}
				}
			}
		}
	}
	
	private void Sound () {
		if (_aiEnemySpawnSystem.isVisible) {
			string sound = _aiRig.AI.WorkingMemory.GetItem<string>("phantarukState");
			_audioSourceEnemyGeneral.PlaySound(sound);
			
			// The general source gets the raw state name; the feet source only gets walk or run.
			switch (sound) {
			case "Patrolling":
				_audioSourceFeet.PlaySound("walk");
				break;
			case "Looking":
			case "Following":
				_audioSourceFeet.PlaySound("run");
				break;
			}
		}
	}
	
	void Awake ()
	{
		_aiRig = aiRig.GetComponent<AIRig>();
		_animator = creature.GetComponent<Animator>();
		// Child order: feet, general, hand item.
		AudioMovableScript[] sources = GetComponentsInChildren<AudioMovableScript>();
		_audioSourceFeet = sources[0];
		_audioSourceEnemyGeneral = sources[1];
		_audioSourceEnemyHandItem = sources[2];
		_playerEffects = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerEffects>();
	}

	void Start ()
	{
		_aiEnemySpawnSystem.Init(this);
	}

	//Runs at Update
	void Update ()
	{
		// PresenceAndAttack sets canDisappear before the spawn system reads it in the same frame.
		PresenceAndAttack();
        _aiEnemySpawnSystem.Update(this);
		Sound ();
	}
	
	//Set Enem active
	public void SetEnemyActive (bool value) {
		GetComponent<Rigidbody>().useGravity = value;
		creature.SetActive (value);
		// On activation the AI is switched on before memory is written, and on deactivation memory
		// is written before it is switched off.
		if (value) {
			_aiRig.AI.IsActive = value;
			_aiRig.AI.WorkingMemory.SetItem<bool>("isPaused", value);
		} else {
			_aiRig.AI.WorkingMemory.SetItem<bool>("isPaused", value);
			_aiRig.AI.IsActive = value;
		}
		
		if (value) {
			WaypointSet wayNet = NavigationManager.Instance.GetWaypointSet("WanderNet");
			bool check=false;
			int tries=0;
			int waypointID;
			Vector3 position;
			// Each try places a point 15 to 25 units from the player on x and z with random signs,
			// snaps it to the nearest WanderNet waypoint, and raises it 2.75. It retries until the
			// ray to the player hits something not tagged Player; a ray that hits nothing also
			// retries. After 100 tries the last waypoint is taken, so a player in sight of every
			// waypoint does not freeze the game.
			do {
				Vector3 tempPosition = _playerEffects.transform.position;
				tempPosition.x += Random.Range(15f, 25f)*(Random.Range(0,2)==1?1.0f:-1.0f);
				tempPosition.z += Random.Range(15f, 25f)*(Random.Range(0,2)==1?1.0f:-1.0f);
				waypointID = wayNet.GetClosestWaypointIndex (tempPosition);
				position = wayNet.Graph.GetNode (waypointID).Localize ();
				tempPosition = new Vector3(position.x,position.y+2.75f, position.z);
				RaycastHit hit;
				if (Physics.Raycast (tempPosition, _playerEffects.transform.position - tempPosition, out hit)) {
					if (hit.collider.tag != "Player") {
						check = true;
					}
				}

			} while (!check && ++tries < 100);
			// The move target is the waypoint itself, and the body is placed 2.75 above it.
			_aiRig.AI.WorkingMemory.SetItem<Vector3> ("varMoveTo", position);
			position.y += 2.75f;
			gameObject.transform.position = position;
		}
	}
}
