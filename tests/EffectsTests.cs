/*
 * Loads the Level scene, steps it frame by frame through Play and reads values back through Hud to
 * check the screen effects. The effects covered are infection, antidote, adrenaline, enemy
 * presence, hit blur and magnetic fields. The checks read HUD texts, overlay values, blur,
 * inventory slot labels and the intensity of the player camera's ContrastEnhance components.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EffectsTests
{
	/// <summary>
	/// Index 0 is the contrast effect that the antidote starts, and index 1 is the one that
	/// adrenaline starts.
	/// </summary>
	static float Contrast(int i) { return Play.Find("Player/Camera").GetComponents<ContrastEnhance>()[i].intensity; }
	/// <summary>
	/// Reads the label of inventory button i. Slot 2 holds the antidote count and slot 4 holds the
	/// adrenaline count.
	/// </summary>
	static string Slot(int i) { return Play.Get<Text>("MainGameObject/[UIInventoryCanvas]/Panel/InvButton" + i + "/Text").text; }

	[Fact]
	public void InfectionRaisesPulseAfterCountdownAndAntidoteRestartsIt()
	{
		Play.Load("Level");
		Play.Frames(51);
		Assert.Equal("119", Hud.Text("TimeRemaining"));
		Hud.Fx.infectionEffect._timeDelta = 0.5f;
		Play.Frames(225);
		// The int overload compares after rounding to one decimal, so any pulse value that rounds
		// to 2.0 passes.
		Assert.Equal(2f, Hud.Fx.infectionEffect._pulseMod, 1);
		Assert.Equal("86", Hud.Text("HeartbeatRate"));
		Assert.True(Hud.Overlay(3) > 0f);
		Hud.P.AddPUAOtoInventory("antidote");
		Assert.Equal("1", Slot(2));
		// A single Use_Antidote hold spends the one antidote. Slot 2 drops from 1 to 0, and the
		// first contrast effect goes to about 3.
		Play.Hold(1, "Use_Antidote");
		Assert.Equal("0", Slot(2));
		Assert.Equal(3f, Contrast(0), 1);
		// After 100 more frames the countdown shows 118 again, the pulse is back near 0.5 and the
		// contrast has returned to 1.
		Play.Frames(100);
		Assert.Equal("118", Hud.Text("TimeRemaining"));
		Assert.InRange(Hud.Fx.infectionEffect._pulseMod, 0.4f, 0.6f);
		Assert.Equal(1f, Contrast(0), 1);
	}

	[Fact]
	public void AntidoteOrAdrenalineWithoutOneDoesNothing()
	{
		Play.Load("Level");
		Play.Frames(100);
		Play.Hold(1, "Use_Antidote", "Use_Adrenaline");
		Play.Frames(1);
		Assert.Equal("117", Hud.Text("TimeRemaining"));
		Assert.Equal("0", Hud.Text("StaminaBoostTime"));
		// A sum of 0 means neither contrast effect started, since the inventory held neither item.
		Assert.Equal(0f, Contrast(0) + Contrast(1));
	}

	[Fact]
	public void AdrenalineBoostsPulseAndKeepsStaminaFull()
	{
		Play.Load("Level");
		Play.Frames(1);
		Hud.P.GetComponent<PlayerMotor>().playerMotorSprinting.canSprint = false;
		Hud.P.AddPUAOtoInventory("adrenaline");
		Play.Hold(1, "Use_Adrenaline");
		Assert.Equal("0", Slot(4));
		Assert.Equal(3f, Contrast(1), 1);
		// Sprinting is switched off on the motor before this. The stamina stays at 100 and
		// isSprinting still turns true, so the adrenaline boost is what allows sprinting here.
		Play.Hold(200, "Vertical=1", "Sprint");
		Assert.Equal("2", Hud.Text("StaminaBoostTime"));
		Assert.Equal("100", Hud.Text("StaminaLevelPerc"));
		Assert.True(Hud.P.GetComponent<PlayerMotor>().playerMotorSprinting.isSprinting);
		Assert.Equal(30f, Hud.Fx.adrenalineEffect._pulseMod);
		Play.Frames(400);
		Assert.Equal(0f, Hud.Fx.adrenalineEffect._pulseMod);
	}

	[Theory]
	[InlineData(2f, 1f)]
	[InlineData(4f, 1f)]
	[InlineData(8f, 0.5f)]
	[InlineData(12f, 0f)]
	public void PresenceIsFullWhenCloseAndFadesToFar(float distance, float strength)
	{
		Play.Load("Level");
		Hud.Fx.damageEffect.enemyIsClose = true;
		Hud.Fx.damageEffect.presenceEffect.distanceFromEnemy = distance;
		Play.Frames(50);
		Assert.Equal(strength, Hud.Overlay(1), 2);
		Assert.Equal(strength * 0.4f, Hud.Blur, 2);
	}

	[Fact]
	public void HitBlurWinsOverPresenceBlur()
	{
		Play.Load("Level");
		Hud.Fx.damageEffect.enemyIsClose = true;
		Hud.Fx.damageEffect.presenceEffect.distanceFromEnemy = 12f;
		Play.Frames(2);
		Hud.P.GotHit(10);
		Play.Frames(10);
		// At distance 12 the presence effect adds no blur, so a blur between 0.8 and 0.85 can only
		// come from the hit.
		Assert.InRange(Hud.Blur, 0.8f, 0.85f);
	}

	[Fact]
	public void MagneticFieldSlowsRaisesPulseAndCoolsAfter()
	{
		Play.Load("Level");
		Play.Hold(60, "Vertical=1");
		PlayerMotor motor = Hud.P.GetComponent<PlayerMotor>();
		Assert.Equal(0.5f, motor.playerMotorMovement.speedModifier);
		Play.Frames(50);
		Assert.True(Hud.Overlay(2) > 0.9f);
		float pulse = Hud.Fx.magneticFieldEffect.pulseMod;
		Assert.InRange(pulse, 30f, 60f);
		// Placing the player at z 20 takes it out of the field. After 51 frames the speed is back
		// to 1 and the pulse has fallen by about 6, give or take 0.2.
		Hud.P.transform.position = new Vector3(0, 1, 20);
		Play.Frames(51);
		Assert.Equal(1f, motor.playerMotorMovement.speedModifier);
		Assert.Equal(pulse - 6f, Hud.Fx.magneticFieldEffect.pulseMod, 0.2f);
	}

	[Fact]
	public void OnlyFirstOfOverlappingFieldsApplies()
	{
		Play.Load("Level");
		GameObject second = Scenes.Box("Field2", null, new Vector3(0, 1.5f, 16), new Vector3(6, 3, 6));
		second.tag = "MagneticField";
		second.AddComponent<MagneticField>().speedModifier = 0.2f;
		second.GetComponent<BoxCollider>().isTrigger = true;
		PlayerMotor motor = Hud.P.GetComponent<PlayerMotor>();
		Hud.P.transform.position = new Vector3(0, 1, 12);
		Play.Frames(2);
		Hud.P.transform.position = new Vector3(0, 1, 13.2f);
		// The first field still applies here, so the second field's lower modifier is not used and
		// the speed stays at 0.5.
		Play.Frames(2);
		Assert.Equal(0.5f, motor.playerMotorMovement.speedModifier);
		Hud.P.transform.position = new Vector3(0, 1, 16);
		Play.Frames(2);
		Assert.True(Hud.P.isInMagneticField);
		Assert.Equal(0.2f, motor.playerMotorMovement.speedModifier);
		// This also checks that the overlapping triggers made PlayerLoop record no errors.
		Assert.Empty(PlayerLoop.errors);
	}
}
