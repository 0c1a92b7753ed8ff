using System.Linq;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

public class WorldTests
{
	/// <summary>
	/// Looked up on every access, so it stays valid after each Play.Load.
	/// </summary>
	static Transform Player => Play.Find("Player").transform;

	static void Put(float x, float y, float z, int frames = 2)
	{
		Player.position = new Vector3(x, y, z);
		Play.Frames(frames);
	}

	static string[] Played(string path)
	{
		// Keeps sounds from the one object path and trims each clip to its last segment, e.g. "[
		// AUDIO ]/SFX/Machine/MachineStart" gives "MachineStart".
		return PlayerLoop.TakePlayed().Where(p => PlayerLoop.PathOf(p.source.gameObject) == path).Select(p => p.clip.Split('/').Last()).ToArray();
	}

	[Theory]
	[InlineData("Player")]
	[InlineData("Enemy")]
	public void SlidingDoorOpensForPlayerOrEnemyWithSoundsHoldsThenCloses(string tag)
	{
		Play.Load("Level");
		Transform left = Play.Find("SlidingDoor/PanelLeft").transform, right = Play.Find("SlidingDoor/PanelRight").transform;
		// The Enemy case needs a collider-bearing object with that tag, since the player carries
		// the Player tag.
		Transform visitor = tag == "Player" ? Player : new GameObject("Visitor", typeof(BoxCollider)) { tag = tag }.transform;
		PlayerLoop.TakePlayed();
		visitor.position = new Vector3(0, 1, 44);
		Play.Frames(30);
		OpenDoor door = Play.Get<OpenDoor>("SlidingDoor");
		// Panels start at ±0.75 and each moves outward by 1.5 × progress, so a half-open door puts
		// them at ±1.5.
		Assert.Equal(-0.75f - 1.5f * door.progress, left.localPosition.x, 4);
		Assert.Equal(0.75f + 1.5f * door.progress, right.localPosition.x, 4);
		Play.Frames(30);
		Assert.Equal(2.25f, right.localPosition.x, 4);
		// Opening plays the start and end sounds exactly once each.
		Assert.Equal(new[] { "DoorPneumaticStart", "DoorPneumaticEnd" }, Played("SlidingDoor"));
		// With the visitor gone, the door must still be fully open 48 frames later and closed to
		// 0.75 within 60 more, playing the same pair.
		visitor.position = new Vector3(0, 1, 30);
		Play.Frames(48);
		Assert.Equal(2.25f, right.localPosition.x, 4);
		Play.Frames(60);
		Assert.Equal(0.75f, right.localPosition.x, 4);
		Assert.Equal(new[] { "DoorPneumaticStart", "DoorPneumaticEnd" }, Played("SlidingDoor"));
	}

	[Fact]
	public void DoubleDoorOpensApartWhicheverPanelComesFirst()
	{
		Play.Load("Level");
		Transform first = Play.Find("SlidingDoor/PanelLeft").transform, second = Play.Find("SlidingDoor/PanelRight").transform;
		// Swapping the panels checks that each opens away from the centre on its own side rather
		// than by its name.
		first.localPosition = new Vector3(0.75f, 0, 0);
		second.localPosition = new Vector3(-0.75f, 0, 0);
		Put(0, 1, 44, 60);
		Assert.Equal(2.25f, first.localPosition.x, 4);
		Assert.Equal(-2.25f, second.localPosition.x, 4);
	}

	[Theory]
	[InlineData(OpenDoor.WhichWay.Left, -1, 0)]
	[InlineData(OpenDoor.WhichWay.Right, 1, 0)]
	[InlineData(OpenDoor.WhichWay.Up, 0, 1)]
	[InlineData(OpenDoor.WhichWay.Down, 0, -1)]
	public void SingleDoorSlidesItsFirstPanelOneWay(OpenDoor.WhichWay way, float x, float y)
	{
		Play.Load("Level");
		OpenDoor door = Play.Get<OpenDoor>("SlidingDoor");
		door.doubleDoor = false;
		door.whichWay = way;
		Put(0, 1, 44, 20);
		// Only PanelLeft moves, along the chosen axis; e.g. Up gives (−0.75, 1.5 × progress, 0).
		Assert.Equal(new Vector3(-0.75f + x * 1.5f * door.progress, y * 1.5f * door.progress, 0), Play.Find("SlidingDoor/PanelLeft").transform.localPosition);
		Assert.Equal(new Vector3(0.75f, 0, 0), Play.Find("SlidingDoor/PanelRight").transform.localPosition);
	}

