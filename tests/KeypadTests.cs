/*
 * Checks the keypad and the objective computer. Using the pad glides the camera to it and frees
 * the cursor; typed or clicked digits fill its field, a wrong code clears it, and the right one
 * switches objects and shows the end screen. The computer hands out the code only once all nine
 * objectives are held. Load puts the player facing the pad at z 56.7 by default, Type presses one
 * Alpha key per two frames, and Use waits 80 frames for the glide; the instance fields are set by
 * Load because xUnit creates a new instance for each test.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class KeypadTests
{
	Keypad pad;
	PlayerScript player;
	Transform cam;

	void Load(float z = 56.7f, float yaw = 0)
	{
		Play.Load("Level");
		pad = Play.Get<Keypad>("Keypad");
		player = Play.Get<PlayerScript>("Player");
		cam = Play.Find("Player/Camera").transform;
		player.transform.position = new Vector3(0, 1, z);
		player.transform.eulerAngles = new Vector3(0, yaw, 0);
		Play.Frames(2);
	}

	string Field => Play.Get<Text>("Keypad/KeypadField/KeypadText").text;

	void Type(string keys)
	{
		foreach (char c in keys)
		{
			// Each digit is held one frame and followed by a free frame.
			Play.Hold(1, "Alpha" + c);
			Play.Frames(1);
		}
	}

	void Use()
	{
		Play.Hold(1, "Use");
		Play.Frames(80);
	}

	[Fact]
	public void UseGlidesToPadAndItsRandomCodeWinsTheGame()
	{
		Load();
		Assert.True(StaticFunctions.CheckRandomness(int.Parse(pad.code)));
		Play.Hold(1, "Use");
		Assert.True(player.isUsingKeypad);
		Assert.Equal(CursorLockMode.None, Cursor.lockState);
		Assert.True(Cursor.visible);
		Assert.False(cam.GetComponent<ObjectSwinging>().enabled);
		Assert.False(Play.Get<PlayerMotor>("Player").playerMotorCrouching.isEnabled);
		Play.Frames(80);
		// After 80 frames the camera is within 0.001 of (0, 1.6, 57.1).
		Assert.Equal(0, (cam.position - new Vector3(0, 1.6f, 57.1f)).magnitude, 3);
		Type(pad.code);
		Play.Hold(1, "Return");
		Assert.Equal("Accept", Field);
		Assert.True(Play.Find("MainGameObject/EndGame").activeSelf);
		Assert.False(Play.Find("ExitLock").activeSelf);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void NineObjectivesCollectedOnFootGiveTheCodeThatWinsAfterAWrongOne()
	{
		Load(0);
		// Two walks with a stop and a Use after each collect all nine objectives.
		foreach (int frames in new[] { 165, 55 })
		{
			Play.Hold(frames, "Vertical=1");
			Play.Frames(20);
			Play.Hold(1, "Use");
		}
		Assert.Equal("9/9", Hud.Text("ObjectivesCount"));
		Play.Hold(85, "Vertical=1");
		Play.Frames(20);
		string code = Play.Get<Text>("Computer/Screen").text;
		Use();
		Type("1111");
		Play.Hold(1, "Return");
		Play.Frames(1);
		// A wrong code clears the field and leaves the end screen off.
		Assert.Equal("", Field);
		Assert.False(Play.Find("MainGameObject/EndGame").activeSelf);
		Type(code);
		Play.Hold(1, "Return");
		Assert.Equal("The end", Play.Get<Text>("MainGameObject/EndGame/EndText").text);
		Assert.True(Play.Find("MainGameObject/EndGame").activeSelf);
		Play.Frames(1);
		Play.Hold(1, "Escape");
		Assert.Equal(CursorLockMode.None, Cursor.lockState);
	}

	[Theory]
	[InlineData(55.7f, 0, false)]
	[InlineData(56.7f, 90, false)]
	[InlineData(56.7f, 0, true)]
	public void UseIsRefusedOutOfReachOutOfViewOrCrouching(float z, float yaw, bool crouch)
	{
		// Cases: one unit further back, turned 90 degrees away, and crouching in reach.
		Load(z, yaw);
		string[] held = crouch ? new[] { "Crouch" } : new string[0];
		Play.Hold(5, held);
		// Crouch stays held on the frame Use is pressed.
		Play.Hold(1, held.Append("Use").ToArray());
		Assert.False(player.isUsingKeypad);
	}

	[Fact]
	public void ButtonsTakeSixDigitsAWrongCodeClearsAndDeclineGivesControlBackLater()
	{
		Load();
		// A click before the pad is in use is ignored.
		PlayerLoop.Click(Play.Find("Keypad/1"));
		Play.Frames(1);
		Assert.Equal("", Field);
		Use();
		foreach (string key in new[] { "1", "2", "3", "4", "5", "6" })
		{
			PlayerLoop.Click(Play.Find("Keypad/" + key));
			Play.Frames(10);
		}
		Assert.Equal("123456", Field);
		Transform seven = Play.Find("Keypad/7").transform;
		PlayerLoop.Click(seven.gameObject);
		Play.Frames(2);
		// The seventh digit is refused, but the button still moves in within 2 frames and is back
		// at 0 by 7.
		Assert.True(seven.localPosition.z > 0);
		Play.Frames(5);
		Assert.Equal(0, seven.localPosition.z);
		Assert.Equal("123456", Field);
		PlayerLoop.Click(Play.Find("Keypad/Accept"));
		Play.Frames(5);
		Assert.Equal("", Field);
		PlayerLoop.Click(Play.Find("Keypad/Decline"));
		Play.Frames(30);
		// Decline returns the camera to local (0, 0.8, 0) and locks the cursor within 30 frames,
		// but isUsingKeypad stays true until the next 25 have passed.
		Assert.InRange((cam.localPosition - Vector3.up * 0.8f).magnitude, 0f, 0.05f);
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
		Assert.True(player.isUsingKeypad);
		Play.Frames(25);
		Assert.False(player.isUsingKeypad);
		Use();
		Assert.True(player.isUsingKeypad);
	}

	[Fact]
	public void AnotherKeypadWithTheSameCodeIgnoresTheKeysTypedHere()
	{
		Load();
		GameObject other = Scenes.Sphere("Keypad2", null, new Vector3(10, 1.6f, 57.5f), 2f);
		// Builds the KeypadField/KeypadText children that are read below.
		Scenes.Label("KeypadText", Scenes.Make("KeypadField", other.transform).transform);
		Keypad second = other.AddComponent<Keypad>();
		second.code = pad.code;
		second.objectsToSwitchOff = new GameObject[0];
		second.objectsToSwitchOn = new[] { Scenes.Make("Lamp2", null) };
		second.objectsToSwitchOn[0].SetActive(false);
		Use();
		Type(pad.code);
		Play.Hold(1, "Return");
		Assert.Equal("Accept", Field);
		Assert.Equal("", Play.Get<Text>("Keypad2/KeypadField/KeypadText").text);
		// Only the pad in use takes the keys; the second pad's field and lamp stay untouched.
		Assert.False(Play.Find("Lamp2").activeSelf);
	}

	[Fact]
	public void AcceptedKeypadSwitchesOnceAndCannotBeUsedAgain()
	{
		Load();
		pad.objectsToSwitchOn = new GameObject[0];
		Use();
		Type(pad.code);
		Play.Hold(1, "Return");
		Play.Find("ExitLock").SetActive(true);
		Play.Hold(1, "Return");
		// A second Return after acceptance does not switch ExitLock off again.
		Assert.True(Play.Find("ExitLock").activeSelf);
		Play.Hold(1, "Escape");
		Play.Frames(60);
		Assert.False(player.isUsingKeypad);
		Use();
		Assert.False(player.isUsingKeypad);
	}

	[Fact]
	public void ComputerShowsHintUntilAllObjectivesThenGivesOneCodeToKeypad()
	{
		Load(0);
		ObjectiveComputer computer = Play.Get<ObjectiveComputer>("Computer");
		Text screen = Play.Get<Text>("Computer/Screen");
		// Each visit enters the computer's area at z 53 and leaves at z 40, two frames each.
		void Visit()
		{
			player.transform.position = new Vector3(0, 1, 53);
			Play.Frames(2);
			player.transform.position = new Vector3(0, 1, 40);
			Play.Frames(2);
		}
		for (int i = 0; i < 8; i++)
			player.AddPUAOtoInventory("objective");
		Visit();
		Assert.Equal(computer.textWhenNotEnough, screen.text);
		Assert.Equal("", computer.code);
		// With eight objectives the screen shows the hint, no code exists and the light stays off.
		Assert.False(Play.Find("Computer/ComputerLight").activeSelf);
		player.AddPUAOtoInventory("objective");
		Visit();
		string code = screen.text;
		Assert.True(StaticFunctions.CheckRandomness(int.Parse(code)));
		Assert.Equal(code, pad.code);
		Assert.Equal(code, computer.code);
		Assert.True(Play.Find("Computer/ComputerLight").activeSelf);
		// A third visit keeps the same code on the screen and the pad.
		Visit();
		Assert.Equal(code, screen.text);
		Assert.Equal(code, pad.code);
	}
}
