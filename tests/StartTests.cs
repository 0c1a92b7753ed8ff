/*
 * Drives the Menu scene and the move to Level. It covers the splash images and skipping them,
 * starting the game, quitting through the console entry point, options passing between the save
 * file, GameOptions and the sliders, and gamma correction on the player camera. Count tallies the
 * scene objects that hold a component, to check that managers carried across scene changes exist
 * once.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
	static bool Shown(string path) { return Play.Get<RawImage>(path).enabled; }
	static int Count<T>() { return PlayerLoop.Objects.Count(go => go.GetComponent<T>() != null); }

	[Fact]
	public void SplashImagesFadeInAndOutInTurn()
	{
		Play.Load("Menu");
		Play.Frames(1);
		// Splash1 shows first and the overlay has faded in by frame 51. Splash2 takes over by
		// frame 161, and by frame 321 the splash is off and showSplash is false.
		Assert.True(Shown("SplashCanvas/Splash1"));
		Assert.False(Shown("SplashCanvas/Splash2"));
		Play.Frames(50);
		Assert.Equal(0f, Play.Get<RawImage>("SplashCanvas/Overlay").color.a, 2);
		Play.Frames(110);
		Assert.False(Shown("SplashCanvas/Splash1"));
		Assert.True(Shown("SplashCanvas/Splash2"));
		Play.Frames(160);
		Assert.False(Shown("SplashCanvas/Overlay"));
		Assert.False(Play.Get<Image>("SplashCanvas/Background").enabled);
		Assert.False(MenuSplashManager.instance.showSplash);
	}

	[Fact]
	public void AnyKeySkipsToTheNextSplashAndTheSplashIsNotShownAgain()
	{
		Play.Load("Menu");
		Play.Frames(10);
		// One key press jumps to the second splash with the overlay nearly opaque, and a second
		// press ends the splash.
		Play.Hold(1, "Space");
		Assert.False(Shown("SplashCanvas/Splash1"));
		Assert.True(Shown("SplashCanvas/Splash2"));
		Assert.InRange(Play.Get<RawImage>("SplashCanvas/Overlay").color.a, 0.95f, 1f);
		Play.Frames(1);
		Play.Hold(1, "Use");
		Assert.False(Shown("SplashCanvas/Overlay"));

		// After a round trip to Level and back, the splash stays off and only one
		// MenuSplashManager and one LevelManager exist.
		Play.Get<MenuSceneScript>("[MainMenu]").LoadLevel("Level");
		Play.Frames(170);
		Play.Get<GameClass>("MainGameObject").LoadLevel("Menu");
		Play.Frames(60);
		Assert.False(Shown("SplashCanvas/Splash1"));
		Assert.False(Shown("SplashCanvas/Overlay"));
		Assert.Equal(1, Count<MenuSplashManager>());
		Assert.Equal(1, Count<LevelManager>());
		Assert.Null(Play.Find("CheckForMenuSplash"));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void StartGameFadesOutLoadsTheLevelAndStandsThePlayerOnTheFloor()
	{
		Play.Load("Menu");
		MenuSceneScript menu = Play.Get<MenuSceneScript>("[MainMenu]");
		menu.LoadLevel("Level");
		// LoadLevel hides the menu panel and locks the cursor at once, and then the fade begins.
		Assert.False(Play.Find("[MainMenu]/MainMenuPanel").activeSelf);
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
		Play.Frames(75);
		// At frame 75 the music volume is about 0.5 and the overlay intensity about 0.6.
		Assert.InRange(Play.Get<AudioSource>("[MainMenu]/MenuMusic").volume, 0.45f, 0.55f);
		Assert.InRange(Play.Get<ScreenOverlayCS>("[MainMenu]/MenuCamera").intensity, 0.55f, 0.65f);
		Play.Frames(78);
		// By frame 153 the loading UI is up while Menu is still loaded, and Level follows within
		// 10 frames.
		Assert.True(Play.Find("LevelManager/LoadingUI").activeSelf);
		Assert.Equal("Menu", PlayerLoop.loadedLevel);
		Play.Frames(10);
		Assert.Equal("Level", PlayerLoop.loadedLevel);
		Assert.False(Play.Find("LevelManager/LoadingUI").activeSelf);
		Assert.Null(Play.Find("CheckForMenuSplash"));
		Assert.Null(Play.Find("LevelLoader"));
		Assert.Equal(1, Count<LevelManager>());
		Assert.Equal(1, Count<MenuSplashManager>());
		Play.Frames(5);
		Assert.Equal(1f, Play.Find("Player").transform.position.y, 3);
		Assert.True(Play.Get<PlayerMotor>("Player").isGrounded);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void ExitQuitsAndEndsTheExample()
	{
		Play.Load("Menu");
		PlayerLoop.Reset();
		TextWriter output = System.Console.Out;
		StringWriter printed = new StringWriter();
		try
		{
			// Main reads its commands from standard input, so a script is fed through
			// Console.SetIn and the printout is captured.
			System.Console.SetIn(new StringReader("send [MainMenu] ExitGame\n5\n"));
			System.Console.SetOut(printed);
			Assert.Equal(0, Program.Main(new string[0]));
		}
		finally
		{
			// Standard output is restored even on failure, because Console is shared by every
			// later test.
			System.Console.SetOut(output);
		}
		Assert.True(PlayerLoop.quitRequested);
		Assert.Equal(1, PlayerLoop.frameCount);
		Assert.Contains("level Menu", printed.ToString());
	}

	[Fact]
	public void OptionsLoadFromTheSaveShowOnTheSlidersAndWriteBack()
	{
		Play.Load("Menu");
		Play.Frames(1);
		Assert.True(File.Exists(Play.OptionsFile));
		Assert.Equal(1f, GameOptions.SearchSlider("Mouse Sensitivity").value);

		// A saved sensitivity of 1.5 in a range of 0 to 2 shows as 0.75 on the slider, and a
		// slider value of 0.25 writes back as 0.5.
		GameOptionSlider saved = new GameOptionSlider { enabled = true, name = "Mouse Sensitivity", min = 0, max = 2, value = 1.5f };
		SaveLoad.Save(new SaveData { gameOptionsSlider = new[] { saved } });
		Play.Get<GameOptionsScript>("GameOptions").LoadLastChanges();
		// Turning the panel off and on makes its options read the reloaded values.
		Play.Find("[MainMenu]/OptionsMenuPanel").SetActive(false);
		Play.Find("[MainMenu]/OptionsMenuPanel").SetActive(true);
		Slider slider = Play.Get<Slider>("[MainMenu]/OptionsMenuPanel/MouseSensitivitySlider");
		Assert.Equal(0.75f, slider.value);

		slider.value = 0.25f;
		Play.Frames(1);
		Assert.Equal(0.5f, GameOptions.SearchSlider("Mouse Sensitivity").value);
		Play.Get<GameOptionsScript>("GameOptions").ApplyChanges();
		Assert.Equal(0.5f, SaveLoad.Load().gameOptionsSlider[0].value);

		slider.value = 1f;
		Play.Frames(1);
		// LoadLastChanges drops the unapplied value of 1 and restores the last applied 0.5.
		Play.Get<GameOptionsScript>("GameOptions").LoadLastChanges();
		Assert.Equal(0.5f, GameOptions.SearchSlider("Mouse Sensitivity").value);
	}

	[Fact]
	public void AnOptionNameThatMatchesNothingLogsAnError()
	{
		Play.Load("Menu");
		GameObject go = new GameObject("Unknown");
		// The object stays inactive while its components are set up, so the option script already
		// has its name when activation runs it.
		go.SetActive(false);
		go.AddComponent<Slider>();
		SingleOptionScript option = go.AddComponent<SingleOptionScript>();
		option.typeOfOption = SingleOptionScript.Type.Slider;
		option.nameOfOption = "Brightness";
		go.SetActive(true);
		Assert.Contains("Couldn't find option. Check option name.", PlayerLoop.errors);
	}

	static Material GammaMaterial(GammaCorrectionScript gamma)
	{
		// The material field is private, so it is read by reflection.
		return (Material)typeof(GammaCorrectionScript).GetField("_gammaMaterial", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gamma);
	}

	[Fact]
	public void GammaFollowsTheOptionEachRenderedFrameAndDisablesItselfWithoutAShader()
	{
		Play.Load("Level");
		GammaCorrectionScript gamma = Play.Get<GammaCorrectionScript>("Player/Camera");
		GameOptions.SearchSlider("Gamma Correction").value = 1.6f;
		Play.Frames(1);
		Assert.Equal(1.6f, GammaMaterial(gamma).GetFloat("_correctionScale"));
		// With the slider disabled, the script's own correction value is used instead.
		GameOptions.SearchSlider("Gamma Correction").enabled = false;
		gamma.correction = 0.7f;
		Play.Frames(1);
		Assert.Equal(0.7f, GammaMaterial(gamma).GetFloat("_correctionScale"));

		// Without a shader the component turns itself off on the next frame.
		gamma.gammaShader = null;
		Play.Frames(1);
		Assert.False(gamma.enabled);
	}
}
