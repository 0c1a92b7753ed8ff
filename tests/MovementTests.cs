/*
 * Drives PlayerMotor in the Level through input tokens to check walking, falling, sprinting and
 * stamina, crouching, mouse look, leaning, head bob, footsteps and breathing. The shorthand
 * properties re-read the player's components on each access, and V is the motor's velocity. Plays
 * records the clips a child of the player starts, with the frame count and stamina at that moment,
 * and Sway records camera offset extremes; both compare timings and depths across gaits.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Player movement, looking, leaning, head bob and body sounds in the example's Level.</summary>
public class MovementTests
{
	static PlayerMotor M { get { return Play.Get<PlayerMotor>("Player"); } }
	static PlayerScript S { get { return Play.Get<PlayerScript>("Player"); } }
	static Transform P { get { return Play.Find("Player").transform; } }
	static Transform Cam { get { return Play.Find("Player/Camera").transform; } }
	static Vector3 V { get { return M.playerMotorMovement.velocity; } }

	// The clips a child of the player started while the tokens were held, with the frame and stamina.
	static List<(int frame, string clip, float stamina)> Plays(string source, int frames, params string[] tokens)
	{
		var list = new List<(int, string, float)>();
		PlayerLoop.TakePlayed();
		for (int i = 0; i < frames; i++)
		{
			Play.Hold(1, tokens);
			// Only sounds whose source is exactly "Player/" plus the given child name are kept,
			// read after the frame has run.
			list.AddRange(PlayerLoop.TakePlayed().Where(p => PlayerLoop.PathOf(p.source.gameObject) == "Player/" + source).Select(p => (PlayerLoop.frameCount, p.clip, M.playerMotorSprinting.staminaLevel)));
		}
		return list;
	}

	[Fact]
	public void Walk_AcceleratesToForwardSpeedAndStops()
	{
		Play.Load("Level");
		Play.Hold(6, "Vertical=1");
		// Six frames reach 3 forward, thirty reach the cap of 10, and twenty idle frames bring it
		// to 0.
		Assert.Equal(3f, V.z, 2);
		Play.Hold(24, "Vertical=1");
		Assert.Equal(10f, V.z, 2);
		Play.Frames(20);
		Assert.Equal(0f, V.magnitude, 3);
		Assert.Equal(1f, P.position.y, 3);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void Walk_SpeedFollowsDirectionAndDiagonalIsNoFaster()
	{
		Play.Load("Level");
		M.playerMotorMovement.maxSidewaysSpeed = 6;
		M.playerMotorMovement.maxBackwardsSpeed = 4;
		Play.Hold(50, "Vertical=-1");
		Assert.Equal(-4f, V.z, 2);
		Play.Hold(50, "Horizontal=1");
		Assert.Equal(6f, V.x, 2);
		Assert.Equal(0f, V.z, 2);
		Play.Hold(50, "Horizontal=1", "Vertical=1");
		// The diagonal speed lies between the sideways cap of 6 and the forward cap of 10.
		Assert.InRange(V.magnitude, 6f, 10f);
	}

	[Fact]
	public void Walk_OffLedgeFallsCappedAndLands()
	{
		Play.Load("Level");
		M.playerMotorMovement.maxFallSpeed = 2;
		Play.Hold(34, "Horizontal=-1");
		// After 34 frames left the player stands on a surface at height 1.6.
		Assert.Equal(1.6f, P.position.y, 3);
		bool fell = false;
		float lowest = 0;
		for (int i = 0; i < 40; i++)
		{
			// Input stops on the first airborne frame, so the player drops straight down.
			Play.Hold(1, fell ? "" : "Horizontal=-1");
			fell |= !M.isGrounded;
			lowest = Mathf.Min(lowest, V.y);
		}
		Assert.True(fell);
		// The lowest vertical speed is exactly -2, the set cap.
		Assert.Equal(-2f, lowest, 3);
		Assert.True(M.isGrounded);
		Assert.Equal(1f, P.position.y, 3);
	}

	[Fact]
	public void Walk_IgnoredWhileInventoryOpenOrAtKeypad()
	{
		Play.Load("Level");
		Play.Hold(1, "Inventory");
		Play.Hold(20, "Vertical=1");
		Assert.Equal(0f, P.position.z);
		Play.Hold(1, "Inventory");
		S.isUsingKeypad = true;
		Play.Hold(20, "Vertical=1");
		Assert.Equal(0f, P.position.z);
		S.isUsingKeypad = false;
		Play.Hold(20, "Vertical=1");
		Assert.True(P.position.z > 1);
	}

	[Fact]
	public void Sprint_AddsSpeedAndDrainsStaminaShownOnHud()
	{
		Play.Load("Level");
		Play.Hold(12, "Mouse_X=1");
		Play.Hold(76, "Sprint", "Vertical=1");
		// Mouse_X turns 15 degrees a frame, so 12 frames face 180 degrees and forward sprinting
		// shows as -14 on z.
		Assert.Equal(-14f, V.z, 2);
		float stamina = M.playerMotorSprinting.staminaLevel;
		Assert.Equal(0.55f, stamina, 3);
		// The HUD shows stamina times 100, truncated.
		Assert.Equal("" + (int)(stamina * 100), Play.Get<Text>("MainGameObject/[UIInformation]/StaminaLevelPerc").text);
	}

	[Fact]
	public void Sprint_EmptyStaminaLocksUntilSprintLimit()
	{
		Play.Load("Level");
		Play.Hold(170, "Sprint");
		Assert.False(M.playerMotorSprinting.canSprint);
		Play.Hold(140, "Sprint", "Vertical=-1");
		Assert.False(M.playerMotorSprinting.canSprint);
		// Moving with Sprint held keeps the lock while stamina rises to 0.28; 15 more frames
		// release it.
		Assert.Equal(0.28f, M.playerMotorSprinting.staminaLevel, 2);
		Play.Hold(15, "Sprint");
		Assert.True(M.playerMotorSprinting.canSprint);
	}

	[Theory]
	[InlineData("Crouch")]
	[InlineData("Lean=-1")] // leaning takes control away
	public void Sprint_NotWhileCrouchingOrWithoutControl(string held)
	{
		Play.Load("Level");
		Play.Hold(50, "Sprint", held, "Vertical=-1");
		Assert.False(M.playerMotorSprinting.isSprinting);
		Assert.Equal(1f, M.playerMotorSprinting.staminaLevel);
	}

	[Fact]
	public void Crouch_LowersAndSlowsThenStandsUp()
	{
		Play.Load("Level");
		Play.Hold(60, "Crouch", "Vertical=-1");
		Assert.Equal(0.5f, P.localScale.y);
		// Crouching halves the scale and height and moving backwards gives -4; two frames after
		// release the player stands again.
		Assert.Equal(0.5f, P.position.y, 3);
		Assert.Equal(-4f, V.z, 3);
		Play.Frames(2);
		Assert.Equal(1f, P.localScale.y);
		Assert.Equal(1f, P.position.y, 3);
	}

	[Fact]
	public void Crouch_NeedsControlAndStaysWhileCannotUncrouch()
	{
		Play.Load("Level");
		Play.Hold(5, "Lean=-1");
		// Crouch is ignored while leaning.
		Play.Hold(10, "Lean=-1", "Crouch");
		Assert.Equal(1f, P.localScale.y);
		// Thirty frames let the lean end.
		Play.Frames(30);
		Play.Hold(30, "Crouch");
		M.playerMotorCrouching.canUncrouch = false;
		Play.Frames(5);
		// With canUncrouch false the player stays crouched after release and stands within a frame
		// of it turning true.
		Assert.Equal(0.5f, P.localScale.y);
		M.playerMotorCrouching.canUncrouch = true;
		Play.Frames(1);
		Assert.Equal(1f, P.localScale.y);
	}

	[Fact]
	public void Look_TurnsBodyAndPitchesCameraClamped()
	{
		Play.Load("Level");
		Play.Hold(2, "Mouse_X=1");
		Assert.Equal(30f, P.eulerAngles.y, 3);
		Play.Hold(1, "Mouse_Y=1");
		// One frame of Mouse_Y pitches to 345 (up 15) and ten more stop at 300 (up 60);
		// sensitivity 2 doubles the yaw step to 30.
		Assert.Equal(345f, Cam.localEulerAngles.x, 3);
		Play.Hold(10, "Mouse_Y=1");
		Assert.Equal(300f, Cam.localEulerAngles.x, 3);
		GameOptions.SearchSlider("Mouse Sensitivity").value = 2;
		Play.Hold(1, "Mouse_X=1");
		Assert.Equal(60f, P.eulerAngles.y, 3);
	}

	[Fact]
	public void Look_StopsWithTimeAndControlButNotAfterDeath()
	{
		Play.Load("Level");
		Time.timeScale = 0;
		Play.Hold(1, "Mouse_X=1");
		Time.timeScale = 1;
		S.isUsingKeypad = true;
		Play.Hold(1, "Mouse_X=1");
		Assert.Equal(0f, P.eulerAngles.y);
		Play.Find("MainGameObject/[EscapeMenu]").SetActive(true);
		S.healthPulseClass.isAlive = false;
		Play.Hold(1, "Mouse_X=1");
		// With the escape menu open and isUsingKeypad still true, a dead player still turns 15
		// degrees.
		Assert.Equal(15f, P.eulerAngles.y, 3);
	}

	[Fact]
	public void Lean_SlidesAndRollsThenReturnsControl()
	{
		Play.Load("Level");
		Play.Frames(30);
		Play.Hold(20, "Lean=-1");
		Assert.Equal(-0.5f, Cam.localPosition.x, 3);
		// Twenty frames of leaning give a camera offset of -0.5 and a roll of 8.
		Assert.Equal(8f, Cam.localEulerAngles.z, 3);
		Play.Hold(10, "Lean=-1", "Vertical=1");
		// Walking input while leaning does not move the player.
		Assert.Equal(0f, P.position.z);
		// Back over howFastUnLeans (0.3 s), not the 0.4 s of leaning.
		Play.Frames(15);
		Assert.False(M.canControl);
		Play.Frames(1);
		Assert.True(M.canControl);
		Assert.Equal(0f, Cam.localPosition.x, 3);
		Assert.Equal(0f, Cam.localEulerAngles.z, 3);
	}

	[Fact]
	public void Lean_BlockedByWallOnThatSideAndAtKeypad()
	{
		Play.Load("Level");
		Play.Hold(11, "Horizontal=1");
		Play.Frames(40);
		// Eleven frames right and forty to settle leave the camera between 1.2 and 2 on x, beside
		// the wall on that side.
		Assert.InRange(Cam.position.x, 1.2f, 2f);
		Play.Hold(20, "Lean=1");
		// A lean toward the wall is refused and control is kept; the other side still leans.
		Assert.True(M.canControl);
		Play.Hold(20, "Lean=-1");
		Assert.Equal(-0.5f, Cam.localPosition.x, 3);
		Play.Frames(25);
		S.isUsingKeypad = true;
		Play.Hold(20, "Lean=-1");
		Assert.True(M.canControl);
		Assert.Equal(0f, Cam.localPosition.x, 3);
	}

	// Lowest and extreme sideways camera offsets over that many frames holding the tokens.
	static (float low, float left, float right) Sway(int frames, params string[] tokens)
	{
		// low starts at 1 so the first frame sets it; y is measured from the standing height 0.8.
		float low = 1, left = 0, right = 0;
		for (int i = 0; i < frames; i++)
		{
			Play.Hold(1, tokens);
			low = Mathf.Min(low, Cam.localPosition.y - 0.8f);
			left = Mathf.Min(left, Cam.localPosition.x);
			right = Mathf.Max(right, Cam.localPosition.x);
		}
		return (low, left, right);
	}

	[Fact]
	public void HeadBob_SwaysWhileWalkingAndSettlesStanding()
	{
		Play.Load("Level");
		Play.Frames(30);
		var sway = Sway(60, "Vertical=1");
		// Walking dips to about -0.05 and sways 0.04 each side; fifty idle frames centre it again.
		Assert.InRange(sway.low, -0.0501f, -0.04f);
		Assert.Equal(-0.04f, sway.left, 3);
		Assert.Equal(0.04f, sway.right, 3);
		Play.Frames(50);
		Assert.Equal(0f, Cam.localPosition.x, 3);
		Assert.InRange(Cam.localPosition.y, 0.8f, 0.81f);
	}

	[Theory]
	[InlineData("Sprint", 0.08f)]
	[InlineData("Crouch", 0.03f)]
	public void HeadBob_DepthFollowsGait(string gait, float depth)
	{
		Play.Load("Level");
		Play.Frames(30);
		Assert.InRange(Sway(100, gait, "Vertical=-1").low, -depth - 0.0001f, -depth + 0.01f);
	}

	[Fact]
	public void Footsteps_WhileMovingNeverSameClipTwice()
	{
		Play.Load("Level");
		var steps = new List<(int frame, string clip, float stamina)>();
		for (int i = 0; i < 3; i++)
		{
			steps.AddRange(Plays("Feet", 100, "Vertical=0.5"));
			steps.AddRange(Plays("Feet", 100, "Vertical=-0.5"));
		}
		// Three rounds of forward and backward walking at half input give at least 12 steps, and
		// no clip repeats back to back, even across a change of direction.
		Assert.True(steps.Count >= 12);
		Assert.All(steps, s => Assert.StartsWith("[ AUDIO ]/SFX/Ground/Metal/MetalFootstep", s.clip));
		for (int i = 1; i < steps.Count; i++)
			Assert.NotEqual(steps[i - 1].clip, steps[i].clip);
		// Standing still plays no footsteps.
		Assert.Empty(Plays("Feet", 100));
	}

	[Theory]
	[InlineData("", 41)]
	[InlineData("Sprint", 26)]
	[InlineData("Crouch", 51)]
	public void Footsteps_GaitSetsInterval(string gait, int frames)
	{
		Play.Load("Level");
		var steps = Plays("Feet", 180, gait, "Vertical=-0.5");
		// The gap between the second and third step is 41, 26 or 51 frames by gait, plus at most
		// one.
		Assert.InRange(steps[2].frame - steps[1].frame, frames, frames + 1);
	}

	[Fact]
	public void Breathing_FollowsStaminaBandWithShorterGaps()
	{
		Play.Load("Level");
		var breaths = Plays("PlayerGeneral", 170, "Sprint").Concat(Plays("PlayerGeneral", 600))
			.Select(b => (b.frame, band: b.clip.Split('/')[4], b.stamina)).ToList();
		// Sprinting empties stamina and rest refills it, so the bands run Normal, RunHard,
		// RunMedium, RunLight, Normal once consecutive repeats are dropped.
		Assert.Equal(new[] { "Normal", "RunHard", "RunMedium", "RunLight", "Normal" }, breaths.Select(b => b.band).Where((b, i) => i == 0 || b != breaths[i - 1].band));
		var bands = new Dictionary<string, (float, float)> { { "Normal", (1, 1) }, { "RunLight", (0.7f, 0.999f) }, { "RunMedium", (0.3f, 0.699f) }, { "RunHard", (0, 0.299f) } };
		// Each breath's stamina must lie in its band's range; Normal is played only at full
		// stamina.
		Assert.All(breaths, b => Assert.InRange(b.stamina, bands[b.band].Item1, bands[b.band].Item2));
		var gaps = new Dictionary<string, int> { { "RunHard", 55 }, { "RunMedium", 60 }, { "RunLight", 75 } };
		for (int i = 1; i < breaths.Count; i++)
			if (breaths[i].band == breaths[i - 1].band)
				Assert.InRange(breaths[i].frame - breaths[i - 1].frame, gaps[breaths[i].band], gaps[breaths[i].band] + 2);
	}
}
