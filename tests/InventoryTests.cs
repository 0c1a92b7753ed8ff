/*
 * Exercises pickups, the inventory bar, batteries and propranolol, the log screen and the notice
 * in the Level through input tokens and UI text. Load reloads the scene and refreshes the shared
 * player field; At teleports the player along z at x 0 and runs one frame so view-dependent
 * effects update. Checks read UI Text, the "_MKGlowColor" material colour and enabled flags by
 * scene path. PlayerLoop.TakePlayed is drained before an action so the next check sees only that
 * action's sounds.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InventoryTests
{
	/// <summary>
	/// Bar is a prefix: Bar + "1/Text" reads the count under InvButton1; Left ends in a slash so
	/// button names can be appended.
	/// </summary>
	const string Bar = "MainGameObject/[UIInventoryCanvas]/Panel/InvButton", Left = "MainGameObject/[UICanvas]/LogPanel/LeftPanel/";
	static PlayerScript player;

	static void Load()
	{
		Play.Load("Level");
		player = Play.Get<PlayerScript>("Player");
		Play.Frames(1);
	}

	static void At(float z)
	{
		Play.Find("Player").transform.position = new Vector3(0, 1, z);
		Play.Frames(1);
	}

	/// <summary>
	/// Black means no highlight and yellow means highlighted, as the checks below use it.
	/// </summary>
	static Color Glow(string path) { return Play.Get<Renderer>(path).material.GetColor("_MKGlowColor"); }
	static string Text(string path) { return Play.Get<Text>(path).text; }

	[Fact]
	public void PickupGlowsInViewAndUseCollectsItWithSound()
	{
		Load();
		Assert.Equal(Color.black, Glow("Battery1"));
		At(18);
		// Only z 18 lights Battery1; at 19.5, or after stepping back to 10, it turns black again,
		// so the glow is cleared when the view no longer qualifies.
		Assert.Equal(Color.yellow, Glow("Battery1"));
		At(19.5f);
		Assert.Equal(Color.black, Glow("Battery1"));
		At(18);
		At(10);
		Assert.Equal(Color.black, Glow("Battery1"));
		At(18);
		// Colliders with a pickup's or a log's tag but no pickup component are passed over.
		Scenes.Sphere("Bare", null, new Vector3(0, 1.5f, 20), 2f).tag = "PickupableObject";
		GameObject log = Scenes.Sphere("BareLog", null, new Vector3(0, 1.5f, 20), 2f);
		log.tag = "Log";
		log.AddComponent<LogObject>().logTextObject = Resources.Load<TextAsset>("[ LOGS ]/log01");
		PlayerLoop.TakePlayed();
		Play.Hold(1, "Use");
		// One Use collected Battery1 and Battery2 together, giving a count of 2 in slot 1.
		Assert.Equal("2", Text(Bar + "1/Text"));
		Assert.False(Play.Get<Collider>("Battery1").enabled);
		Assert.False(Play.Get<Renderer>("Battery2").enabled);
		Assert.Contains(PlayerLoop.TakePlayed(), p => p.source.gameObject.name == "Battery1");
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void FullSlotLeavesPickupInPlace()
	{
		Load();
		for (int i = 0; i < 10; i++)
			Assert.True(player.AddPUAOtoInventory("battery"));
		At(18);
		Play.Hold(1, "Use");
		Assert.Equal("10", Text(Bar + "1/Text"));
		Assert.True(Play.Get<Collider>("Battery1").enabled);
	}

	[Fact]
	public void BarCountsItemsAndUseBatteryReloadsTorch()
	{
		Load();
		At(18);
		Play.Hold(1, "Use");
		At(23.5f);
		Play.Hold(1, "Use");
		// z 18 gave two batteries in slot 1 and z 23.5 one item in each of slots 2 to 4.
		Assert.Equal(new[] { "2", "1", "1", "1" }, Enumerable.Range(1, 4).Select(i => Text(Bar + i + "/Text")));
		TorchScript torch = Play.Get<TorchScript>("Player/Camera/Torch");
		torch.torchClass.strength = 0.3f;
		player.isInMagneticField = true;
		Play.Hold(1, "Use_Battery");
		// Inside a magnetic field Use_Battery leaves the torch strength at 0.3.
		Assert.Equal(0.3f, torch.torchClass.strength);
		player.isInMagneticField = false;
		// One frame lets the cleared flag take effect before the next use.
		Play.Frames(1);
		PlayerLoop.TakePlayed();
		Play.Hold(1, "Use_Battery");
		// Reloading raises strength to about 1 and takes one battery, 2 to 1.
		Assert.True(torch.torchClass.strength > 0.99f);
		Assert.Equal("1", Text(Bar + "1/Text"));
		Assert.Contains(PlayerLoop.TakePlayed(), p => p.clip.EndsWith("Torch/Reload"));
	}

	[Fact]
	public void ObjectivePickupsAdvanceHudCount()
	{
		Load();
		Assert.Equal("0/9", Text("MainGameObject/[UIInformation]/ObjectivesCount"));
		At(28.5f);
		Play.Hold(1, "Use");
		// One Use at z 28.5 takes the count from 0/9 to 2/9.
		Assert.Equal("2/9", Text("MainGameObject/[UIInformation]/ObjectivesCount"));
	}

	[Fact]
	public void PropranololLowersPulseForItsCalmDownThenItReturns()
	{
		Load();
		At(23.5f);
		Play.Hold(1, "Use");
		// Ten frames pass before the resting rate is read.
		Play.Frames(10);
		int Rate() => int.Parse(Hud.Text("HeartbeatRate"));
		Assert.Equal("1", Text(Bar + "3/Text"));
		int rest = Rate();
		Play.Hold(1, "Use_Propranolol");
		Assert.Equal("0", Text(Bar + "3/Text"));
		Play.Frames(150);
		// 150 frames after the dose the rate sits 21 to 23 below rest; 250 frames later it is
		// back.
		Assert.InRange(Rate(), rest - 23, rest - 21);
		Play.Frames(250);
		Assert.Equal(rest, Rate());
		Play.Hold(1, "Use_Propranolol");
		Play.Frames(50);
		// With slot 3 at 0, a second use changes nothing.
		Assert.Equal(rest, Rate());
	}

	[Fact]
	public void SpareBatteryAndEnergyCellLeftBySpawnArePickedUpHiddenOnesAreNot()
	{
		Load();
		void Before(GameObject spare)
		{
			// The player stands 2.3 units on the -z side of the spare, facing it.
			player.transform.position = spare.transform.position + new Vector3(0, 0, -2.3f);
			Play.Frames(1);
		}
		int picked = 0;
		foreach (string tag in new[] { "Battery", "EnergyCell" })
		{
			GameObject[] spares = GameObject.FindGameObjectsWithTag(tag);
			// A spare with its collider off is put in front first; Use must leave the slot count
			// unchanged.
			Before(spares.First(b => !b.GetComponent<Collider>().enabled));
			Play.Hold(1, "Use");
			// Slot 1 counts both tags: 0 before the battery, 1 before the energy cell, 2 after
			// both.
			Assert.Equal(picked.ToString(), Text(Bar + "1/Text"));
			// Exactly one spare per tag has its collider on.
			GameObject left = spares.Single(b => b.GetComponent<Collider>().enabled);
			Before(left);
			Assert.Equal(Color.yellow, Glow(left.name));
			PlayerLoop.TakePlayed();
			Play.Hold(1, "Use");
			picked++;
			Assert.Equal(picked.ToString(), Text(Bar + "1/Text"));
			Assert.Contains(PlayerLoop.TakePlayed(), p => p.source.gameObject == left);
		}
	}

	[Fact]
	public void InventoryOpensLogScreenAndBlocksPlay()
	{
		Load();
		Play.Hold(1, "Inventory");
		Assert.True(Play.Find("MainGameObject/[UICanvas]").activeSelf);
		Assert.False(Play.Find("MainGameObject/[UIInventoryCanvas]").activeSelf);
		Assert.Equal(CursorLockMode.None, Cursor.lockState);
		Play.Hold(20, "Torch", "Vertical=1");
		Assert.Equal(0f, Play.Find("Player").transform.position.z, 2);
		Assert.True(Play.Get<Light>("Player/Camera/Torch").enabled);
		Play.Hold(1, "Inventory");
		Assert.False(Play.Find("MainGameObject/[UICanvas]").activeSelf);
		Assert.True(Play.Find("MainGameObject/[UIInventoryCanvas]").activeSelf);
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void InventoryStaysShutWhenDeadOrAtKeypad(bool dead)
	{
		Load();
		// dead gives a dead player not at the keypad, otherwise a live one at it; either one alone
		// keeps the log screen shut.
		player.healthPulseClass.isAlive = !dead;
		player.isUsingKeypad = !dead;
		Play.Frames(1);
		Play.Hold(1, "Inventory");
		Assert.False(Play.Find("MainGameObject/[UICanvas]").activeSelf);
	}

	[Fact]
	public void LogsListSortedScrollAndOpen()
	{
		Load();
		At(33);
		Play.Hold(1, "Use");
		Play.Hold(1, "Inventory");
		Assert.Equal("01 Arrival", Text(Left + "LogButton1/Text"));
		Assert.Equal("07 Storage", Text(Left + "LogButton7/Text"));
		Scrollbar bar = Play.Get<Scrollbar>(Left + "Scrollbar");
		// Nine logs over seven buttons leave offsets 0 to 2, three steps; value 1 shows logs 3 to
		// 9.
		Assert.Equal(3, bar.numberOfSteps);
		bar.value = 1f;
		// Called directly after the value is set so the button texts are refreshed before being
		// read.
		Play.Get<PlayerInventoryScript>("Player").ScrollbarValueChanged();
		Assert.Equal("03 Night shift", Text(Left + "LogButton1/Text"));
		Assert.Equal("09 Last entry", Text(Left + "LogButton7/Text"));
		// Button index 1 plus scroll offset 2 opens the fourth log, so the text starts "Entry 4
		// of".
		Play.Get<GameClass>("MainGameObject").OpenLogNumber(1);
		string area = "MainGameObject/[UICanvas]/LogPanel/RightPanel/ScrollRect/LogTextArea";
		Assert.StartsWith("Entry 4 of", Text(area));
		Play.Frames(1);
		Play.Hold(1, "Inventory");
		// Closing the inventory clears the right panel.
		Assert.Equal("", Text(area));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void FewLogsFillOnlyTheirButtonsAndDoNotScroll()
	{
		Load();
		player.playerInventory.AddLog("log05");
		player.playerInventory.AddLog("log02");
		Play.Hold(1, "Inventory");
		Assert.Equal("02 Supplies", Text(Left + "LogButton1/Text"));
		Assert.Equal("05 Lab notes", Text(Left + "LogButton2/Text"));
		Assert.Equal("", Text(Left + "LogButton3/Text"));
		// Two logs fill fewer than seven buttons, so the scrollbar leaves the first button on "02
		// Supplies".
		Play.Get<Scrollbar>(Left + "Scrollbar").value = 1f;
		Play.Get<PlayerInventoryScript>("Player").ScrollbarValueChanged();
		Assert.Equal("02 Supplies", Text(Left + "LogButton1/Text"));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void NoticeTextShowsAndScrollsWithinBody()
	{
		Load();
		Play.Hold(1, "I");
		Play.Frames(1);
		string[] lines = Play.Get<TextMesh>("Notice").text.Split('\n');
		Assert.Equal(new[] { "From: Station office", "To: All staff", "Subject: Weekly notice", "Line one of the notice." }, lines.Take(4));
		// Three header lines come before the body, so index 3 is the first body line and index 7
		// the fifth.
		Assert.Equal("Line five of the notice.", lines[7]);
		for (int i = 0; i < 5; i++)
		{
			Play.Hold(1, "Alpha2");
			Play.Frames(1);
		}
		// Five presses of Alpha2 moved the body only three lines, so scrolling is clamped at the
		// last page; Alpha1 moves it back one.
		Assert.Equal("Line four of the notice.", Play.Get<TextMesh>("Notice").text.Split('\n')[3]);
		Play.Hold(1, "Alpha1");
		Assert.Equal("Line three of the notice.", Play.Get<TextMesh>("Notice").text.Split('\n')[3]);
		Play.Hold(1, "I");
		Assert.False(Play.Get<Renderer>("Notice").enabled);
	}

	[Fact]
	public void SpawnLeavesWantedCountEnabled()
	{
		Load();
		Assert.Single(GameObject.FindGameObjectsWithTag("Battery"), b => b.GetComponent<Collider>().enabled);
		Assert.Single(GameObject.FindGameObjectsWithTag("EnergyCell"), b => b.GetComponent<Renderer>().enabled);
		GameObject extra = new GameObject("Spawn");
		// The object stays inactive while the counts are set, so they are in place when it is
		// activated.
		extra.SetActive(false);
		extra.AddComponent<SpawnBatteriesScript>().howManyBatteriesSpawn = 9;
		extra.GetComponent<SpawnBatteriesScript>().howManyEnergyCellsSpawn = 9;
		extra.SetActive(true);
		// A second spawner asking for nine still leaves a single enabled battery.
		Assert.Single(GameObject.FindGameObjectsWithTag("Battery"), b => b.GetComponent<Collider>().enabled);
	}
}
