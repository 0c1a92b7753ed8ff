/*
 * Plays the Level scene under input to check the pulse system and the escape, death, end and HUD
 * menus. The Hud helper wraps scene paths: Text and Shown read UI under MainGameObject, Overlay
 * and Blur read the player camera's effects, and Beats counts heartbeat sounds over a span of
 * frames. Each test starts with Play.Load, which resets the engine, so no state carries over
 * between them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

static class Hud
{
	public static PlayerScript P { get { return Play.Get<PlayerScript>("Player"); } }
	public static PlayerEffects Fx { get { return Play.Get<PlayerEffects>("Player"); } }
	public static string Text(string name) { return Play.Get<Text>("MainGameObject/[UIInformation]/" + name).text; }
	public static bool Shown(string path) { return Play.Find("MainGameObject/" + path).activeSelf; }
	/// <summary>
	/// Index 0 is read after hits, and index 1 is read when an enemy is close.
	/// </summary>
	public static float Overlay(int i) { return Play.Find("Player/Camera").GetComponents<ScreenOverlayCS>()[i].intensity; }
	public static float Blur { get { return Play.Get<MotionBlur>("Player/Camera").blurAmount; } }
	public static int Beats(int frames)
	{
		// Draining the log first keeps sounds from earlier frames out of the count.
		PlayerLoop.TakePlayed();
		Play.Frames(frames);
		return PlayerLoop.TakePlayed().Count(p => p.source.name == "PlayerHeart");
	}
}

public class PulseTests
{
	[Fact]
	public void SprintingRaisesHudPulseAndHeartVolume()
	{
		Play.Load("Level");
		Play.Hold(100, "Horizontal=1", "Sprint");
		// 100 frames of sprinting at a gain of 0.125 per 50 frames give about 0.25.
		Assert.InRange(Hud.P.healthPulseClass.runDelta, 0.24f, 0.25f);
		Assert.Equal("90", Hud.Text("HeartbeatRate"));
		Assert.InRange(Play.Get<AudioSource>("Player/PlayerHeart").volume, 0.048f, 0.05f);
		Assert.Empty(PlayerLoop.errors);
	}

	/// <summary>
	/// Starting from 0.5 over 50 frames, sprinting forward adds 0.125, walking takes about 0.083,
	/// standing takes 0.05 and holding Sprint without moving leaves the value unchanged; a start of
	/// 0.95 stops at 1 and 0.02 stops at 0.
	/// </summary>
	[Theory]
	[InlineData(0.5f, 0.625f, "Vertical=1", "Sprint")]
	[InlineData(0.5f, 0.4167f, "Vertical=1")]
	[InlineData(0.5f, 0.45f)]
	[InlineData(0.5f, 0.5f, "Sprint")]
	[InlineData(0.95f, 1f, "Vertical=1", "Sprint")]
	[InlineData(0.02f, 0f)]
	public void RunDeltaFollowsGaitOverOneSecond(float start, float expected, params string[] tokens)
	{
		Play.Load("Level");
		// One frame lets the player's scripts start before runDelta is overwritten.
		Play.Frames(1);
		Hud.P.healthPulseClass.runDelta = start;
		Play.Hold(50, tokens);
		Assert.Equal(expected, Hud.P.healthPulseClass.runDelta, 2);
	}

	[Fact]
	public void HeartBeatsFasterWithMoreExtraPulse()
	{
		Play.Load("Level");
		// With no extra pulse the heart stays silent for 100 frames.
		Assert.Equal(0, Hud.Beats(100));
		Hud.P.GotHit(23);
		int slow = Hud.Beats(200);
		Hud.P.GotHit(92);
		Assert.True(Hud.Beats(200) > slow);
		Assert.Equal(1f, Play.Get<AudioSource>("Player/PlayerHeart").volume, 3);
	}

	[Fact]
	public void HitAddsPulseAndFadesBloodAndBlur()
	{
		Play.Load("Level");
		Play.Frames(1);
		Hud.P.GotHit(30);
		Play.Frames(1);
		// A hit of 30 on the starting pulse of 85 shows 115.
		Assert.Equal("115", Hud.Text("HeartbeatRate"));
		Assert.True(Hud.Overlay(0) > 0.9f && Hud.Blur > 0.9f);
		Play.Frames(50);
		Assert.Equal(0f, Hud.Overlay(0));
		Assert.Equal(0f, Hud.Blur, 3);
		Assert.True(Hud.P.healthPulseClass.isAlive);
	}

	[Theory]
	[InlineData(115f, true)]
	[InlineData(116f, false)]
	public void HitKillsOnlyPastMaxPulse(float hit, bool alive)
	{
		Play.Load("Level");
		Play.Frames(1);
		Hud.P.GotHit(hit);
		Assert.Equal(alive, Hud.P.healthPulseClass.isAlive);
		Assert.Equal(alive ? 85f : 0f, Hud.P.healthPulseClass.currentPulse);
	}
}

public class MenuTests
{
	[Fact]
	public void PulsePastMaxInFieldKillsAndOpensDeathMenu()
	{
		Play.Load("Level");
		// Walking forward for 60 frames and then waiting 250 more lets the pulse climb past its
		// maximum.
		Play.Hold(60, "Vertical=1");
		Play.Frames(250);
		Assert.False(Hud.P.healthPulseClass.isAlive);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(CursorLockMode.None, Cursor.lockState);
		Assert.True(Hud.Shown("[EscapeMenu]/MainMenuPanel/You_Died_Text"));
		Assert.False(Hud.Shown("[EscapeMenu]/MainMenuPanel/ContinueGameButton") || Hud.Shown("[UIInventoryCanvas]") || Hud.Shown("[UICanvas]"));
		Play.Hold(1, "Escape");
		Assert.True(Hud.Shown("[EscapeMenu]"));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void EscapePausesAndResumes()
	{
		Play.Load("Level");
		Play.Hold(1, "Escape");
		Assert.True(Hud.Shown("[EscapeMenu]") && !Hud.Shown("[UIInventoryCanvas]"));
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Cursor.visible);
		// A frame with nothing held separates the two presses, so the second Escape is a fresh
		// press.
		Play.Frames(1);
		Play.Hold(1, "Escape");
		Assert.False(Hud.Shown("[EscapeMenu]") || !Hud.Shown("[UIInventoryCanvas]"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
	}

	[Fact]
	public void PausedGameSendsNoTriggerEvents()
	{
		Play.Load("Level");
		Play.Hold(1, "Escape");
		// The move happens while time is stopped, and the field flag turns true only after the
		// game resumes and a frame runs.
		Hud.P.transform.position = new Vector3(0, 1, 12);
		Play.Frames(2);
		Assert.False(Hud.P.isInMagneticField);
		Play.Hold(1, "Escape");
		Play.Frames(1);
		Assert.True(Hud.P.isInMagneticField);
	}

	[Fact]
	public void EscapeFromOptionsGoesBackToMainPanel()
	{
		Play.Load("Level");
		Play.Hold(1, "Escape");
		Play.Find("MainGameObject/[EscapeMenu]/MainMenuPanel").SetActive(false);
		Play.Find("MainGameObject/[EscapeMenu]/OptionsMenuPanel").SetActive(true);
		Play.Frames(1);
		Play.Hold(1, "Escape");
		Assert.True(Hud.Shown("[EscapeMenu]/MainMenuPanel") && Hud.Shown("[EscapeMenu]"));
		Assert.False(Hud.Shown("[EscapeMenu]/OptionsMenuPanel"));
		Assert.Equal(0f, Time.timeScale);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void EscapeIgnoredAtKeypadOrLogs(bool keypad)
	{
		Play.Load("Level");
		Play.Frames(1);
		// Either the keypad flag or the inventory opened with its key keeps Escape from opening
		// the menu.
		if (keypad)
			Hud.P.isUsingKeypad = true;
		else
			Play.Hold(1, "Inventory");
		Play.Frames(1);
		Play.Hold(1, "Escape");
		Assert.False(Hud.Shown("[EscapeMenu]"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void LoadLevelButtonLoadsWithTimeRunning()
	{
		Play.Load("Level");
		Play.Hold(1, "Escape");
		// Loading from a paused game brings the time scale back to 1 and removes the level's
		// objects.
		Play.Get<GameClass>("MainGameObject").LoadLevel("Menu");
		Assert.Equal("Menu", PlayerLoop.loadedLevel);
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(GameObject.Find("MainGameObject"));
	}

	[Fact]
	public void EndScreenStopsTimeHidesUiAndKeepsMenusAway()
	{
		Play.Load("Level");
		Play.Frames(1);
		Play.Find("MainGameObject/EndGame").SetActive(true);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Cursor.visible);
		// Shown is passed as the predicate, so none of the four UI roots may be active.
		Assert.DoesNotContain(new[] { "[UIInformation]", "[UICanvas]", "[UIInventoryCanvas]", "[EscapeMenu]" }, Hud.Shown);
		Play.Hold(1, "Escape", "Inventory");
		// A hit of 500 would kill the player, yet on the end screen neither it nor the keys bring
		// back the menus.
		Hud.P.GotHit(500);
		Play.Frames(2);
		Assert.False(Hud.Shown("[EscapeMenu]") || Hud.Shown("[UICanvas]"));
	}

	[Fact]
	public void BackQuoteTogglesHud()
	{
		Play.Load("Level");
		// The first press hides the HUD and the inventory, and the second press, after a quiet
		// frame, shows both again.
		Play.Hold(1, "BackQuote");
		Assert.False(Hud.Shown("[UIInformation]") || Hud.Shown("[UIInventoryCanvas]"));
		Play.Frames(1);
		Play.Hold(1, "BackQuote");
		Assert.True(Hud.Shown("[UIInformation]") && Hud.Shown("[UIInventoryCanvas]"));
	}
}
