/*
 * Exercises game logic that needs no level. It covers options saving and loading through SaveLoad,
 * the CustomList and GameObjectList collections, the vector and screen helpers in StaticFunctions,
 * ID lookup, code checks and per-ID inventory counts. Save tests write to fresh temporary paths
 * and delete them in finally blocks. The one test that changes the static SaveLoad.currentFilePath
 * puts it back, because every test shares that static state.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class PlainLogicTests
{
	static string Temp() { return Path.Combine(Path.GetTempPath(), "plain-" + Guid.NewGuid() + ".phn"); }

	/// <summary>
	/// Builds options with one Gamma slider ranging from 0.5 to 3 and one Blur flag, so a round
	/// trip can compare every field.
	/// </summary>
	static SaveData Options(float value)
	{
		SaveData data = new SaveData();
		data.gameOptionsSlider = new[] { new GameOptionSlider { name = "Gamma", enabled = true, min = 0.5f, max = 3, value = value } };
		data.gameOptionsBool = new[] { new GameOptionBool { name = "Blur", enabled = true } };
		return data;
	}

	[Fact]
	public void OptionsFileRoundTripsSlidersAndBools()
	{
		string path = Temp();
		try
		{
			SaveLoad.Save(path, Options(1.7f));
			SaveData loaded = SaveLoad.Load(path);
			GameOptionSlider slider = Assert.Single(loaded.gameOptionsSlider);
			Assert.Equal(("Gamma", true, 0.5f, 3f, 1.7f), (slider.name, slider.enabled, slider.min, slider.max, slider.value));
			GameOptionBool flag = Assert.Single(loaded.gameOptionsBool);
			Assert.Equal(("Blur", true), (flag.name, flag.enabled));
		}
		finally { File.Delete(path); }
	}

	[Fact]
	public void MissingOptionsFileIsCreatedBlankAtThePathAsked()
	{
		// Two paths show that Load(path) reads or creates the file it is given, while the
		// parameterless Save and Load keep using currentFilePath.
		string current = Temp(), other = Temp();
		string saved = SaveLoad.currentFilePath;
		try
		{
			SaveLoad.currentFilePath = current;
			SaveLoad.Save(Options(2f));
			SaveData blank = SaveLoad.Load(other);
			// A missing file yields data whose arrays are null rather than empty, and the file is
			// then written, so the second load finds it.
			Assert.Null(blank.gameOptionsSlider);
			Assert.Null(blank.gameOptionsBool);
			Assert.True(File.Exists(other));
			Assert.Null(SaveLoad.Load(other).gameOptionsSlider);
			Assert.Equal(2f, SaveLoad.Load().gameOptionsSlider[0].value);
		}
		finally
		{
			SaveLoad.currentFilePath = saved;
			File.Delete(current);
			File.Delete(other);
		}
	}

	/// <summary>Written as a SaveData that also holds a System type.</summary>
	[Serializable]
	class ForeignSave : ISerializable
	{
		/// <summary>
		/// SetType makes the stream name SaveData while it also carries a System.Version, and
		/// loading it is expected to throw instead of returning options.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.SetType(typeof(SaveData));
			info.AddValue("optionsSlider", new GameOptionSlider[0]);
			info.AddValue("optionsBool", new GameOptionBool[0]);
			info.AddValue("extra", new Version(1, 0));
		}
	}

	[Fact]
	public void OptionsFileWithForeignTypeIsRefused()
	{
		string path = Temp();
		try
		{
			using (FileStream stream = File.Create(path))
				new BinaryFormatter().Serialize(stream, new ForeignSave());
			Assert.Throws<SerializationException>(() => SaveLoad.Load(path));
		}
		finally { File.Delete(path); }
	}

	[Fact]
	public void CustomListKeepsASetAndRemovesAnyNode()
	{
		CustomList<string> list = CustomList<string>.ArrayToList(new[] { "a", "b", "c", "d", "e" });
		// Adding values already present leaves the length at 5, so each value is held once.
		list.Add("c");
		list.Add("e");
		Assert.Equal(5, list.Length);
		Assert.True(list.IsThere("c"));
		Assert.False(list.IsThere("z"));
		// Removes the head, a middle node and the tail in turn, and an absent value returns false.
		Assert.True(list.Remove("a"));
		Assert.True(list.Remove("c"));
		Assert.True(list.Remove("e"));
		Assert.False(list.Remove("z"));
		Assert.False(list.IsThere("c"));
		Assert.Equal(new[] { "b", "d" }, list.ListToArray());
		list.Add("f");
		Assert.Equal(new[] { "b", "d", "f" }, list.ListToArray());
		list.Clear();
		Assert.True(list.IsEmpty());
		Assert.False(list.IsThere("b"));
		list.Add("g");
		Assert.Equal(new[] { "g" }, list.ListToArray());
		Assert.True(list.Remove("g"));
		Assert.Empty(list.ListToArray());
	}

	[Fact]
	public void GameObjectListRemovesByID()
	{
		PlayerLoop.Reset();
		GameObjectList list = new GameObjectList();
		GameObject[] gos = new GameObject[4];
		IDScript[] ids = new IDScript[4];
		for (int i = 0; i < gos.Length; i++)
		{
			gos[i] = new GameObject("Item" + i);
			ids[i] = gos[i].AddComponent<IDScript>();
			// Item0 keeps its preset ID of 7, while an ID of 0 is replaced by the component's
			// instance ID after one step.
			ids[i].ID = i == 0 ? 7 : 0;
			list.Add(gos[i]);
		}
		PlayerLoop.Step(1);
		Assert.Equal(7, ids[0].ID);
		Assert.Equal(ids[1].GetInstanceID(), ids[1].ID);
		Assert.False(list.RemoveByID(12345));
		Assert.True(list.RemoveByID(ids[3].ID));
		Assert.True(list.RemoveByID(ids[1].ID));
		Assert.True(list.RemoveByID(7));
		Assert.Equal(new[] { gos[2] }, list.ListToArray());
		Assert.True(list.RemoveByID(ids[2].ID));
		Assert.True(list.IsEmpty());
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 1e-4f, expected + " != " + actual);
	}

	[Fact]
	public void GeometryHelpers()
	{
		Vector3 v = new Vector3(1, 2, 3);
		// About X by 90 degrees, (1, 2, 3) becomes y = 2·cos 90 − 3·sin 90 = −3 and z = 2·sin 90 +
		// 3·cos 90 = 2, with x kept.
		Near(new Vector3(1, -3, 2), StaticFunctions.RotateVec3ByX(90, v));
		Near(new Vector3(-3, 2, 1), StaticFunctions.RotateVec3ByY(90, v));
		Near(new Vector3(-2, 1, 3), StaticFunctions.RotateVec3ByZ(90, v));
		// Angles ignore y and run from 0 at +z through 90 at +x, so (−1, 0, 1) lands at 315.
		Assert.Equal(0f, Vector3.forward.DirVectorToAngle(), 3);
		Assert.Equal(90f, new Vector3(2, 5, 0).DirVectorToAngle(), 3);
		Assert.Equal(180f, Vector3.back.DirVectorToAngle(), 3);
		Assert.Equal(315f, new Vector3(-1, 0, 1).DirVectorToAngle(), 3);
		// Only x and z count, so differences of 3 and 4 give 5.
		Assert.Equal(5f, StaticFunctions.Vec3MagWithoutY(new Vector3(1, 5, 1), new Vector3(4, -3, 5)), 4);
		// Equality ignores y, yet a change of 0.01 in x or z already counts as different.
		Assert.True(StaticFunctions.CompareWithoutY(v, new Vector3(1, 9, 3)));
		Assert.False(StaticFunctions.CompareWithoutY(v, new Vector3(1, 2, 3.01f)));
		Assert.False(StaticFunctions.CompareWithoutY(v, new Vector3(1.01f, 2, 3)));
	}

	[Theory]
	[InlineData(960, 540, true)]
	[InlineData(481, 271, true)]
	[InlineData(1439, 809, true)]
	[InlineData(480, 540, false)]
	[InlineData(1440, 540, false)]
	[InlineData(960, 270, false)]
	[InlineData(960, 810, false)]
	public void IsInViewTakesTheCentredFractionOfTheScreen(float x, float y, bool inView)
	{
		// The cases put the edges at x = 480 and 1440 and at y = 270 and 810, and a point exactly
		// on an edge counts as outside.
		Assert.Equal(inView, StaticFunctions.IsInView(new Vector3(x, y, 5), 0.5f));
	}

	[Fact]
	public void StringIDsAndCodeRandomness()
	{
		Assert.Equal(0, StaticFunctions.StringIDtoIntID("battery"));
		Assert.Equal(4, StaticFunctions.StringIDtoIntID("objective"));
		// An unknown name maps to IDs.Length, one past the last valid index.
		Assert.Equal(StaticVariables.IDs.Length, StaticFunctions.StringIDtoIntID("unknown"));
		// The cases reject a number under four digits and a number made of one repeated digit, and
		// they accept mixed four-digit numbers.
		Assert.False(StaticFunctions.CheckRandomness(999));
		Assert.False(StaticFunctions.CheckRandomness(1111));
		Assert.False(StaticFunctions.CheckRandomness(7777));
		Assert.True(StaticFunctions.CheckRandomness(1000));
		Assert.True(StaticFunctions.CheckRandomness(7772));
		Assert.True(StaticFunctions.CheckRandomness(2777));
	}

	[Fact]
	public void InventoryCountsPerIDCappedAndFloored()
	{
		PlayerInventory inventory = new PlayerInventory();
		for (int i = 0; i < 10; i++)
			Assert.True(inventory.AddPUAO("battery"));
		// Each ID is capped at 10, so the eleventh battery fails.
		Assert.False(inventory.AddPUAO("battery"));
		Assert.True(inventory.AddPUAO("antidote"));
		Assert.Equal(10, inventory.puao_ID_list[0].count);
		Assert.Equal(1, inventory.puao_ID_list[1].count);
		Assert.False(inventory.GetPUAO("propranolol"));
		Assert.True(inventory.GetPUAO("antidote"));
		// Taking from a count of 0 fails and leaves it at 0, and names missing from the ID table
		// fail both when added and when taken.
		Assert.False(inventory.GetPUAO("antidote"));
		Assert.Equal(0, inventory.puao_ID_list[1].count);
		Assert.Equal(10, inventory.puao_ID_list[0].count);
		Assert.False(inventory.AddPUAO("unknown"));
		Assert.False(inventory.GetPUAO("unknown"));
	}
}
