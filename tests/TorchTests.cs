/*
 * Tests the torch by loading the Level scene, stepping it frame by frame with the Play helpers,
 * and checking the torch light's enabled state, colour, intensity, range and spot angle. The
 * inputs it varies are battery strength, the player's magnetic-field flag, the right mouse button
 * and the item switch. Every test calls Load first, which reloads the scene and refreshes the
 * shared static torch, light and player references. By default Load gives the blinking probability
 * an empty curve so intensity stays steady between frames; the flicker test passes true to keep
 * the scene's curve.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TorchTests
{
	static TorchScript torch;
	static Light light;
	static PlayerScript player;

	static void Load(bool blink = false)
	{
		Play.Load("Level");
		torch = Play.Get<TorchScript>("Player/Camera/Torch");
		light = Play.Get<Light>("Player/Camera/Torch");
		player = Play.Get<PlayerScript>("Player");
		if (!blink)
			torch.torchBlinkingClass.blinkingProbability = new AnimationCurve();
		// Two frames let the freshly loaded scripts run before any value is read.
		Play.Frames(2);
	}

	[Fact]
	public void TorchSwitchesLightAndDrainsOnlyWhileOnOutsideField()
	{
		Load();
		float s = torch.torchClass.strength;
		Play.Frames(50);
		// Drain is linear per frame: 50 × 0.025 × 0.02 = 0.025 strength lost while the torch is
		// on.
		Assert.Equal(s - 50 * 0.025f * 0.02f, torch.torchClass.strength, 4);
		// A one-frame press of Torch toggles the light; the extra frame lets the change reach the
		// Light.
		Play.Hold(1, "Torch");
		Play.Frames(1);
		Assert.False(light.enabled);
		s = torch.torchClass.strength;
		Play.Frames(50);
		Assert.Equal(s, torch.torchClass.strength);
		Play.Hold(1, "Torch");
		Play.Frames(1);
		Assert.True(light.enabled);
		// The light is back on but inside a field, so strength must still not drop.
		player.isInMagneticField = true;
		s = torch.torchClass.strength;
		Play.Frames(50);
		Assert.Equal(s, torch.torchClass.strength);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void ColourAndIntensityFollowBatteryCurves()
	{
		Load();
		torch.torchClass.strength = 0.5f;
		Play.Frames(1);
		// At half strength red stays 1 and blue sits halfway between 1 and yellow's blue, while
		// intensity is expected to be 0.25, not 0.5.
		Assert.Equal(1f, light.color.r, 2);
		Assert.Equal(0.5f + Color.yellow.b / 2, light.color.b, 2);
		Assert.Equal(0.25f, light.intensity, 2);
		torch.torchClass.strength = 0f;
		Play.Frames(1);
		Assert.Equal(Color.yellow.b, light.color.b, 2);
		Assert.Equal(0f, light.intensity, 2);
	}

	[Fact]
	public void FlickersOnlyAtLowBattery()
	{
		Load(true);
		// Strength is reset every frame so drain cannot move it; the count is how many distinct
		// intensities appear in 300 frames.
		int Intensities(float strength)
		{
			HashSet<float> seen = new HashSet<float>();
			for (int i = 0; i < 300; i++)
			{
				torch.torchClass.strength = strength;
				Play.Frames(1);
				seen.Add(light.intensity);
			}
			return seen.Count;
		}
		Assert.Equal(1, Intensities(1f));
		// Full battery must give one steady value, while 0.2 must give more than three.
		Assert.True(Intensities(0.2f) > 3);
	}

	[Fact]
	public void MagneticFieldFadesWithBlackoutsAndRecovers()
	{
		Load();
		float full = light.intensity;
		player.isInMagneticField = true;
		List<float> inside = new List<float>();
		for (int i = 0; i < 100; i++)
		{
			Play.Frames(1);
			inside.Add(light.intensity);
		}
		Assert.Contains(0f, inside);
		// The last lit sample must lie between 78% and 81% of the starting intensity, and at least
		// one frame is a blackout of 0.
		Assert.InRange(inside.Last(v => v > 0), full * 0.78f, full * 0.81f);
		player.isInMagneticField = false;
		// After leaving the field, 5 frames put intensity at 85–95% of full and 15 frames restore
		// it.
		Play.Frames(5);
		Assert.InRange(light.intensity, full * 0.85f, full * 0.95f);
		Play.Frames(10);
		Assert.Equal(full, light.intensity, 2);
	}

	[Fact]
	public void HoldingRmbBlendsToAttackAndDrainsFaster()
	{
		Load();
		// Thirty held frames reach the attack values: range 15, spot angle 70, intensity about 1.
		Play.Hold(30, "RMB");
		Assert.Equal(15f, light.range, 2);
		Assert.Equal(70f, light.spotAngle, 2);
		Assert.Equal(1f, light.intensity, 1);
		PlayerLoop.Hold("RMB");
		float s = torch.torchClass.strength;
		Play.Frames(10);
		// Holding RMB scales drain by 1.3: 10 × 0.025 × 0.02 × 1.3 = 0.0065.
		Assert.Equal(s - 10 * 0.025f * 0.02f * 1.3f, torch.torchClass.strength, 5);
		PlayerLoop.Hold();
		Play.Frames(25);
		float power = torch.torchAttackClass.deltaPower;
		// After 25 released frames deltaPower is about halfway, and range blends linearly, e.g.
		// power 0.5 gives 9 + 3 = 12.
		Assert.InRange(power, 0.45f, 0.55f);
		Assert.Equal(9 + 6 * power, light.range, 3);
		Play.Frames(30);
		// Thirty more frames settle back to range 9 and intensity 0.5.
		Assert.Equal(9f, light.range);
		Assert.Equal(0.5f, light.intensity, 1);
	}

	[Fact]
	public void SwitchItemTogglesUvTorchAndDecal()
	{
		Load();
		// Drains the earlier sounds so only the switch sound is checked below.
		PlayerLoop.TakePlayed();
		player.SwitchItem();
		Play.Frames(1);
		Assert.True(torch.uvTorchClass.isOn);
		Assert.Equal(Color.magenta, light.color);
		Assert.Equal(6f, light.range);
		Assert.True(Play.Get<Renderer>("UVDecal").enabled);
		Assert.Contains(PlayerLoop.TakePlayed(), p => p.clip.EndsWith("Torch/Switch"));
		player.SwitchItem();
		Play.Frames(1);
		Assert.False(torch.uvTorchClass.isOn);
		Assert.True(torch.torchClass.isOn);
		Assert.False(Play.Get<Renderer>("UVDecal").enabled);
	}

	/// <summary>
	/// Each case leaves one precondition false, so switching must keep the UV torch off and the
	/// type Normal.
	/// </summary>
	[Theory]
	[InlineData(false, true)]
	[InlineData(true, false)]
	public void UvTorchNeedsItEnabledAndTheTorchOn(bool uvEnabled, bool torchOn)
	{
		Load();
		torch.uvTorchClass.enabled = uvEnabled;
		torch.torchClass.isOn = torchOn;
		player.SwitchItem();
		Play.Frames(1);
		Assert.False(torch.uvTorchClass.isOn);
		Assert.Equal(TorchScript.TorchType.Normal, torch.torchType);
	}
}
