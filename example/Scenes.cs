// The two levels, built in code as the engine's scenes would hold them. Field values are set as
// an inspector would set them; the engine runs Awake after the builder returns.
using System;
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine.UI;
using RAIN.Core;
using RAIN.Navigation.Waypoints;

/// <summary>
/// Builds the game's two levels in code and registers them with PlayerLoop under the names "Menu"
/// and "Level". The Make, Box, Trigger, Sphere and Label helpers create GameObjects with their
/// components and place them, and each builder then sets fields as an inspector would. Level calls
/// its sub-builders in a fixed order: later ones fetch objects made earlier by path or name
/// (Player, Player/Camera, Player/Camera/Torch, MainGameObject/EndGame), so MainGameObject and
/// Player must run before the rest. Options runs in both levels, so each level has its own
/// GameOptions object.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Program boots "Menu" unless its first argument names a level, so that argument has to match
	/// one of these two strings exactly.
	/// </summary>
	public static void Register()
	{
		PlayerLoop.RegisterLevel("Menu", Menu);
		PlayerLoop.RegisterLevel("Level", Level);
	}

	// Building blocks

	public static GameObject Make(string name, Transform parent = null, params Type[] components)
	{
		// The GameObject constructor adds the listed component types in order; with none given,
		// the object has only its transform.
		GameObject go = new GameObject(name, components);
		// worldPositionStays false keeps the local values as they are, so any position set
		// afterwards is relative to the parent. A null parent leaves the object at the root.
		if (parent != null)
			go.transform.SetParent(parent, false);
		return go;
	}

	public static GameObject Make(string name, Transform parent, Vector3 localPosition, params Type[] components)
	{
		GameObject go = Make(name, parent, components);
		// The position is local. Arm at (0.5,1.5,0) under Robot at (-4,0,46) therefore sits at
		// world (-3.5,1.5,46), since Robot is neither rotated nor scaled.
		go.transform.localPosition = localPosition;
		return go;
	}

	/// <summary>A solid box: a BoxCollider scaled to size, centred at position.</summary>
	public static GameObject Box(string name, Transform parent, Vector3 position, Vector3 size)
	{
		GameObject go = Make(name, parent, position, typeof(BoxCollider));
		// The box is sized through the transform's scale, not the collider's size, so the extent
		// equals the size. Floor, size (60,1,140) at (0,-0.5,50), has its top at y 0 and spans z
		// -20..120 and x -30..30.
		go.transform.localScale = size;
		return go;
	}

	/// <summary>A box trigger of that size, centred at position, its collider first.</summary>
	public static GameObject Trigger(string name, Transform parent, Vector3 position, Vector3 size, params Type[] components)
	{
		GameObject go = Make(name, parent, position, typeof(BoxCollider));
		BoxCollider box = go.GetComponent<BoxCollider>();
		box.isTrigger = true;
		// Unlike Box, the transform stays unscaled and the collider itself is sized, so children
		// such as keypad keys keep their own small scale.
		box.size = size;
		// Extra components go on after the collider is set up, which keeps the collider first as
		// the summary says.
		foreach (Type component in components)
			go.AddComponent(component);
		return go;
	}

	/// <summary>A sphere trigger of that radius at position, its collider first.</summary>
	public static GameObject Sphere(string name, Transform parent, Vector3 position, float radius, params Type[] components)
	{
		GameObject go = Make(name, parent, position, typeof(SphereCollider));
		SphereCollider sphere = go.GetComponent<SphereCollider>();
		sphere.isTrigger = true;
		// Used both for interaction ranges of radius 2 and for the small 0.25 path nodes.
		sphere.radius = radius;
		foreach (Type component in components)
			go.AddComponent(component);
		return go;
	}

	public static Text Label(string name, Transform parent, string text = "")
	{
		// Label text defaults to the empty string, as for the HUD labels in MainGameObject.
		Text label = Make(name, parent, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
		label.text = text;
		return label;
	}

	static Button LabelledButton(string name, Transform parent, string text)
	{
		Button button = Make(name, parent, typeof(RectTransform), typeof(Button)).GetComponent<Button>();
		// The caption sits on a child named "Text", so a button's caption path ends in that
		// button's name followed by /Text.
		Label("Text", button.transform, text);
		return button;
	}

	static void Options()
	{
		// Both sliders run 0..2 and start at 1. Their names must match the nameOfOption strings
		// that OptionsPanel gives its sliders.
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
			// The object name drops the spaces ("Gamma Correction" becomes GammaCorrectionSlider),
			// while nameOfOption below keeps the spaced form that GameOptions uses.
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
		// The menu has three parts: the splash canvas, the main menu with its camera and music,
		// and the LevelManager with its loading UI.
		Make("MenuSplashManager", null, typeof(MenuSplashManager));
		// A bare object with no components: only its name is present.
		Make("CheckForMenuSplash");
		Options();

		GameObject splash = Make("SplashCanvas", null, typeof(RectTransform), typeof(FadeImageScript));
		Make("Background", splash.transform, typeof(RectTransform), typeof(Image));
		Make("Splash1", splash.transform, typeof(RectTransform), typeof(RawImage));
		Make("Splash2", splash.transform, typeof(RectTransform), typeof(RawImage));
		// The black Overlay is the last child of the splash canvas.
		Make("Overlay", splash.transform, typeof(RectTransform), typeof(RawImage)).GetComponent<RawImage>().color = Color.black;

		GameObject menu = Make("[MainMenu]", null, typeof(MenuSceneScript));
		MenuSceneScript scene = menu.GetComponent<MenuSceneScript>();
		GameObject music = Make("MenuMusic", menu.transform, typeof(AudioSource));
		AudioSource musicSource = music.GetComponent<AudioSource>();
		musicSource.clip = Resources.Load<AudioClip>("[ AUDIO ]/Music/Menu");
		// The menu music loops at full volume and is handed to the scene script as a GameObject,
		// not as the AudioSource.
		musicSource.loop = true;
		musicSource.volume = 1f;
		scene.mainMenuMusicObject = music;
		// The showcase camera turns about this point, 10 units ahead of the menu root.
		GameObject pivot = Make("ShowcasePoint", menu.transform, new Vector3(0, 0, 10));
		GameObject camera = Make("MenuCamera", menu.transform, new Vector3(0, 2, 0), typeof(Camera), typeof(ScreenOverlayCS), typeof(GammaCorrectionScript), typeof(showcasecam));
		camera.tag = "MainCamera";
		// Overlay intensity starts at 0, so ScreenPrinter reports 0 for it until something changes
		// it.
		camera.GetComponent<ScreenOverlayCS>().intensity = 0f;
		// A fresh Shader with only its name set stands in for the gamma shader, on this camera and
		// on the player camera alike.
		camera.GetComponent<GammaCorrectionScript>().gammaShader = new Shader { name = "Gamma" };
		camera.GetComponent<showcasecam>().rotationPoint = pivot.transform;
		scene.mainCamera = camera;
		GameObject panel = Make("MainMenuPanel", menu.transform, typeof(RectTransform));
		LabelledButton("StartGameButton", panel.transform, "New Game");
		LabelledButton("OptionsButton", panel.transform, "Options");
		LabelledButton("ExitButton", panel.transform, "Exit");
		// Only the main panel becomes uiCanvas; the options panel made next is a sibling that no
		// field here refers to.
		scene.uiCanvas = panel;
		OptionsPanel("OptionsMenuPanel", menu.transform);

		GameObject manager = Make("LevelManager", null, typeof(LevelManager));
		GameObject loading = Make("LoadingUI", manager.transform, typeof(RectTransform));
		Label("LoadingText", loading.transform, "Loading...");
		Make("LoadingIcon", loading.transform, typeof(RectTransform), typeof(RawImage), typeof(UIRotatingImage));
		// The loading UI, with its text and rotating icon, is a child of LevelManager and is
		// assigned to its loadingUI field.
		manager.GetComponent<LevelManager>().loadingUI = loading;
	}

	// The level

	static void Level()
	{
		// The call order matters: walls first, then MainGameObject and Player, which the later
		// builders look up.
		Options();
		// The floor and the four outer walls enclose x -30..30 and z -20..120. Each wall is 1
		// thick, e.g. WallWest spans x -31..-30.
		Box("Floor", null, new Vector3(0, -0.5f, 50), new Vector3(60, 1, 140));
		Box("WallWest", null, new Vector3(-30.5f, 2, 50), new Vector3(1, 4, 140));
		Box("WallEast", null, new Vector3(30.5f, 2, 50), new Vector3(1, 4, 140));
		Box("WallSouth", null, new Vector3(0, 2, -20.5f), new Vector3(60, 4, 1));
		Box("WallNorth", null, new Vector3(0, 2, 120.5f), new Vector3(60, 4, 1));
		MainGameObject();
		Player();
		RainEnemyWorld();
		MagneticFieldWorld();
		ItemsWorld();
		WorldObjects();
		EnemyWorld();
		MovementWorld();
	}

	// The world along the walking line, z 42..80: doors, the objective computer and its
	// keypad (which wins the game), a lift, a switch driving a sound switch, a lever with magnetic
	// fields, an energy station, a clean-up trigger, ambience, motion and a state-machine action.
	static void WorldObjects()
	{
		AudioImmovableScript Sound(Transform parent, string clip)
		{
			// Each Sound child plays a single clip loaded from the SFX folder under the given
			// sub-path.
			AudioImmovableScript sound = Make("Sound", parent, typeof(AudioImmovableScript)).GetComponent<AudioImmovableScript>();
			sound.audioClips = new[] { Resources.Load<AudioClip>("[ AUDIO ]/SFX/" + clip) };
			return sound;
		}

		// The door trigger is 4x3x2 centred at z 44, so it spans z 43..45. Its two panels are
		// plain children at x ±0.75.
		GameObject door = Trigger("SlidingDoor", null, new Vector3(0, 1.5f, 44), new Vector3(4, 3, 2), typeof(AudioSource), typeof(OpenDoor));
		OpenDoor openDoor = door.GetComponent<OpenDoor>();
		openDoor.whichWay = OpenDoor.WhichWay.DoubleRightLeft;
		openDoor.doubleDoor = true;
		openDoor.howFarOpen = 1.5f;
		openDoor.howLongOpened = 1f;
		Make("PanelLeft", door.transform, new Vector3(-0.75f, 0, 0));
		Make("PanelRight", door.transform, new Vector3(0.75f, 0, 0));
		// The Hatch trigger spans z 47..50 and opens upward.
		GameObject hatch = Trigger("Hatch", null, new Vector3(0, 1.5f, 48.5f), new Vector3(4, 3, 3), typeof(OpenDoorScript));
		hatch.GetComponent<OpenDoorScript>().whichWay = OpenDoorScript.WhichWay.Up;
		// The chained assignment sets both the open and the close speed to 3.
		hatch.GetComponent<OpenDoorScript>().howFastOpen = hatch.GetComponent<OpenDoorScript>().howFastClose = 3;
		Make("Panel", hatch.transform);

		// The keypad reacts within a sphere of radius 2 around (0,1.6,57.5).
		GameObject keypadObject = Sphere("Keypad", null, new Vector3(0, 1.6f, 57.5f), 2f, typeof(Keypad));
		Label("KeypadText", Make("KeypadField", keypadObject.transform, new Vector3(0, 0.2f, 0)).transform);
		string[] keys = { "1", "2", "3", "4", "5", "6", "7", "8", "9", "Decline", "0", "Accept" };
		for (int i = 0; i < keys.Length; i++)
			Trigger(keys[i], keypadObject.transform, new Vector3(0.06f * (i % 3 - 1), -0.06f * (i / 3), 0), Vector3.one * 0.05f, typeof(KeypadButtons));
		Keypad keypad = keypadObject.GetComponent<Keypad>();
		keypad.isRandom = true;
		// The ExitLock light is created inline as the one object the keypad switches off.
		keypad.objectsToSwitchOff = new[] { Make("ExitLock", null, new Vector3(0, 2.5f, 59), typeof(Light)) };
		// EndGame already exists under MainGameObject because MainGameObject runs earlier in
		// Level.
		keypad.objectsToSwitchOn = new[] { PlayerLoop.Find("MainGameObject/EndGame") };

		GameObject computer = Trigger("Computer", null, new Vector3(0, 1, 53), new Vector3(3, 2, 2), typeof(ObjectiveComputer));
		Label("Screen", computer.transform);
		GameObject computerLight = Make("ComputerLight", computer.transform, typeof(Light));
		// The computer light starts inactive; the computer switches it on.
		computerLight.SetActive(false);
		computer.GetComponent<ObjectiveComputer>().objectsToSwitchOn = new[] { computerLight };
		// An empty array, not null, is given for the objects to switch off.
		computer.GetComponent<ObjectiveComputer>().objectsToSwitchOff = new GameObject[0];
		computer.GetComponent<ObjectiveComputer>().keypad = keypadObject;
		// The sign's TextMesh text is reported by ScreenPrinter only while its renderer, if any,
		// is enabled.
		Make("Sign", null, new Vector3(3, 2, 52), typeof(TextMesh), typeof(FaceCamera)).GetComponent<TextMesh>().text = "Computer, then keypad";

		GameObject lift = Make("Lift", null, new Vector3(0, 0, 63.5f));
		GameObject floor = Box("LiftFloor", lift.transform, Vector3.zero, new Vector3(3, 0.2f, 3));
		// LiftFloor is both the collider the player stands on and the object the lift script
		// moves.
		floor.AddComponent<LiftScript>().lift = floor;
		// Both buttons have interaction spheres of radius 2, 1 unit apart in height, so their
		// ranges overlap. Only the up button sets upper.
		Sphere("LiftButtonUp", lift.transform, new Vector3(0.5f, 1.5f, 1.3f), 2f, typeof(LiftControls)).GetComponent<LiftControls>().upper = true;
		Sphere("LiftButtonDown", lift.transform, new Vector3(0.5f, 2.5f, 1.3f), 2f, typeof(LiftControls));
		// The fan turns at (0,30,0) through MC_AutoRotate.
		Make("Fan", null, new Vector3(-4, 3, 60), typeof(MC_AutoRotate)).GetComponent<MC_AutoRotate>().rotation = new Vector3(0, 30, 0);

		GameObject machineSound = Make("MachineSound", null, new Vector3(3, 0.5f, 69), typeof(SoundSwitchAdditionalScript));
		SoundSwitchAdditionalScript soundSwitch = machineSound.GetComponent<SoundSwitchAdditionalScript>();
		// The sound switch starts in its End state, with start, loop and end sounds all enabled
		// and loaded from the Machine locations below.
		soundSwitch.audioStartState = SoundSwitchAdditionalScript.AudioStartState.End;
		soundSwitch.startingSound = soundSwitch.loopingSound = soundSwitch.endingSound = true;
		soundSwitch.startingSoundLocation = "Machine/MachineStart";
		soundSwitch.loopingSoundLocation = "Machine/MachineLoop";
		soundSwitch.endingSoundLocation = "Machine/MachineEnd";
		GameObject machine = Make("Machine", null, new Vector3(3, 0.5f, 69), typeof(SoundSwitchScript));
		// Machine sits at the same point as its sound object and reaches it through audioSource,
		// which holds the GameObject.
		machine.GetComponent<SoundSwitchScript>().audioSource = machineSound;
		SwitchAnimationScript switchScript = Sphere("Switch", null, new Vector3(0.5f, 1.5f, 68.5f), 2f, typeof(SwitchAnimationScript)).GetComponent<SwitchAnimationScript>();
		switchScript.isLoopable = switchScript.switchable = true;
		// The clips are bare AnimationClips carrying only a name and, for on and off, a length of
		// 0.5; SwitchHum has no length set.
		switchScript.startAnimationClip = new AnimationClip { name = "SwitchOn", length = 0.5f };
		switchScript.loopableAnimationClip = new AnimationClip { name = "SwitchHum" };
		switchScript.endAnimationClip = new AnimationClip { name = "SwitchOff", length = 0.5f };
		switchScript.startObjectsToSwitchOff = switchScript.endObjectsToSwitchOn = new GameObject[0];
		// Each chained line assigns a single array instance to two fields, so
		// startObjectsToSwitchOn and endObjectsToSwitchOff share one array holding Machine, and
		// the other two fields share one empty array.
		switchScript.startObjectsToSwitchOn = switchScript.endObjectsToSwitchOff = new[] { machine };

		// A static setting, assigned here before the lever's fields are built.
		StaticVariables.magneticFieldProbability = 50f;
		GameObject[] fields = new GameObject[2];
		for (int i = 0; i < fields.Length; i++)
		{
			// The two fields sit at x -6 and 6, z 72, each a 2x2x2 trigger tagged MagneticField.
			fields[i] = Trigger("MagneticField" + (i + 1), null, new Vector3(i == 0 ? -6 : 6, 1, 72), new Vector3(2, 2, 2), typeof(MeshRenderer), typeof(MagneticField));
			fields[i].tag = "MagneticField";
			// The chain sets the collider's enabled to false and then the renderer's to that same
			// false, so both fields start hidden and without collision.
			fields[i].GetComponent<Renderer>().enabled = fields[i].GetComponent<Collider>().enabled = false;
		}
		// The lever at x -3 holds both fields; the energy station sits opposite at x 3. Each has
		// its own Sound child.
		GameObject lever = Make("Lever", null, new Vector3(-3, 1, 72), typeof(LeverObjective));
		lever.GetComponent<LeverObjective>().magneticFields = fields;
		Sound(lever.transform, "Enviro/Lever/Lever");
		Sound(Make("EnergyStation", null, new Vector3(3, 1, 72), typeof(EnergyStation)).transform, "Enviro/EnergyStation/Switch");

		Make("Rubble", null, new Vector3(3, 0.5f, 78));
		Trigger("RubbleTrigger", null, new Vector3(0, 1, 77), new Vector3(4, 2, 2), typeof(destroyOnTriggerEnter))
			.GetComponent<destroyOnTriggerEnter>().objectsToDelete.Add(PlayerLoop.Find("Rubble"));

		// Ambience hangs under Player, so it moves with the player.
		GameObject ambience = Make("Ambience", PlayerLoop.Find("Player").transform, typeof(AudioAmbientScript));
		ambience.GetComponent<AudioAmbientScript>().ambientAudioSource = Make("Source", ambience.transform, typeof(AudioSource));

		// A state-machine action entered on its owner as PlayMaker would: the arm mixes into the wave.
		GameObject robot = Make("Robot", null, new Vector3(-4, 0, 46), typeof(Animation));
		// Arm is the transform the Wave animation's mixing is limited to below.
		Make("Arm", robot.transform, new Vector3(0.5f, 1.5f, 0));
		robot.GetComponent<Animation>().AddClip(new AnimationClip { name = "Wave" }, "Wave");
		// The action gets an Fsm owned by the robot, so its owner-default target resolves to the
		// robot.
		AddMixingTransform mix = new AddMixingTransform { Fsm = new Fsm(robot) };
		// Reset runs first, so the field values set after it are not replaced by its defaults.
		mix.Reset();
		mix.gameObject = new FsmOwnerDefault();
		mix.animationName = "Wave";
		mix.transform = "Arm";
		// OnEnter is called directly, as PlayMaker would on entering the state. The log then lists
		// the mixing transforms recorded for Wave, expected to be Arm.
		mix.OnEnter();
		Debug.Log("Robot: Wave mixes " + string.Join(",", PlayerLoop.MixingOf(robot.GetComponent<Animation>()["Wave"]).ConvertAll(t => t.name)));
	}

	/// <summary>The path-node enemy at z 100..116 behind a wall, its path nodes, the player's node trigger and the music.</summary>
	static void EnemyWorld()
	{
		// G at z 100 lies south of the wall; A, B and C are at z 106 and D, E and F at z 116.
		// EnemyWall spans x -12..12 at z 110.5..111.5, so A and F at x -15 and C and D at x 15 lie
		// beyond its ends.
		foreach (var (name, x, z) in new[] { ("G", 0, 100), ("A", -15, 106), ("B", 0, 106), ("C", 15, 106), ("D", 15, 116), ("E", 0, 116), ("F", -15, 116) })
		{
			// The small node spheres are tagged PathNode.
			Sphere("PathNode" + name, null, new Vector3(x, 0.75f, z), 0.25f, typeof(PathNode)).tag = "PathNode";
		}
		Box("EnemyWall", null, new Vector3(0, 2, 111), new Vector3(24, 4, 1));

		// The enemy starts on node E's x and z.
		GameObject enemy = Make("PathEnemy", null, new Vector3(0, 0, 116), typeof(NavMeshAgent), typeof(Animator), typeof(BoxCollider), typeof(MeshRenderer), typeof(AIMovement));
		enemy.tag = "Enemy";
		// A yaw of 180 turns it to face south, toward the wall and the player.
		enemy.transform.rotation = Quaternion.Euler(0, 180, 0);
		enemy.GetComponent<BoxCollider>().center = new Vector3(0, 1, 0);
		// The collider's centre at y 1 and height 2 make it span y 0..2 above the enemy's feet.
		enemy.GetComponent<BoxCollider>().size = new Vector3(1, 2, 1);
		Make("Feet", enemy.transform, typeof(AudioMovableScript)).GetComponent<AudioMovableScript>().audioSourceEnum = AudioMovableScript.AudioSourceEnum.EnemyFeet;
		Make("EnemyGeneral", enemy.transform, typeof(AudioMovableScript)).GetComponent<AudioMovableScript>().audioSourceEnum = AudioMovableScript.AudioSourceEnum.EnemyGeneral;
		// The sight trigger has radius 9, centred 1.5 up.
		Sphere("Sight", enemy.transform, new Vector3(0, 1.5f, 0), 9, typeof(AISight));

		// GameObject.Find looks the object up by name, and Player exists because Player ran first.
		Transform player = GameObject.Find("Player").transform;
		// Wide, since rays that start outside a trigger stop at it: rays toward the player should start inside.
		Sphere("WaypointTrigger", player, Vector3.zero, 40, typeof(PlayerWaypointTriggerCollider));
		MusicScript music = Make("Music", player, typeof(MusicScript)).GetComponent<MusicScript>();
		music.firstAudioSource = Make("SituationMusic", music.transform, typeof(AudioSource));
		music.secondAudioSource = Make("PresenceMusic", music.transform, typeof(AudioSource));
		music.noOfPresenceClips = 1;
		// One clip each is declared for presence and situation music.
		music.noOfSituationClips = 1;

		// The SituationMusicTrigger is 10 wide and sits across the line at z 83.
		Trigger("SituationMusicTrigger", null, new Vector3(0, 1, 83), new Vector3(10, 2, 1), typeof(SituationMusicTrigger));
	}

	// Near the start: a wall on the right (leaning right is blocked from x 1.2 on) and, on the
	// left, a 0.3 step (x -3..-4) up to a 0.6 ledge whose far edge at x -6 drops back to the floor.
	static void MovementWorld()
	{
		// LeanWall spans x 2..2.5 and z -2..4.
		Box("LeanWall", null, new Vector3(2.25f, 1.5f, 1), new Vector3(0.5f, 3, 6));
		// The step's top is at y 0.3; the ledge spans x -4..-6 with its top at y 0.6.
		Box("Step", null, new Vector3(-3.5f, 0.15f, 1), new Vector3(1, 0.3f, 6));
		Box("Ledge", null, new Vector3(-5, 0.3f, 1), new Vector3(2, 0.6f, 6));

		GameObject camera = PlayerLoop.Find("Player/Camera");
		ObjectSwinging swinging = camera.GetComponent<ObjectSwinging>();
		// Each movement state gets its own swing speed and its vertical and horizontal amplitudes;
		// standing swings slowest and has no horizontal swing.
		swinging.walkSwinging = new ObjectSwinging.SwingingVariables { howFast = 4, howHighVertical = 0.05f, howWideHorizontal = 0.04f };
		swinging.sprintSwinging = new ObjectSwinging.SwingingVariables { howFast = 6, howHighVertical = 0.08f, howWideHorizontal = 0.06f };
		swinging.crouchSwinging = new ObjectSwinging.SwingingVariables { howFast = 2, howHighVertical = 0.03f, howWideHorizontal = 0.02f };
		swinging.standingSwinging = new ObjectSwinging.SwingingVariables { howFast = 0.25f, howHighVertical = 0.01f, howWideHorizontal = 0 };
		// Over one cycle the vertical curve runs from 0 to -1 and the horizontal from 0 to 1,
		// while the idle curve rises to 1 at 0.5 and falls back to 0.
		swinging.VerticalSwinging = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, -1));
		swinging.HorizontalSwinging = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		swinging.IdleSwinging = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
		PlayerLeaning leaning = camera.GetComponent<PlayerLeaning>();
		leaning.howFarLeans = 0.5f;
		leaning.howFastLeans = 0.4f;
		// Leaning moves the camera up to 0.5 sideways at speed 0.4 and tilts it by 8 degrees.
		leaning.deflectionAngle = 8;
	}

	static void MainGameObject()
	{
		// GameClass sits on the root, and each UI group below is assigned to one of its fields.
		GameObject main = Make("MainGameObject", null, typeof(GameClass));
		GameClass game = main.GetComponent<GameClass>();

		GameObject information = Make("[UIInformation]", main.transform, typeof(RectTransform));
		// The five HUD labels are named by these strings and start with empty text.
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
			LabelledButton("LogButton" + i, left.transform, "").interactable = false;
		Make("Scrollbar", left.transform, typeof(RectTransform), typeof(Scrollbar));
		// The log canvas starts inactive.
		logs.SetActive(false);
		game.UICanvas = logs;

		GameObject escape = Make("[EscapeMenu]", main.transform, typeof(RectTransform));
		GameObject mainPanel = Make("MainMenuPanel", escape.transform, typeof(RectTransform));
		LabelledButton("ContinueGameButton", mainPanel.transform, "Continue");
		LabelledButton("OptionsButton", mainPanel.transform, "Options");
		LabelledButton("MainMenuButton", mainPanel.transform, "Main menu");
		// The death text and the escape options panel start inactive inside an escape menu that is
		// itself inactive.
		Label("You_Died_Text", mainPanel.transform, "You died").gameObject.SetActive(false);
		OptionsPanel("OptionsMenuPanel", escape.transform).SetActive(false);
		escape.SetActive(false);
		game.UIEscapeMenu = escape;

		GameObject end = Make("EndGame", main.transform, typeof(RectTransform), typeof(EndGameScript));
		Label("EndText", end.transform, "The end");
		// EndGame starts inactive; the keypad built in WorldObjects lists it among the objects it
		// switches on.
		end.SetActive(false);
		game.EndGameScript = end;
	}

	static void Player()
	{
		// Player stands at y 1. Its tag is what RainActionRunner searches for, while EnemyWorld
		// finds it by name.
		GameObject player = Make("Player", null, new Vector3(0, 1, 0), typeof(CharacterController), typeof(PlayerMotor), typeof(PlayerScript),
			typeof(PlayerInputController), typeof(PlayerInventoryScript), typeof(PlayerEffects), typeof(MouseLook));
		player.tag = "Player";
		// The body's MouseLook takes the X axis and the camera's takes the Y axis, so yaw turns
		// the body and pitch tilts only the camera.
		player.GetComponent<MouseLook>().axes = MouseLook.RotationAxes.MouseX;

		AudioMovableScript.AudioSourceEnum[] sounds =
		{
			AudioMovableScript.AudioSourceEnum.Feet, AudioMovableScript.AudioSourceEnum.PlayerGeneral,
			AudioMovableScript.AudioSourceEnum.PlayerHeart, AudioMovableScript.AudioSourceEnum.PlayerHandItem,
		};
		foreach (AudioMovableScript.AudioSourceEnum sound in sounds)
			Make(sound.ToString(), player.transform, typeof(AudioMovableScript)).GetComponent<AudioMovableScript>().audioSourceEnum = sound;

		// The camera carries four ScreenOverlayCS and two ContrastEnhance components.
		// ScreenPrinter keys effects by their index, so each duplicate gets its own line.
		GameObject camera = Make("Camera", player.transform, new Vector3(0, 0.8f, 0), typeof(Camera), typeof(MouseLook), typeof(ObjectSwinging), typeof(PlayerLeaning), typeof(MotionBlur),
			typeof(ScreenOverlayCS), typeof(ScreenOverlayCS), typeof(ScreenOverlayCS), typeof(ScreenOverlayCS), typeof(ContrastEnhance), typeof(ContrastEnhance), typeof(GammaCorrectionScript));
		camera.tag = "MainCamera";
		camera.GetComponent<MouseLook>().axes = MouseLook.RotationAxes.MouseY;
		camera.GetComponent<GammaCorrectionScript>().gammaShader = new Shader { name = "Gamma" };

		// The torch rides on the camera, so it follows the pitch, and the PlayerScript's Torch
		// field is set to it.
		GameObject torch = Make("Torch", camera.transform, new Vector3(0.3f, -0.2f, 0.2f), typeof(Light), typeof(TorchScript));
		player.GetComponent<PlayerScript>().Torch = torch;
	}

	// The RAIN enemy on the east and west sides, its waypoints behind walls, and the crouching box

	static void RainEnemyWorld()
	{
		// Walls close both sides off, so no waypoint is in sight from the middle or the north.
		foreach (float side in new[] { 1f, -1f })
		{
			// Each side wall is 1 thick at x ±12.5 (e.g. 12..13) and runs z -20..60.
			Box(side > 0 ? "RainWallEast" : "RainWallWest", null, new Vector3(12.5f * side, 2, 20), new Vector3(1, 4, 80));
			// Each north wall lies at z 59..60 and spans |x| 13..29.
			Box(side > 0 ? "RainWallNorthEast" : "RainWallNorthWest", null, new Vector3(21 * side, 2, 59.5f), new Vector3(16, 4, 1));
		}
		// A ring of four with a spur at its north-east corner.
		WaypointSet set = Make("WaypointRig", null, typeof(WaypointRig), typeof(AISetWaypointRig)).GetComponent<WaypointRig>().WaypointSet;
		foreach (Vector3 point in new[] { new Vector3(20, 0, -10), new Vector3(20, 0, 30), new Vector3(-20, 0, 30), new Vector3(-20, 0, -10), new Vector3(26, 0, 50) })
			set.AddWaypoint(point);
		for (int i = 0; i < 4; i++)
			set.AddConnection(i, (i + 1) % 4);
		// The spur joins waypoint 1, (20,0,30), to waypoint 4, (26,0,50).
		set.AddConnection(1, 4);

		// The enemy starts at waypoint 4's x and z.
		GameObject enemy = Make("Enemy(RAIN)", null, new Vector3(26, 2.75f, 50), typeof(Rigidbody), typeof(AIEnemyBehaviour));
		AIEnemyBehaviour behaviour = enemy.GetComponent<AIEnemyBehaviour>();
		behaviour.creature = Make("Creature", enemy.transform, typeof(Animator), typeof(MeshRenderer));
		behaviour.aiRig = Make("AI", enemy.transform, typeof(AIRig), typeof(RainActionRunner));
		behaviour.aiRig.GetComponent<RainActionRunner>().detectItem = "phantarukIsClose";
		// Every frame, RainActionRunner writes the Player into phantarukIsClose while it is within
		// 10 of the AI's body, and null otherwise.
		behaviour.aiRig.GetComponent<RainActionRunner>().detectRange = 10;
		foreach (AudioMovableScript.AudioSourceEnum sound in new[] { AudioMovableScript.AudioSourceEnum.EnemyFeet, AudioMovableScript.AudioSourceEnum.EnemyGeneral, AudioMovableScript.AudioSourceEnum.EnemyHandItem })
			Make(sound.ToString(), enemy.transform, typeof(AudioMovableScript)).GetComponent<AudioMovableScript>().audioSourceEnum = sound;

		// The crouching box is a 3x2x4 trigger on the west side, near the south end.
		Trigger("CrouchingBox", null, new Vector3(-6.5f, 1.1f, -8), new Vector3(3, 2, 4), typeof(CrouchingBoxScript));
	}

	// Effects at rest as the inspector leaves them, and a magnetic field across the walking line
	static void MagneticFieldWorld()
	{
		GameObject camera = PlayerLoop.Find("Player/Camera");
		// Motion blur and all four overlays start at 0, so ScreenPrinter reports them as 0 at
		// load.
		camera.GetComponent<MotionBlur>().blurAmount = 0f;
		foreach (ScreenOverlayCS overlay in camera.GetComponents<ScreenOverlayCS>())
			overlay.intensity = 0f;
		// This field spans x -3..3 and z 10..14. Unlike the lever's fields, its renderer and
		// collider stay enabled.
		Trigger("MagneticField", null, new Vector3(0, 1.5f, 12), new Vector3(6, 3, 4), typeof(MeshRenderer), typeof(MagneticField)).tag = "MagneticField";
	}

	// Torch settings, pickups along z 16..42 (the objectives at z 30 and 41.5), logs, a UV decal, a notice text and the spare batteries.
	static void ItemsWorld()
	{
		GameObject Pickup(string name, string tag, string id, Vector3 position)
		{
			// Every pickup has a radius-2 interaction sphere, a renderer, the pickup script and a
			// sound.
			GameObject go = Sphere(name, null, position, 2f, typeof(MeshRenderer), typeof(PickUpAbleObject), typeof(AudioImmovableScript));
			go.tag = tag;
			// The glow colour is not black, so ScreenPrinter shows these as "shown glowing" while
			// they are visible.
			go.GetComponent<Renderer>().material.SetColor("_MKGlowColor", Color.yellow);
			go.GetComponent<PickUpAbleObject>().PUAO_ID = id;
			go.GetComponent<AudioImmovableScript>().audioClips = new[] { Resources.Load<AudioClip>("[ AUDIO ]/SFX/Items/PickUp") };
			return go;
		}

		TorchScript torch = PlayerLoop.Find("Player/Camera/Torch").GetComponent<TorchScript>();
		torch.uvTorchClass.enabled = true;
		torch.uvTorchClass.range = 6;
		torch.uvTorchClass.spotAngle = 30;
		torch.torchAttackClass.range = 15;
		torch.torchAttackClass.spotAngle = 70;
		// The UV beam is enabled with range 6 and angle 30; the attack beam has range 15, angle 70
		// and intensity 1.
		torch.torchAttackClass.intensity = 1;

		Make("UVDecal", null, new Vector3(3, 1.5f, 17), typeof(MeshRenderer), typeof(UVDecal));
		Pickup("Battery1", "PickupableObject", "battery", new Vector3(-0.5f, 1.5f, 20));
		Pickup("Battery2", "PickupableObject", "battery", new Vector3(0.5f, 1.5f, 20));
		Pickup("Antidote", "PickupableObject", "antidote", new Vector3(-0.5f, 1.5f, 25));
		Pickup("Propranolol", "PickupableObject", "propranolol", new Vector3(0, 1.5f, 25));
		Pickup("Adrenaline", "PickupableObject", "adrenaline", new Vector3(0.5f, 1.5f, 25));
		Pickup("Objective1", "PickupableObject", "objective", new Vector3(-0.5f, 1.5f, 30));
		Pickup("Objective2", "PickupableObject", "objective", new Vector3(0.5f, 1.5f, 30));
		// Objectives from 3 up to howManyObjectives line up at z 41.5, x (i-6)*0.25: i=3 gives
		// -0.75 and i=6 gives 0. When the count is 2 or less, none are added.
		for (int i = 3; i <= StaticVariables.howManyObjectives; i++)
			Pickup("Objective" + i, "PickupableObject", "objective", new Vector3((i - 6) * 0.25f, 1.5f, 41.5f));
		for (int i = 1; i <= 9; i++)
		{
			// Logs are named from "Log [log01]" to "Log [log09]" and spread over x -0.8..0.8. They
			// carry an empty ID and the Log tag.
			GameObject log = Pickup("Log [log0" + i + "]", "Log", "", new Vector3(-1 + i * 0.2f, 1.5f, 35));
			// Each log's text is loaded from the matching asset in the LOGS folder.
			log.AddComponent<LogObject>().logTextObject = Resources.Load<TextAsset>("[ LOGS ]/log0" + i);
		}
		GameObject notice = Make("Notice", null, new Vector3(0, 1.5f, 40), typeof(MeshRenderer), typeof(TextMesh), typeof(TextScript));
		// With its renderer off while active, ScreenPrinter lists the Notice as hidden on load and
		// leaves its TextMesh text out.
		notice.GetComponent<Renderer>().enabled = false;

		for (int i = 1; i <= 4; i++)
			Pickup("SpareBattery" + i, "Battery", "battery", new Vector3(-3, 1, 16 + i * 5));
		for (int i = 1; i <= 2; i++)
			Pickup("EnergyCell" + i, "EnergyCell", "battery", new Vector3(3, 1, 21 + i * 5));
		SpawnBatteriesScript spawn = Make("SpawnBatteries", null, typeof(SpawnBatteriesScript)).GetComponent<SpawnBatteriesScript>();
		spawn.howManyBatteriesSpawn = 1;
		// SpawnBatteriesScript is set to spawn one battery and one energy cell.
		spawn.howManyEnergyCellsSpawn = 1;
	}
}
