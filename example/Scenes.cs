// The two levels, built in code as the engine's scenes would hold them. Field values are set as
// an inspector would set them; the engine runs Awake after the builder returns.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	public static void Register()
	{
		PlayerLoop.RegisterLevel("Menu", Menu);
		PlayerLoop.RegisterLevel("Level", Level);
	}

	// Building blocks

	public static GameObject Make(string name, Transform parent = null, params Type[] components)
	{
		GameObject go = new GameObject(name, components);
		if (parent != null)
			go.transform.SetParent(parent, false);
		return go;
	}

	public static GameObject Make(string name, Transform parent, Vector3 localPosition, params Type[] components)
	{
		GameObject go = Make(name, parent, components);
		go.transform.localPosition = localPosition;
		return go;
	}

	/// <summary>A solid box: a BoxCollider scaled to size, centred at position.</summary>
	public static GameObject Box(string name, Transform parent, Vector3 position, Vector3 size)
	{
		GameObject go = Make(name, parent, position, typeof(BoxCollider));
		go.transform.localScale = size;
		return go;
	}

	public static Text Label(string name, Transform parent, string text = "")
	{
		Text label = Make(name, parent, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
		label.text = text;
		return label;
	}

	static Button LabelledButton(string name, Transform parent, string text)
	{
		Button button = Make(name, parent, typeof(RectTransform), typeof(Button)).GetComponent<Button>();
		Label("Text", button.transform, text);
		return button;
	}

	static void Options()
	{
		GameOptionsScript options = Make("GameOptions", null, typeof(GameOptionsScript)).GetComponent<GameOptionsScript>();
		options.gameOptionsSlider = new[]
		{
			new GameOptionSlider { enabled = true, name = "Gamma Correction", min = 0, max = 2, value = 1 },
			new GameOptionSlider { enabled = true, name = "Mouse Sensitivity", min = 0, max = 2, value = 1 },
		};
	}

	static GameObject OptionsPanel(string name, Transform parent)
	{
		GameObject panel = Make(name, parent, typeof(RectTransform));
		foreach (string option in new[] { "Gamma Correction", "Mouse Sensitivity" })
		{
			GameObject slider = Make(option.Replace(" ", "") + "Slider", panel.transform, typeof(RectTransform), typeof(Slider), typeof(SingleOptionScript));
			SingleOptionScript single = slider.GetComponent<SingleOptionScript>();
			single.typeOfOption = SingleOptionScript.Type.Slider;
			single.nameOfOption = option;
		}
		return panel;
	}

	// The menu

	static void Menu()
	{
		Make("MenuSplashManager", null, typeof(MenuSplashManager));
		Make("CheckForMenuSplash");
		Options();

		GameObject splash = Make("SplashCanvas", null, typeof(RectTransform), typeof(FadeImageScript));
		Make("Background", splash.transform, typeof(RectTransform), typeof(Image));
		Make("Splash1", splash.transform, typeof(RectTransform), typeof(RawImage));
		Make("Splash2", splash.transform, typeof(RectTransform), typeof(RawImage));
		Make("Overlay", splash.transform, typeof(RectTransform), typeof(RawImage)).GetComponent<RawImage>().color = Color.black;

		GameObject menu = Make("[MainMenu]", null, typeof(MenuSceneScript));
		MenuSceneScript scene = menu.GetComponent<MenuSceneScript>();
		GameObject music = Make("MenuMusic", menu.transform, typeof(AudioSource));
		AudioSource musicSource = music.GetComponent<AudioSource>();
		musicSource.clip = Resources.Load<AudioClip>("[ AUDIO ]/Music/Menu");
		musicSource.loop = true;
		musicSource.volume = 1f;
		scene.mainMenuMusicObject = music;
		GameObject pivot = Make("ShowcasePoint", menu.transform, new Vector3(0, 0, 10));
		GameObject camera = Make("MenuCamera", menu.transform, new Vector3(0, 2, 0), typeof(Camera), typeof(ScreenOverlayCS), typeof(GammaCorrectionScript), typeof(showcasecam));
		camera.tag = "MainCamera";
		camera.GetComponent<ScreenOverlayCS>().intensity = 0f;
		camera.GetComponent<GammaCorrectionScript>().gammaShader = new Shader { name = "Gamma" };
		camera.GetComponent<showcasecam>().rotationPoint = pivot.transform;
		scene.mainCamera = camera;
		GameObject panel = Make("MainMenuPanel", menu.transform, typeof(RectTransform));
		LabelledButton("StartGameButton", panel.transform, "New Game");
		LabelledButton("OptionsButton", panel.transform, "Options");
		LabelledButton("ExitButton", panel.transform, "Exit");
		scene.uiCanvas = panel;
		OptionsPanel("OptionsMenuPanel", menu.transform);

		GameObject manager = Make("LevelManager", null, typeof(LevelManager));
		GameObject loading = Make("LoadingUI", manager.transform, typeof(RectTransform));
		Label("LoadingText", loading.transform, "Loading...");
		Make("LoadingIcon", loading.transform, typeof(RectTransform), typeof(RawImage), typeof(UIRotatingImage));
		manager.GetComponent<LevelManager>().loadingUI = loading;
	}

	// The level

	static void Level()
	{
		Options();
		Box("Floor", null, new Vector3(0, -0.5f, 50), new Vector3(60, 1, 140));
		Box("WallWest", null, new Vector3(-30.5f, 2, 50), new Vector3(1, 4, 140));
		Box("WallEast", null, new Vector3(30.5f, 2, 50), new Vector3(1, 4, 140));
		Box("WallSouth", null, new Vector3(0, 2, -20.5f), new Vector3(60, 4, 1));
		Box("WallNorth", null, new Vector3(0, 2, 120.5f), new Vector3(60, 4, 1));
		MainGameObject();
		Player();
		MovementWorld();
	}

	// Near the start: a wall on the right (leaning right is blocked from x 1.2 on) and, on the
	// left, a 0.3 step (x -3..-4) up to a 0.6 ledge whose far edge at x -6 drops back to the floor.
	static void MovementWorld()
	{
		Box("LeanWall", null, new Vector3(2.25f, 1.5f, 1), new Vector3(0.5f, 3, 6));
		Box("Step", null, new Vector3(-3.5f, 0.15f, 1), new Vector3(1, 0.3f, 6));
		Box("Ledge", null, new Vector3(-5, 0.3f, 1), new Vector3(2, 0.6f, 6));

		GameObject camera = PlayerLoop.Find("Player/Camera");
		ObjectSwinging swinging = camera.GetComponent<ObjectSwinging>();
		swinging.walkSwinging = new ObjectSwinging.SwingingVariables { howFast = 4, howHighVertical = 0.05f, howWideHorizontal = 0.04f };
		swinging.sprintSwinging = new ObjectSwinging.SwingingVariables { howFast = 6, howHighVertical = 0.08f, howWideHorizontal = 0.06f };
		swinging.crouchSwinging = new ObjectSwinging.SwingingVariables { howFast = 2, howHighVertical = 0.03f, howWideHorizontal = 0.02f };
		swinging.standingSwinging = new ObjectSwinging.SwingingVariables { howFast = 0.25f, howHighVertical = 0.01f, howWideHorizontal = 0 };
		swinging.VerticalSwinging = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, -1));
		swinging.HorizontalSwinging = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		swinging.IdleSwinging = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
		PlayerLeaning leaning = camera.GetComponent<PlayerLeaning>();
		leaning.howFarLeans = 0.5f;
		leaning.howFastLeans = 0.4f;
		leaning.deflectionAngle = 8;
	}

	static void MainGameObject()
	{
		GameObject main = Make("MainGameObject", null, typeof(GameClass));
		GameClass game = main.GetComponent<GameClass>();

		GameObject information = Make("[UIInformation]", main.transform, typeof(RectTransform));
		foreach (string text in new[] { "HeartbeatRate", "TimeRemaining", "StaminaBoostTime", "StaminaLevelPerc", "ObjectivesCount" })
			Label(text, information.transform);

		GameObject inventory = Make("[UIInventoryCanvas]", main.transform, typeof(RectTransform));
		GameObject bar = Make("Panel", inventory.transform, typeof(RectTransform));
		for (int i = 1; i <= 4; i++)
			LabelledButton("InvButton" + i, bar.transform, "0");
		game.UIInventoryCanvas = inventory;

		GameObject logs = Make("[UICanvas]", main.transform, typeof(RectTransform));
		GameObject logPanel = Make("LogPanel", logs.transform, typeof(RectTransform));
		GameObject right = Make("RightPanel", logPanel.transform, typeof(RectTransform));
		GameObject scroll = Make("ScrollRect", right.transform, typeof(RectTransform), typeof(ScrollRect));
		Label("LogTextArea", scroll.transform);
		GameObject left = Make("LeftPanel", logPanel.transform, typeof(RectTransform));
		for (int i = 1; i <= 7; i++)
			LabelledButton("LogButton" + i, left.transform, "");
		Make("Scrollbar", left.transform, typeof(RectTransform), typeof(Scrollbar));
		logs.SetActive(false);
		game.UICanvas = logs;

		GameObject escape = Make("[EscapeMenu]", main.transform, typeof(RectTransform));
		GameObject mainPanel = Make("MainMenuPanel", escape.transform, typeof(RectTransform));
		LabelledButton("ContinueGameButton", mainPanel.transform, "Continue");
		LabelledButton("OptionsButton", mainPanel.transform, "Options");
		LabelledButton("MainMenuButton", mainPanel.transform, "Main menu");
		Label("You_Died_Text", mainPanel.transform, "You died").gameObject.SetActive(false);
		OptionsPanel("OptionsMenuPanel", escape.transform).SetActive(false);
		escape.SetActive(false);
		game.UIEscapeMenu = escape;

		GameObject end = Make("EndGame", main.transform, typeof(RectTransform), typeof(EndGameScript));
		Label("EndText", end.transform, "The end");
		end.SetActive(false);
		game.EndGameScript = end;
	}

	static void Player()
	{
		GameObject player = Make("Player", null, new Vector3(0, 1, 0), typeof(CharacterController), typeof(PlayerMotor), typeof(PlayerScript),
			typeof(PlayerInputController), typeof(PlayerInventoryScript), typeof(PlayerEffects), typeof(MouseLook));
		player.tag = "Player";
		player.GetComponent<MouseLook>().axes = MouseLook.RotationAxes.MouseX;

		AudioMovableScript.AudioSourceEnum[] sounds =
		{
			AudioMovableScript.AudioSourceEnum.Feet, AudioMovableScript.AudioSourceEnum.PlayerGeneral,
			AudioMovableScript.AudioSourceEnum.PlayerHeart, AudioMovableScript.AudioSourceEnum.PlayerHandItem,
		};
		foreach (AudioMovableScript.AudioSourceEnum sound in sounds)
			Make(sound.ToString(), player.transform, typeof(AudioMovableScript)).GetComponent<AudioMovableScript>().audioSourceEnum = sound;

		GameObject camera = Make("Camera", player.transform, new Vector3(0, 0.8f, 0), typeof(Camera), typeof(MouseLook), typeof(ObjectSwinging), typeof(PlayerLeaning), typeof(MotionBlur),
			typeof(ScreenOverlayCS), typeof(ScreenOverlayCS), typeof(ScreenOverlayCS), typeof(ScreenOverlayCS), typeof(ContrastEnhance), typeof(ContrastEnhance), typeof(GammaCorrectionScript));
		camera.tag = "MainCamera";
		camera.GetComponent<MouseLook>().axes = MouseLook.RotationAxes.MouseY;
		camera.GetComponent<GammaCorrectionScript>().gammaShader = new Shader { name = "Gamma" };

		GameObject torch = Make("Torch", camera.transform, new Vector3(0.3f, -0.2f, 0.2f), typeof(Light), typeof(TorchScript));
		player.GetComponent<PlayerScript>().Torch = torch;
	}
}
