/*
 * Checks the RAIN-driven enemy in the Level scene: when it spawns and hides, where it spawns
 * relative to the player's view, how it attacks and sounds in each state, and what the custom RAIN
 * actions write to working memory. Spawned loads the level with spawning at once and a chosen
 * life. Run takes one action through Start, Execute and Stop on the AI. Played takes the play log
 * and filters it by source name.
 */
using System.Collections.Generic;
using System.Linq;
using RAIN.Action;
using RAIN.Core;
using RAIN.Memory;
using RAIN.Navigation;
using RAIN.Representation;
using UnityEngine;
using Xunit;

public class RainEnemyTests
{
	static AIEnemyBehaviour Enemy { get { return Play.Get<AIEnemyBehaviour>("Enemy(RAIN)"); } }
	static AI Ai { get { return Play.Get<AIRig>("Enemy(RAIN)/AI").AI; } }
	static RAINMemory Memory { get { return Ai.WorkingMemory; } }
	static Vector3 PlayerAt { get { return Play.Find("Player").transform.position; } }

	static void Spawned(float life = 15)
	{
		Play.Load("Level");
		Enemy._aiEnemySpawnSystem.timeBeforeFirstSpawn = 0;
		Enemy._aiEnemySpawnSystem.timeOfLife = life;
		Play.Frames(3);
	}

	static List<string> Played(string source)
	{
		// Log entries can have a null source, so the source is checked before its name is read.
		return PlayerLoop.TakePlayed().Where(p => p.source != null && p.source.name == source).Select(p => p.clip).ToList();
	}

	static RAINAction.ActionResult Run(RAINAction action)
	{
		action.Start(Ai);
		RAINAction.ActionResult result = action.Execute(Ai);
		action.Stop(Ai);
		return result;
	}

	/// <summary>
	/// Visibility, the creature model, the AI, the isPaused memory item and gravity all switch
	/// together, each to the same value.
	/// </summary>
	static void AssertShown(bool shown)
	{
		Assert.Equal(shown, Enemy._aiEnemySpawnSystem.isVisible);
		Assert.Equal(shown, Play.Find("Enemy(RAIN)/Creature").activeSelf);
		Assert.Equal(shown, Ai.IsActive);
		Assert.Equal(shown, Memory.GetItem<bool>("isPaused"));
		Assert.Equal(shown, Enemy.GetComponent<Rigidbody>().useGravity);
	}