	[Fact]
	public void HatchSlidesUpWhilePlayerInsideAndBackAfter()
	{
		Play.Load("Level");
		Transform panel = Play.Find("Hatch/Panel").transform;
		// z 48.5 is inside the hatch area; after 10 frames the panel is between its 1.5 rest
		// height and its 4.5 open height.
		Put(0, 1, 48.5f, 10);
		Assert.True(panel.position.y > 1.5f && panel.position.y < 4.5f);
		Play.Frames(60);
		Assert.Equal(4.5f, panel.position.y, 4);
		Put(0, 1, 30, 80);
		Assert.Equal(1.5f, panel.position.y, 4);
	}

	[Fact]
	public void LiftCarriesPlayerUpThenDownStoppingExactlyAtEachEnd()
	{
		Play.Load("Level");
		Transform floor = Play.Find("Lift/LiftFloor").transform;
		LiftScript lift = floor.GetComponent<LiftScript>();
		lift.speed = 0.3f;
		Put(0, 1.1f, 63.5f);
		lift.Move(false);
		Play.Frames(10);
		// Move(false) from the bottom must leave the floor at 0.
		Assert.Equal(0, floor.position.y);
		Play.Hold(1, "Use");
		Play.Frames(10);
		Assert.True(floor.position.y > 0);
		Play.Frames(200);
		Assert.Equal(1, floor.position.y, 4);
		Assert.Equal(1, lift.status);
		// The player started at 1.1 and rides the one-unit rise to 2.1.
		Assert.Equal(2.1f, Player.position.y, 2);
		Play.Hold(1, "Use");
		Play.Frames(10);
		Assert.True(floor.position.y < 1);
		Play.Frames(200);
		Assert.Equal(0, floor.position.y, 4);
		Assert.Equal(0, lift.status);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void SwitchPlaysStartThenLoopAndIfSwitchableEnds(bool switchable)
	{
		Play.Load("Level");
		SwitchAnimationScript s = Play.Get<SwitchAnimationScript>("Switch");
		s.switchable = switchable;
		Animation animation = s.GetComponent<Animation>();
		GameObject machine = Play.Find("Machine");
		Put(0, 1, 67);
		// Use switches the machine on at once and starts SwitchOn; 30 frames later the looping
		// SwitchHum plays.
		Play.Hold(1, "Use");
		Assert.True(machine.activeSelf);
		Assert.Equal("SwitchOn", animation.clip.name);
		Play.Frames(30);
		Assert.Equal("SwitchHum", animation.clip.name);
		Assert.True(animation.isPlaying);
		Play.Hold(1, "Use");
		// A second Use only turns the machine off and plays SwitchOff when switchable; otherwise
		// it keeps humming.
		Assert.Equal(!switchable, machine.activeSelf);
		Assert.Equal(switchable ? "SwitchOff" : "SwitchHum", animation.clip.name);
	}

	[Fact]
	public void SoundSwitchPlaysStartLoopAndEnd()
	{
		Play.Load("Level");
		AudioSource source = Play.Get<AudioSource>("MachineSound");
		GameObject machine = Play.Find("Machine");
		Play.Frames(1);
		machine.SetActive(true);
		Play.Frames(30);
		Assert.Equal("[ AUDIO ]/SFX/Machine/MachineStart", source.clip.name);
		Play.Frames(30);
		machine.SetActive(false);
		Play.Frames(1);
		// A full cycle plays start, loop and end in order, and the end clip does not loop.
		Assert.Equal(new[] { "MachineStart", "MachineLoop", "MachineEnd" }, Played("MachineSound"));
		Assert.False(source.loop);
	}

	[Fact]
	public void SoundSwitchReversedMidClipResumesAtMirroredPoint()
	{
		Play.Load("Level");
		AudioSource source = Play.Get<AudioSource>("MachineSound");
		GameObject machine = Play.Find("Machine");
		Play.Frames(1);
		machine.SetActive(true);
		Play.Frames(16);
		float start = source.time;
		machine.SetActive(false);
		Play.Frames(1);
		Assert.Equal("[ AUDIO ]/SFX/Machine/MachineEnd", source.clip.name);
		// Reversing mid-clip starts the other clip at the mirrored time, e.g. start 0.3 gives 1 −
		// 0.3 + 0.02 = 0.72; the same rule holds going back.
		Assert.Equal(1 - start + 0.02f, source.time, 4);
		Play.Frames(9);
		float end = source.time;
		machine.SetActive(true);
		Play.Frames(1);
		Assert.Equal("[ AUDIO ]/SFX/Machine/MachineStart", source.clip.name);
		Assert.Equal(1 - end + 0.02f, source.time, 4);
	}

	[Theory]
	[InlineData(100f, true)]
	[InlineData(0f, false)]
	public void LeverRollsFieldsOnceOnFirstSwitchOnAndHidesThem(float probability, bool shown)
	{
		Play.Load("Level");
		LeverObjective lever = Play.Get<LeverObjective>("Lever");
		Renderer field = Play.Get<Renderer>("MagneticField1");
		// Probability 100 shows the fields and 0 hides them.
		StaticVariables.magneticFieldProbability = probability;
		PlayerLoop.TakePlayed();
		lever.LeverActivated(true);
		Assert.Equal(shown, field.enabled);
		Assert.Equal(shown, field.GetComponent<Collider>().enabled);
		// The lever plays exactly one sound, from a source parented under Lever.
		Assert.Equal("Lever", PlayerLoop.TakePlayed().Single().source.transform.parent.name);
		lever.LeverActivated(false);
		Assert.False(field.enabled);
		// Flipping the probability before the second switch-on must not change the collider, so
		// the roll happens only once.
		StaticVariables.magneticFieldProbability = 100f - probability;
		lever.LeverActivated(true);
		Assert.Equal(shown, field.GetComponent<Collider>().enabled);
	}

	[Fact]
	public void EnergyStationTogglesAndPlaysItsSound()
	{
		Play.Load("Level");
		EnergyStation station = Play.Get<EnergyStation>("EnergyStation");
		PlayerLoop.TakePlayed();
		station.EnergyStationSwitched();
		Assert.True(station.isOn);
		// Each toggle flips isOn, and switching on plays one Switch sound from
		// EnergyStation/Sound.
		Assert.Equal("Switch", Played("EnergyStation/Sound").Single());
		station.EnergyStationSwitched();
		Assert.False(station.isOn);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void CleanUpTriggerDestroysItsObjectsAndItselfIfSet(bool self)
	{
		Play.Load("Level");
		Play.Get<destroyOnTriggerEnter>("RubbleTrigger").selfDestroy = self;
		Put(0, 1, 77);
		Assert.Null(Play.Find("Rubble"));
		// The trigger removes Rubble and removes itself only when selfDestroy is set.
		Assert.Equal(self, Play.Find("RubbleTrigger") == null);
	}

	[Fact]
	public void AmbiencePlaysShipClipEightUnitsAwayHoldingWorldDirection()
	{
		Play.Load("Level");
		Transform source = Play.Find("Player/Ambience/Source").transform;
		Play.Hold(20, "Mouse_X=3");
		Play.Frames(1);
		// Turning the view for 20 frames must leave Ambience at world yaw 0.
		Assert.Equal(0, Play.Find("Player/Ambience").transform.eulerAngles.y, 2);
		PlayerLoop.TakePlayed();
		Play.Frames(3000);
		string[] clips = PlayerLoop.TakePlayed().Where(p => p.source.transform == source).Select(p => p.clip).ToArray();
		// Over 3000 frames the source plays exactly one ship ambient clip and sits 8 units from
		// the Ambience origin.
		Assert.Single(clips);
		Assert.StartsWith("[ AUDIO ]/SFX/Ambient/Ship/Ship_Ambient", clips[0]);
		Assert.Equal(8, source.localPosition.magnitude, 3);
	}

	[Fact]
	public void FanTurnsAndSignFacesTheViewPlane()
	{
		Play.Load("Level");
		Play.Hold(50, "Mouse_X=1");
		Assert.Equal(30, Play.Find("Fan").transform.eulerAngles.y, 2);
		// After 50 turning frames the fan's yaw is 30 and the sign faces straight back at the
		// camera (dot product −1).
		Assert.Equal(-1, Vector3.Dot(Play.Find("Sign").transform.forward, Play.Find("Player/Camera").transform.forward), 3);
	}

	/// <summary>
	/// Builds the action on a new Fsm owned by owner, optionally targets that owner, asks it to mix
	/// Arm into clip and runs OnEnter.
	/// </summary>
	static AddMixingTransform Enter(GameObject owner, string clip, bool ownerDefault = true)
	{
		AddMixingTransform action = new AddMixingTransform { Fsm = new Fsm(owner) };
		// Reset runs before the fields are set so it cannot overwrite them.
		action.Reset();
		if (ownerDefault)
			action.gameObject = new FsmOwnerDefault();
		action.animationName = clip;
		action.transform = "Arm";
		action.OnEnter();
		return action;
	}

	[Theory]
	[InlineData("Robot", "Wave", false)]
	[InlineData("Player", "Wave", true)]
	[InlineData("Robot", "Run", true)]
	public void MixingTransformActionAddsArmToClipOrDoesNothingAndFinishes(string owner, string clip, bool ownerDefault)
	{
		Play.Load("Level");
		AnimationState wave = Play.Get<Animation>("Robot")["Wave"];
		// Precondition: the scene already mixes Arm into Robot's Wave once.
		Assert.Equal(Play.Find("Robot/Arm").transform, PlayerLoop.MixingOf(wave).Single());
		Assert.True(Enter(Play.Find(owner), clip, ownerDefault).Finished);
		// Whatever the owner, clip or target, Wave still has one mixing transform, the action
		// finishes and no errors are logged.
		Assert.Single(PlayerLoop.MixingOf(wave));
		Assert.Empty(PlayerLoop.errors);
	}
}
