/*
 * Drives a NavMesh-based enemy. On each physics step it asks AISpawnSystem whether the enemy is in
 * play and, if so and canMove is set, runs the current AIStates object, which can replace itself
 * through aiStates. Awake gathers the animator, agent, player and two child audio sources and
 * starts in patrolling; Start picks the nearest PathNode as the first target. AISpawnSystem calls
 * SetVisible and SetPositionForNextSpawn to hide and relocate the enemy, and AISight toggles
 * CanDisappear.
 */
using System;
using RAIN.Core;
using UnityEngine;

public class AIMovement : MonoBehaviour
{
    [System.NonSerialized]
    public Animator animator;
    public AIStates aiStates { get; set; }
    [System.NonSerialized]
    public GameObject currentTarget;
    [System.NonSerialized]
    public NavMeshAgent navMeshAgent;
    [System.NonSerialized]
    public GameObject playerPosition;
    
    AudioMovableScript _audioSourceFeet;
    AudioMovableScript _audioSourceEnemyGeneral;
    
    public bool isRandomMovement;
    public AISpawnSystem AISpawnSystem = new AISpawnSystem();
    public float howMuchDamage = 50f;
    public float walkSpeed = 1.5f;
    public float runSpeed = 4f;
    public bool canMove = true;

    [System.NonSerialized]
    public Vector3 lastPos = Vector3.zero;
    [System.NonSerialized]
    public Vector3 direction = Vector3.zero;

    private void Awake()
    {
        animator = GetComponentInChildren<Animator>();
        navMeshAgent = GetComponent<NavMeshAgent>();
        // Must follow the navMeshAgent lookup, because the patrolling state's constructor sets the
        // agent's speed to walkSpeed.
        aiStates = new AIStatesPatrolling(this);
        playerPosition = GameObject.FindGameObjectWithTag("Player");
        // Child order matters: the first AudioMovableScript plays footsteps and the second plays
        // growls; fewer than two throws.
        AudioMovableScript[] sources = GetComponentsInChildren<AudioMovableScript>();
        _audioSourceFeet = sources[0];
        _audioSourceEnemyGeneral = sources[1];
    }

    private void Start()
    {
        FirstPathNode();
    }

    //Pierwszy PathNode
    private void FirstPathNode()
    {
        // Linear scan for the PathNode-tagged object nearest the enemy; with no tagged objects,
        // wp[0] throws.
        GameObject[] wp = GameObject.FindGameObjectsWithTag("PathNode");
        currentTarget = wp[0];
        for (int i = 1; i < wp.Length; i++)
        {
            if ((wp[i].transform.position - transform.position).magnitude < (currentTarget.transform.position - transform.position).magnitude)
            {
                currentTarget = wp[i];
            }
        }
    }

    public void Sound(string state)
    {
        _audioSourceFeet.PlaySound(state);
    }

    public void EnemyGrowls(string state)
    {
        _audioSourceEnemyGeneral.PlaySound(state);
    }

    public void SetVisible(bool value)
    {
        // Only the first child collider and renderer are toggled; clearing canMove also stops
        // FixedUpdate from running states.
        GetComponentInChildren<Collider>().enabled = value;
        GetComponentInChildren<Renderer>().enabled = value;
        canMove = value;
    }

    public void SetPositionForNextSpawn(GameObject origin)
    {
        transform.position = origin.transform.position;
        Debug.Log(origin.name);
        currentTarget = origin.GetComponent<PathNode>().GetRandomPath(Vector3.zero);
        // Only the direction of this vector matters here: it is turned into a yaw so the enemy
        // faces its new path target.
        direction = (currentTarget.transform.position - transform.position).normalized * Time.deltaTime * walkSpeed;
        var vec = transform.eulerAngles;
        vec.y = direction.DirVectorToAngle();
        transform.eulerAngles = vec;
    }

    private void Update()
    {
        
    }

    private void FixedUpdate()
    {
        // AISpawnSystem returns false while the enemy waits out its respawn delay, so no state
        // logic runs then.
        if (AISpawnSystem.FixedUpdate(this) && canMove)
            aiStates.Action(this, GetComponentInChildren<AISight>());
    }
	
	public void CanDisappear(bool value)
	{
		AISpawnSystem.canDisappear = value;
	}
}