	[Fact]
	public void EnemyAppearsBehindWallsLivesHidesAndReappears()
	{
		Play.Load("Level");
		// Nothing is shown by frame 995 and the enemy is out by frame 1005, so the first spawn
		// falls in that window.
		Play.Frames(995);
		AssertShown(false);
		Play.Frames(10);
		AssertShown(true);
		Vector3 target = Memory.GetItem<Vector3>("varMoveTo");
		Vector3 at = Enemy.transform.position;
		// The body stands 2.75 above the chosen point, and that point is a WanderNet waypoint.
		Assert.Equal(target + Vector3.up * 2.75f, at);
		var set = NavigationManager.Instance.GetWaypointSet("WanderNet");
		Assert.Equal(target, set.Graph.GetNode(set.GetClosestWaypointIndex(target)).Localize());
		// The ray from the enemy to the player hits something other than the player, so the spawn
		// point is out of sight.
		Assert.True(Physics.Raycast(at, PlayerAt - at, out RaycastHit hit));
		Assert.NotEqual("Player", hit.collider.tag);

		// With one second of life and one second to the next spawn, the enemy is still out after
		// 45 frames, gone by 55, still gone at 95 and back by 105.
		Enemy._aiEnemySpawnSystem.timeOfLife = 1;
		Enemy._aiEnemySpawnSystem.timeToNextSpawn = 1;
		Play.Frames(45);
		AssertShown(true);
		Play.Frames(10);
		AssertShown(false);
		Play.Frames(40);
		AssertShown(false);
		Play.Frames(10);
		AssertShown(true);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void SpawnSkipsWaypointsThePlayerCanSee()
	{
		Play.Load("Level");
		Play.Frames(1);
		Play.Find("Player").transform.position = new Vector3(20, 1, 10);
		Enemy.SetEnemyActive(true);
		// With the player at (20, 1, 10), the spawn lands at x = −20.
		Assert.Equal(-20f, Enemy.transform.position.x);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void WalkingUpRaisesPresenceAndKeepsItShownWalkingAwayEndsBoth(bool sightTriggerFirst)
	{
		// Half a second of life alone would end the spawn before these 40 frames are over.
		Spawned(0.5f);
		PlayerEffects effects = Play.Get<PlayerEffects>("Player");
		Assert.False(effects.damageEffect.enemyIsClose);
		Play.Find("Player").transform.position = Enemy.transform.position + new Vector3(0, -1.75f, -5);
		Play.Frames(1);
		// As a path-node enemy's sight trigger does in the physics step before this enemy's check.
		effects.damageEffect.enemyIsClose = sightTriggerFirst;
		Play.Frames(39);
		Assert.True(effects.damageEffect.enemyIsClose);
		Assert.True(Enemy._aiEnemySpawnSystem.isVisible);
		Assert.True(Hud.Overlay(1) > 0 && Hud.Blur > 0);

		Play.Find("Player").transform.position = new Vector3(0, 1, 0);
		Play.Frames(20);
		Assert.False(effects.damageEffect.enemyIsClose);
		Assert.Equal(0f, Hud.Overlay(1));
		Assert.Equal(0f, Hud.Blur);
		// The effects end within 20 frames of leaving, but the enemy stays shown until some point
		// in the next 10 frames.
		Assert.True(Enemy._aiEnemySpawnSystem.isVisible);
		Play.Frames(10);
		Assert.False(Enemy._aiEnemySpawnSystem.isVisible);
	}

	[Fact]
	public void SpawnEndsOnAWaypointWhenThePlayerSeesThemAll()
	{
		Play.Load("Level");
		Play.Frames(1);
		// Hiding every root object except the player, the enemy and WanderNet, plus the player's
		// waypoint trigger, leaves every waypoint in view.
		foreach (GameObject go in PlayerLoop.Objects)
			if (go.transform.parent == null && go.name != "Player" && go.name != "Enemy(RAIN)" && go.name != "WanderNet")
				go.SetActive(false);
		Play.Find("Player/WaypointTrigger").SetActive(false);
		// Spawning runs on a task with a ten-second limit, so a search that never ends fails the
		// test instead of hanging it.
		Assert.True(System.Threading.Tasks.Task.Run(() => Enemy.SetEnemyActive(true)).Wait(10000));
		var set = NavigationManager.Instance.GetWaypointSet("WanderNet");
		Vector3 target = Memory.GetItem<Vector3>("varMoveTo");
		Assert.Equal(target, set.Graph.GetNode(set.GetClosestWaypointIndex(target)).Localize());
		Assert.Equal(target + Vector3.up * 2.75f, Enemy.transform.position);
	}

	[Fact]
	public void AttackHitsAfterAQuarterSecondThenEveryStateLength()
	{
		Spawned();
		PlayerScript player = Play.Get<PlayerScript>("Player");
		float pulse = player.healthPulseClass.pulseMod;
		Run(new SetCanAttack());
		PlayerLoop.TakePlayed();
		// There is no hit after 12 frames and one by 15, so the first blow lands at about a
		// quarter second.
		Play.Frames(12);
		Assert.Empty(Played("EnemyHandItem"));
		Play.Frames(3);
		Assert.Single(Played("EnemyHandItem"), c => c.Contains("Hit/PhantarukHit"));
		Assert.Equal(pulse + Enemy.howMuchDamage, player.healthPulseClass.pulseMod);
		// The next hit comes between 55 and 75 frames after the attack began, and each hit adds
		// howMuchDamage to pulseMod.
		Play.Frames(40);
		Assert.Empty(Played("EnemyHandItem"));
		Play.Frames(20);
		Assert.Single(Played("EnemyHandItem"));

		Run(new SetNotCanAttack());
		Play.Frames(80);
		Assert.Empty(Played("EnemyHandItem"));
	}

	[Fact]
	public void HiddenEnemyNeitherAttacksNorSounds()
	{
		Play.Load("Level");
		// Without Spawned the enemy is still hidden, so these items alone start no attack and no
		// sound from its children.
		Memory.SetItem("canAttackPlayer", true);
		Memory.SetItem("phantarukState", "Following");
		Play.Frames(100);
		Assert.DoesNotContain(PlayerLoop.TakePlayed(), p => p.source != null && p.source.transform.IsChildOf(Enemy.transform));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void SoundsFollowTheState()
	{
		Spawned();
		Run(new SetPhantarukStateFollowing());
		PlayerLoop.TakePlayed();
		Play.Frames(30);
		Assert.Contains(Played("EnemyGeneral"), c => c.EndsWith("GrowlAttack"));
		// Feet play at a volume of 1 while following and 0.75 while patrolling.
		Assert.Equal(1f, Play.Get<AudioSource>("Enemy(RAIN)/EnemyFeet").volume);
		Run(new SetPhantarukStatePatrolling());
		Play.Frames(1);
		Assert.Equal(0.75f, Play.Get<AudioSource>("Enemy(RAIN)/EnemyFeet").volume);
		Play.Frames(60);
		Assert.Contains(Played("EnemyFeet"), c => c.Contains("PhantarukFootstep"));
	}

	[Theory]
	[InlineData("SetPhantarukStateIdle", "phantarukState", "Idle")]
	[InlineData("SetPhantarukStatePatrolling", "phantarukState", "Patrolling")]
	[InlineData("SetPhantarukStateLooking", "phantarukState", "Looking")]
	[InlineData("SetPhantarukStateFollowing", "phantarukState", "Following")]
	[InlineData("SetPhantarukStateAttacking", "phantarukState", "Attacking")]
	[InlineData("SetCanAttack", "canAttackPlayer", true)]
	[InlineData("SetNotCanAttack", "canAttackPlayer", false)]
	[InlineData("SetSearchingPlayer", "isSearchingPlayer", true)]
	[InlineData("SetNotSearchingPlayer", "isSearchingPlayer", false)]
	[InlineData("DetectSound", null, null)]
	[InlineData("SetHeardPosition", null, null)]
	public void ActionsSucceedWritingTheirItem(string action, string key, object value)
	{
		Play.Load("Level");
		// Actions that write no item use the key x, which should still read "before" afterwards.
		Memory.SetItem<object>(key ?? "x", "before");
		// The class is found by name in the assembly that defines AIEnemyBehaviour and is built
		// with its parameterless constructor.
		var type = typeof(AIEnemyBehaviour).Assembly.GetType(action);
		Assert.Equal(RAINAction.ActionResult.SUCCESS, Run((RAINAction)System.Activator.CreateInstance(type)));
		Assert.Equal(value ?? "before", Memory.GetItem<object>(key ?? "x"));
	}

	[Fact]
	public void FollowingSoundComesFromAValidExpression()
	{
		Play.Load("Level");
		Run(new SetFollowingSound { value = new Expression { ExpressionAsEntered = "true" } });
		Assert.True(Memory.GetItem<bool>("followingSound"));
		// A SetFollowingSound with no expression writes true.
		Run(new SetFollowingSound());
		Assert.True(Memory.GetItem<bool>("followingSound"));
		Memory.SetItem("heard", false);
		Run(new SetFollowingSound { value = new Expression { ExpressionAsEntered = "heard" } });
		Assert.False(Memory.GetItem<bool>("followingSound"));
	}

	[Fact]
	public void CustomTimerRunsItsTimeThenStartsOver()
	{
		Play.Load("Level");
		CustomTimer timer = new CustomTimer { maxTime = new Expression { ExpressionAsEntered = "wait" } };
		int Ticks()
		{
			timer.Start(Ai);
			int n = 1;
			while (timer.Execute(Ai) == RAINAction.ActionResult.RUNNING)
				n++;
			timer.Stop(Ai);
			return n;
		}
		Memory.SetItem("wait", 0.11f);
		// Each count includes the final Execute that stops running; 0.11 takes 6 calls and 0.05
		// takes 3, so the second run starts over instead of keeping the first run's time.
		Assert.Equal(6, Ticks());
		Memory.SetItem("wait", 0.05f);
		Assert.Equal(3, Ticks());
	}

	[Theory]
	[InlineData(typeof(MoveToLastKnownPosition))]
	[InlineData(typeof(MoveToLastHeardPosition))]
	public void MoveToPlayerKeepsOwnHeight(System.Type action)
	{
		Play.Load("Level");
		Play.Find("Player").transform.position = new Vector3(3, 1, 7);
		Assert.Equal(RAINAction.ActionResult.SUCCESS, Run((RAINAction)System.Activator.CreateInstance(action)));
		// x and z come from the player, and y comes from the enemy itself.
		Assert.Equal(new Vector3(3, Enemy.transform.position.y, 7), Memory.GetItem<Vector3>("moveToLocation"));
	}

	[Fact]
	public void WanderGoesOnToNeighboursNotBack()
	{
		Play.Load("Level");
		Transform body = Enemy.transform;
		WanderLocation wander = new WanderLocation();
		wander.Start(Ai);
		Vector3 spur = new Vector3(26, 0, 50), corner = new Vector3(20, 0, 30);
		// The first target is the spur at (26, 0, 50), and with the body at (20, 2.75, 45) short
		// of it, Execute keeps that target.
		Assert.Equal(spur, Memory.GetItem<Vector3>("varMoveTo"));
		body.position = new Vector3(20, 2.75f, 45);
		wander.Execute(Ai);
		Assert.Equal(spur, Memory.GetItem<Vector3>("varMoveTo"));

		Vector3 before = Vector3.zero;
		for (int i = 0; i < 20; i++)
		{
			Vector3 from = Memory.GetItem<Vector3>("varMoveTo");
			// Placing the body one unit off its target in x and z makes each Execute pick a new
			// point.
			body.position = from + new Vector3(1, 2.75f, 1);
			wander.Execute(Ai);
			Vector3 to = Memory.GetItem<Vector3>("varMoveTo");
			Assert.True((to - from).magnitude > 10);
			// The spur's only way on is the corner; elsewhere the next target never returns to the
			// previous point and is always more than 10 away.
			if (from == spur)
				Assert.Equal(corner, to);
			else
				Assert.NotEqual(before, to);
			before = from;
		}
	}

	[Fact]
	public void WaypointRigIsWanderNetOnlyWhileEnabled()
	{
		Play.Load("Level");
		AISetWaypointRig rig = Play.Get<AISetWaypointRig>("WanderNet");
		rig.enabled = false;
		// The object's name reads WaypointRig while the rig is disabled and WanderNet while it is
		// enabled, and no WanderNet set is registered while the rig is off.
		Assert.Equal("WaypointRig", rig.name);
		Assert.Null(NavigationManager.Instance.GetWaypointSet("WanderNet"));
		rig.enabled = true;
		Assert.Equal("WanderNet", rig.name);
	}

	[Fact]
	public void CrouchingBoxKeepsPlayerDownAndTellsEnemy()
	{
		Play.Load("Level");
		PlayerMotor motor = Play.Get<PlayerMotor>("Player");
		motor.transform.position = new Vector3(0, 1, -8);
		// Walking left for 40 frames takes the player into the crouching box, where crouching
		// holds after the key is released.
		Play.Hold(40, "Horizontal=-1");
		Play.Hold(5, "Crouch");
		Play.Frames(20);
		Assert.True(motor.playerMotorCrouching.isCrouching);
		Assert.True(Memory.GetItem<bool>("playerInCrouchingBox"));
		Assert.True(Memory.GetItem<Vector3>("playerCrouchingBoxEnterPos").x < -4);

		Play.Find("Player").transform.position = new Vector3(0, 0.5f, 0);
		Play.Frames(5);
		Assert.False(motor.playerMotorCrouching.isCrouching);
		Assert.False(Memory.GetItem<bool>("playerInCrouchingBox"));
		// Leaving the box stands the player up and resets both memory items.
		Assert.Equal(Vector3.zero, Memory.GetItem<Vector3>("playerCrouchingBoxEnterPos"));
		Assert.Empty(PlayerLoop.errors);
	}
}
