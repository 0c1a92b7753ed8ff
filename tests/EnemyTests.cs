/*
 * Drives the Level scene frame by frame to check the path-node enemy: how nodes link to each other
 * and to the player's trigger, its patrol route, sight and hearing, the switch between following,
 * looking and patrolling, attack timing, and hiding and reappearing. Each test reloads the Level,
 * teleports the player by setting its transform, advances frames or holds input tokens, then reads
 * public state of AIMovement, AISight, PlayerScript and PathNode. PlayerLoop collects played
 * sounds and logged errors, which several tests check at the end.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The path-node enemy of the Level: nodes, patrol, sight and hearing, chase, looking, spawning.</summary>
public class EnemyTests
{
	/// <summary>
	/// These look the component up again on every access instead of caching it, so they are not
	/// tied to objects from an earlier Play.Load.
	/// </summary>
	static AIMovement Ai { get { return Play.Get<AIMovement>("PathEnemy"); } }
	static AISight Sight { get { return Play.Get<AISight>("PathEnemy/Sight"); } }
	static PlayerScript Player { get { return Play.Get<PlayerScript>("Player"); } }
	/// <summary>
	/// Node("B") finds "PathNodeB"; later code strips the 8-character "PathNode" prefix with
	/// Substring(8) to get the letter back.
	/// </summary>
	static GameObject Node(string n) { return Play.Find("PathNode" + n); }
	/// <summary>
	/// Setting the position directly teleports the player at height 1 without going through
	/// movement.
	/// </summary>
	static void Put(float x, float z) { Play.Find("Player").transform.position = new Vector3(x, 1, z); }

	/// <summary>Loads the Level with the player at (x, z), seen from where the enemy stands before it moves.</summary>
	static void Start(float x, float z)
	{
		Play.Load("Level");
		Ai.canMove = false;
		Put(x, z);
		Play.Frames(2);
		// canMove is switched back on after the two frames, so a caller that needs a still enemy
		// must set it false again, as several tests do.
		Ai.canMove = true;
	}

	[Fact]
	public void PathNodesLinkBySightBothWaysDropAndTheNearOnesAreListed()
	{
		Play.Load("Level");
		Play.Frames(1);
		PathNode b = Node("B").GetComponent<PathNode>();
		Assert.True(b.IsPathNodePresentOnList(Node("G")) && b.IsPathNodePresentOnList(Node("C")));
		Assert.False(b.IsPathNodePresentOnList(Node("E")));
		// The enemy stands on E, so only E's own rays reached D and F.
		Assert.True(Node("D").GetComponent<PathNode>().IsPathNodePresentOnList(Node("E")));
		// The height of A must be exactly 0 after one frame.
		Assert.Equal(0f, Node("A").transform.position.y);
		Assert.True(PlayerWaypointTriggerCollider.pathNodesList.IsEmpty());
		Put(0, 70);
		Play.Frames(1);
		// Worked example: "PathNodeC".Substring(8) is "C"; the letters of the listed nodes, sorted
		// and joined, must read "ABCG" at (0, 70).
		Assert.Equal("ABCG", string.Concat(PlayerWaypointTriggerCollider.pathNodesList.ListToArray().Select(n => n.name.Substring(8)).OrderBy(n => n)));
		Put(0, 0);
		Play.Frames(1);
		// Back at the origin the list empties again, so nodes leave it as well as join it.
		Assert.True(PlayerWaypointTriggerCollider.pathNodesList.IsEmpty());
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void PatrolWalksToTheClosestNodeNeverBackWithStepsAndGrowls()
	{
		Play.Load("Level");
		Ai.CanDisappear(false);
		// Draining earlier sounds here leaves only the patrol's sounds for the check after the
		// loop.
		PlayerLoop.TakePlayed();
		string targets = "";
		for (int i = 0; i < 1010; i++)
		{
			Play.Frames(1);
			string t = Ai.currentTarget.name.Substring(8);
			// A letter is added only when the target changes, so "DCB" means D, then C, then B
			// with no return to an earlier node.
			if (!targets.EndsWith(t))
				targets += t;
		}
		Assert.Equal("DCB", targets);
		var played = PlayerLoop.TakePlayed();
		Assert.Contains(played, p => p.source.name == "Feet" && p.clip.Contains("PhantarukFootstep"));
		Assert.Contains(played, p => p.source.name == "EnemyGeneral" && p.clip.EndsWith("GrowlNormal"));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void RandomPathNeverReturnsTheNodeCameFrom()
	{
		Play.Load("Level");
		Play.Frames(1);
		// Thirty picks from B arriving from G; the distinct sorted names must be exactly A and C,
		// so G never comes back and both others appear.
		var picked = Enumerable.Range(0, 30).Select(i => Node("B").GetComponent<PathNode>().GetRandomPath(Node("G").transform.position).name).Distinct().OrderBy(n => n);
		Assert.Equal(new[] { "PathNodeA", "PathNodeC" }, picked);
	}

	[Theory]
	[InlineData(6, 113, false, true)]  // in the cone
	[InlineData(6, 113, true, false)]  // crouching narrows the cone
	[InlineData(0, 108, false, false)] // behind the wall
	[InlineData(0, 117.3f, false, true)] // behind it but close: the cone widens
	[InlineData(3, 119, false, false)] // behind it, further
	public void SightNeedsTheConeAndAFreeRay(float x, float z, bool crouch, bool seen)
	{
		Start(x, z);
		// Start re-enabled movement, so the enemy is frozen again to judge sight from its spawn
		// spot.
		Ai.canMove = false;
		Play.Hold(3, crouch ? "Crouch" : "");
		// Every case is close enough to set enemyIsClose, seen or not; moving to z 90 below clears
		// it.
		Assert.True(Player.GetComponent<PlayerEffects>().damageEffect.enemyIsClose);
		Assert.Equal(seen, Sight.PlayerInSight);
		Assert.Equal(seen, Player.playerVisible);
		Put(0, 90);
		Play.Frames(1);
		Assert.False(Player.GetComponent<PlayerEffects>().damageEffect.enemyIsClose);
	}

	[Theory]
	[InlineData(100, "Vertical=-1", true)]
	[InlineData(100, "Crouch Vertical=-1", false)]
	[InlineData(100, "", false)]
	[InlineData(97, "Vertical=-1", false)]
	public void HearsAMovingPlayerWhoDoesNotCrouchWithinRange(float z, string keys, bool heard)
	{
		Start(0, z);
		Ai.canMove = false;
		// An empty keys string splits into one empty token, which holds nothing.
		Play.Hold(5, keys.Split(' '));
		Assert.Equal(heard, Sight.IsPlayerHearable(Ai));
	}

	[Fact]
	public void SeeingThePlayerItFollowsAndHitsAfterAWindUpThenEachAttackLength()
	{
		Start(0, 112.5f);
		Play.Frames(2);
		Assert.IsType<AIStatesFollowing>(Ai.aiStates);
		var pulse = Player.healthPulseClass;
		int frames = 0;
		// Waits up to 200 frames for the first hit, which sets pulseMod to 50.
		while (pulse.pulseMod == 0 && frames++ < 200)
			Play.Frames(1);
		Assert.Equal(50f, pulse.pulseMod);
		Assert.True(Ai.GetComponent<NavMeshAgent>().speed >= Ai.runSpeed);
		// Still 50 after 45 more frames but 100 after 55, so the second hit lands between 45 and
		// 55 frames after the first.
		Play.Frames(45);
		Assert.Equal(50f, pulse.pulseMod);
		Play.Frames(10);
		Assert.Equal(100f, pulse.pulseMod);
		Play.Frames(60);
		Assert.False(pulse.isAlive);
	}

	[Fact]
	public void FollowingHeadsForWhereThePlayerIsNowWhileStillWalking()
	{
		Start(0, 112.5f);
		Play.Frames(2);
		// One frame after the player moves to (5, 1, 113) the agent must already aim there while
		// still moving.
		Put(5, 113);
		Play.Frames(1);
		Assert.IsType<AIStatesFollowing>(Ai.aiStates);
		Assert.NotEqual(Vector3.zero, Ai.navMeshAgent.velocity);
		Assert.Equal(new Vector3(5, 1, 113), Ai.navMeshAgent.destination);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void LosingSightItLooksWhenItHearsElsePatrols(bool moving)
	{
		Start(0, 112.5f);
		Play.Frames(2);
		// z 109 is behind the wall, as in the sight case at 108; walking backwards makes noise,
		// standing still does not.
		Put(0, 109);
		Play.Hold(2, moving ? "Vertical=-1" : "");
		Assert.IsType(moving ? typeof(AIStatesLooking) : typeof(AIStatesPatrolling), Ai.aiStates);
	}

	[Fact]
	public void LookingGoesWhereHeardWaitsFiveSecondsAndANewSoundRestartsTheWait()
	{
		Start(0, 100);
		Play.Hold(3, "Vertical=-1");
		Vector3 heard = Player.transform.position;
		Put(0, 50);
		Play.Frames(1);
		Assert.IsType<AIStatesLooking>(Ai.aiStates);
		int frames = 0;
		// Waits, at most 400 frames, until the enemy is within 0.5 of the heard spot on the ground
		// plane.
		while (StaticFunctions.Vec3MagWithoutY(Ai.transform.position, heard) >= 0.5f && frames++ < 400)
			Play.Frames(1);
		Play.Frames(200);
		Put(0, 90);
		Play.Hold(2, "Vertical=-1");
		Put(0, 50);
		// The second sound restarted the wait, so 400 frames after arriving the enemy is still
		// looking; it gives up only within the next 250.
		Play.Frames(200);
		Assert.IsType<AIStatesLooking>(Ai.aiStates);
		Play.Frames(250);
		Assert.IsType<AIStatesPatrolling>(Ai.aiStates);
		// From the node nearest where it last heard (G) or a neighbour of it.
		Assert.True(Ai.currentTarget == Node("G") || Node("G").GetComponent<PathNode>().IsPathNodePresentOnList(Ai.currentTarget));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void ItStaysWhileThePlayerIsInItsSightTriggerAndHidesOnItsTimerAfter()
	{
		Start(0, 108);
		Ai.canMove = false;
		Ai.AISpawnSystem.timeOfLife = 1;
		// At z 108 the player is inside the sight trigger, so the one-second life does not hide
		// the enemy during these 100 frames.
		Play.Frames(100);
		Assert.True(Ai.GetComponent<Renderer>().enabled);
		Put(0, 90);
		Play.Frames(45);
		Assert.True(Ai.GetComponent<Renderer>().enabled);
		// Hidden between 45 and 55 frames after the player left the trigger.
		Play.Frames(10);
		Assert.False(Ai.GetComponent<Renderer>().enabled);
	}

	[Fact]
	public void FurthestUnseenNeighbourIsOneThePlayerCannotSee()
	{
		Play.Load("Level");
		Put(0, 95);
		Play.Frames(1);
		Assert.Equal(Node("D"), Node("C").GetComponent<PathNode>().GetFurthestUnseenPathNodeFrom(new Vector3(0, 1, 95)));
	}

	[Fact]
	public void AfterItsLifeItHidesAndReappearsAtTheFurthestHiddenNode()
	{
		Play.Load("Level");
		Ai.AISpawnSystem.timeOfLife = 1;
		Ai.AISpawnSystem.timeToNextSpawn = 1;
		Play.Frames(53);
		Assert.False(Ai.GetComponent<Renderer>().enabled);
		Assert.False(Ai.GetComponent<Collider>().enabled);
		// The enemy stays hidden while the player remains at the origin; once the player stands at
		// (0, 95) it shows again within two frames, at D, the node the previous test picks for
		// that spot.
		Play.Frames(100);
		Assert.False(Ai.GetComponent<Renderer>().enabled);
		Put(0, 95);
		Play.Frames(2);
		Assert.True(Ai.GetComponent<Renderer>().enabled && Ai.GetComponent<Collider>().enabled);
		Assert.True(Vector3.Distance(Node("D").transform.position, Ai.transform.position) < 0.1f);
	}
}
