/*
 * Drives the player's per-frame state: a pulse value that acts as health, breathing, footstep and
 * heartbeat sounds, HUD text, the torch, item use and trigger reactions. Awake caches the motor,
 * audio and HUD references, and Start builds the inventory and looks up sibling components, so
 * Update relies on both having run. The pulse is the sum of a base pulse, accumulated hit damage
 * in pulseMod, the effects modifier, and the sprint-driven runDelta scaled by pulseAddToSprint. A
 * sum above MaxPulse marks the player dead, which stops the HUD, torch and sound updates. Using an
 * item spends it, refreshes its count in the inventory UI and triggers the matching effect.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlayerScript : MonoBehaviour {
	#region Torch related PlayerScript codes
	[NonSerialized]
	public TorchScript _torchScript;
	#endregion

	#region Player inventory related PlayerScript codes
	public PlayerInventory playerInventory;
	private PlayerInventoryScript _playerInventoryScript;
	#endregion
	
	#region Player effects related PlayerScript codes
	private PlayerEffects _playerEffects;
	#endregion

	#region Health related PlayerScript codes
	[Serializable]
	public class HealthPulseClass {
		[NonSerialized]
		public float pulseMod = 0f;
		[NonSerialized]
		public float runDelta = 0f;
		[NonSerialized]
		public bool isAlive = true;
		
		[NonSerialized]
		public float currentPulse = 85f;
		public float pulseAddToSprint = 23f;

		[Serializable]
		public class SprintPulseMod {
			public float sprintRaisePerSec = 0.125f;
			public float movingLowerPerSec = (1f/12f);
			public float standingLowerPerSec = 0.05f;
		}
		public SprintPulseMod sprintMods = new SprintPulseMod();
		
		/// <summary>
		/// In both GotHit and Update, any pulse sum above this marks the player dead.
		/// </summary>
		public float MaxPulse = 200f;
	}
	public HealthPulseClass healthPulseClass = new HealthPulseClass();
	#endregion

	#region PlayerScript global control variables
	[NonSerialized]
	public bool pressedRMB = false;
	
	[NonSerialized]
	public bool isInMagneticField = false;
	
	[NonSerialized]
	public bool isUsingKeypad = false;
	#endregion

	public GameObject Torch;

	[NonSerialized]
	public bool playerVisible;
	
	// Player components
	private PlayerMotor _playerMotor;
	
	private AudioMovableScript _audioSourceFeet;
	private AudioMovableScript _audioSourcePlayerGeneral;
	private AudioMovableScript _audioSourcePlayerHeart;
	private AudioMovableScript _audioSourcePlayerHandItem;
	
	// UI HUD stuff
	private Text _HeartbeatRate;
	private Text _InfectionRemainingTime;
	private Text _StaminaBoostTime;
	private Text _StaminaLevel;
	
	private Text _ObjectiveCount;
	
	private GameObject _uiInformation;
	private GameObject _uiInventory;
	
	void Awake() {
		_playerMotor = this.GetComponent<PlayerMotor>();
		
		// Expects at least four AudioMovableScript children, in hierarchy order feet, general,
		// heart and hand item; with fewer, the indexing throws.
		AudioMovableScript[] asrc = this.GetComponentsInChildren<AudioMovableScript>();
		_audioSourceFeet = asrc[0];
		_audioSourcePlayerGeneral = asrc[1];
		_audioSourcePlayerHeart = asrc[2];
		_audioSourcePlayerHandItem = asrc[3];
		
		
		// Both UI roots must be children of a scene object named MainGameObject for these lookups
		// to resolve.
		_uiInformation = GameObject.Find("MainGameObject").transform.Find("[UIInformation]").gameObject;
		_uiInventory = GameObject.Find("MainGameObject").transform.Find("[UIInventoryCanvas]").gameObject;
		
		Transform uiInfo = _uiInformation.transform;
		_HeartbeatRate = uiInfo.Find("HeartbeatRate").GetComponent<Text>();
		_InfectionRemainingTime =  uiInfo.Find("TimeRemaining").GetComponent<Text>();
		_StaminaBoostTime = uiInfo.Find("StaminaBoostTime").GetComponent<Text>();
		_StaminaLevel = uiInfo.Find("StaminaLevelPerc").GetComponent<Text>();
		
		_ObjectiveCount = uiInfo.Find("ObjectivesCount").GetComponent<Text>();
	}
	
	void Start () {
		_torchScript = Torch.GetComponent<TorchScript>();
		
		// A new inventory replaces any serialized one each time Start runs.
		playerInventory = new PlayerInventory();
		_playerInventoryScript = GetComponent<PlayerInventoryScript>();

		_playerEffects = GetComponent<PlayerEffects>();

		// The objective HUD starts at zero out of the total, and AddPUAOtoInventory later raises
		// the number before the slash.
		_ObjectiveCount.text = "0/" + StaticVariables.howManyObjectives;
	}

	void Infection() {
		if(_playerEffects.infectionEffect.enabled) {
			// Shows the remaining infection time truncated to whole seconds, so 12.8 is shown as
			// 12.
			_InfectionRemainingTime.text = "" + (int)_playerEffects.infectionEffect._timeDelta;
		}
	}
	
	void Adrenaline() {
		if(_playerEffects.adrenalineEffect.enabled) {
			_StaminaBoostTime.text = "" + (int)_playerEffects.adrenalineEffect._timeDelta;
		}
	}
	
	public bool IsStaminaBoostActive() {
		return (_playerEffects.adrenalineEffect._timeDelta > 0.0f);
	}

	public void GotHit(float hitPoints) {
		// Checks whether the hit would push the total over MaxPulse. With pulseMod 0, effects
		// modifier 0, base 85, a hit of 50 and a full sprint worth 23, the total is 158, under
		// 200, so the hit is added to pulseMod. A fatal hit zeroes currentPulse instead.
		if (hitPoints + healthPulseClass.pulseMod + healthPulseClass.currentPulse + _playerEffects.GetPulseModifier() + (healthPulseClass.runDelta * healthPulseClass.pulseAddToSprint) > healthPulseClass.MaxPulse) {
			healthPulseClass.currentPulse = 0f;
			healthPulseClass.isAlive = false;
		} else {
			healthPulseClass.pulseMod += hitPoints;
		}
		// The damage effect plays whether or not the hit was fatal.
		_playerEffects.damageEffect.GotHit();
	}

	public void SwitchTorchOnOff()
	{
		_torchScript.SwitchOnOff();
	}

	void Update()
	{
		// Repeats the death check every frame, because runDelta and the effects modifier can raise
		// the pulse without a hit.
		if (healthPulseClass.currentPulse + healthPulseClass.pulseMod + _playerEffects.GetPulseModifier() + (healthPulseClass.runDelta * healthPulseClass.pulseAddToSprint) > healthPulseClass.MaxPulse) {
			healthPulseClass.isAlive = false;
		}

		if (healthPulseClass.isAlive) {
			Infection();
			Adrenaline();
			// Stamina is shown as a whole percentage, so 0.456 is shown as 45.
			_StaminaLevel.text = "" + (int)(_playerMotor.playerMotorSprinting.staminaLevel * 100f);

			_torchScript.UseLight(this);

			Sound ();
		}

		// Backquote toggles both canvases even when the player is dead; each flips its own state,
		// so they match only if they started equal.
		if(Input.GetKeyDown(KeyCode.BackQuote)) {
			_uiInformation.SetActive(!_uiInformation.activeSelf);
			_uiInventory.SetActive(!_uiInventory.activeSelf);
		}

	}

	public StaminaLevels staminaLevels = new StaminaLevels();

	/// <summary>
	/// Breath thresholds: a stamina of exactly 1 breathes normally, [0.7, 1) runs light, [0.3, 0.7)
	/// medium, and below 0.3 hard.
	/// </summary>
	[Serializable]
	public class StaminaLevels {
		public float LightMedium = 0.7f;
		public float MediumHard = 0.3f;
	}

	void Sound () {
		// Player general sounds
		string clipname = string.Empty;
		float staminaLevel = _playerMotor.playerMotorSprinting.staminaLevel;
		// Only a full bar of exactly 1 picks normal breathing; a value above 1 matches no branch
		// and leaves the clip name empty.
		if (staminaLevel == 1f) {
			clipname = "BreathNormal";
		} else if (staminaLevel < 1f && staminaLevel >= staminaLevels.LightMedium) {
			clipname = "BreathRunLight";
		} else if (staminaLevel < staminaLevels.LightMedium && staminaLevel >= staminaLevels.MediumHard) {
			clipname = "BreathRunMedium";
		} else if (staminaLevel < staminaLevels.MediumHard) {
			clipname = "BreathRunHard";
		}
		_audioSourcePlayerGeneral.PlaySound(clipname);
		
		// Player movement sound
		if (_playerMotor.playerMotorMovement.velocity != Vector3.zero && _playerMotor.isGrounded) {
			// Footsteps play only while moving on the ground, and sprinting takes precedence over
			// crouching.
			if (_playerMotor.playerMotorSprinting.isSprinting) {
				clipname = "Run";
			} else if (_playerMotor.playerMotorCrouching.isCrouching) {
				clipname = "Crouch";
			} else {
				clipname = "Walk";
			}

			_audioSourceFeet.PlaySound(clipname);
		}
		
		// Player heart sounds
		if (_playerMotor.playerMotorSprinting.isSprinting) {
			if (_playerMotor.playerMotorMovement.velocity != Vector3.zero) {
				// Sprinting raises runDelta only while actually moving, and it is clamped at 1.
				healthPulseClass.runDelta += Time.deltaTime * healthPulseClass.sprintMods.sprintRaisePerSec;
				if (healthPulseClass.runDelta > 1f) {
					healthPulseClass.runDelta = 1f;
				}
			}
		} else {
			if (_playerMotor.playerMotorMovement.velocity != Vector3.zero) {
				// Without sprint, runDelta decays faster while moving than while standing, and it
				// is clamped at 0.
				healthPulseClass.runDelta -= Time.deltaTime * healthPulseClass.sprintMods.movingLowerPerSec;
			} else {
				healthPulseClass.runDelta -= Time.deltaTime * healthPulseClass.sprintMods.standingLowerPerSec;
			}
			if (healthPulseClass.runDelta < 0f) {
				healthPulseClass.runDelta = 0f;
			}
		}
		
		// The heart clip is picked by the extra pulse divided by the headroom. For example,
		// pulseMod 0 and runDelta 0.5 give 11.5 / (200 - 85), about 0.1, passed as a string.
		_audioSourcePlayerHeart.PlaySound("" + (healthPulseClass.pulseMod + (healthPulseClass.runDelta * healthPulseClass.pulseAddToSprint)) / (healthPulseClass.MaxPulse - healthPulseClass.currentPulse));
		
		// The HUD heartbeat uses the same sum as the death check, truncated to an integer.
		_HeartbeatRate.text = "" + (int)(healthPulseClass.currentPulse + healthPulseClass.pulseMod + _playerEffects.GetPulseModifier() + (healthPulseClass.runDelta * healthPulseClass.pulseAddToSprint));
	}
	
	public void SwitchItem() {
		_torchScript.SwitchTorch();
		_audioSourcePlayerHandItem.PlaySound("Torch/Switch");
	}
	
	/// <summary>
	/// Item 1 is battery, 2 antidote, 3 propranolol and 4 adrenaline. Any other number does nothing.
	/// </summary>
	public void UseItem(int number) {
		switch (number) {
			case 1:
				ReloadBattery();
				break;
			case 2:
				UseAntidote();
				break;
			case 3:
				UsePropranolol();
				break;
			case 4:
				UseAdrenaline();
				break;
			default:
				break;
		}
	}
	
	public void ReloadBattery() {
		// The battery reload is refused inside a magnetic field. GetPUAO must succeed before
		// anything else runs, and the UI count is then refreshed from the inventory list.
		if (!isInMagneticField && playerInventory.GetPUAO("battery")) {
			int ID = StaticFunctions.StringIDtoIntID("battery");
			_playerInventoryScript.SetNumberOfPUAOs(ID, playerInventory.puao_ID_list[ID].count);
			_audioSourcePlayerHandItem.PlaySound("Torch/Reload");
			_torchScript.ReloadBattery();
		}
	}
	
	public void UseAntidote() {
		if (playerInventory.GetPUAO("antidote")) {
			int ID = StaticFunctions.StringIDtoIntID("antidote");
			_playerInventoryScript.SetNumberOfPUAOs(ID, playerInventory.puao_ID_list[ID].count);
			_audioSourcePlayerHandItem.PlaySound("Propranolol/Propranolol");
			_playerEffects.UsedAntidote();
		}
	}

	public void UsePropranolol() {
		if (playerInventory.GetPUAO("propranolol")) {
			int ID = StaticFunctions.StringIDtoIntID("propranolol");
			_playerInventoryScript.SetNumberOfPUAOs(ID, playerInventory.puao_ID_list[ID].count);
			_audioSourcePlayerHandItem.PlaySound("Propranolol/Propranolol");
			_playerEffects.UsedPropranolol();
		}
	}

	public void UseAdrenaline() {
		if (playerInventory.GetPUAO("adrenaline")) {
			int ID = StaticFunctions.StringIDtoIntID("adrenaline");
			_playerInventoryScript.SetNumberOfPUAOs(ID, playerInventory.puao_ID_list[ID].count);
			_playerEffects.UsedAdrenaline();
			// Adrenaline also lets the player sprint again right away.
			_playerMotor.playerMotorSprinting.canSprint = true;
			_audioSourcePlayerHandItem.PlaySound("Adrenaline/Adrenaline");
		}
	}
	private void InMagneticField(Collider collider) {
		// Because of this flag, repeated calls from OnTriggerStay apply the field's speed modifier
		// only once per entry.
		if (!isInMagneticField) {
			isInMagneticField = true;
			// Every MagneticField-tagged collider must carry a MagneticField component.
			_playerMotor.playerMotorMovement.speedModifier = collider.GetComponent<MagneticField>().speedModifier;
			_playerEffects.magneticFieldEffect.inMagneticField = true;
		}
	}
	
	private void OutOfMagneticField(Collider collider) {
		if (isInMagneticField) {
			isInMagneticField = false;
			// Leaving the field restores normal speed by setting the modifier back to 1.
			_playerMotor.playerMotorMovement.speedModifier = 1f;
			_playerEffects.magneticFieldEffect.inMagneticField = false;
		}
	}
	
	
	void OnTriggerEnter(Collider collider) {
		if (collider.gameObject.tag == "MagneticField") {
			InMagneticField(collider);
		} else if (collider.gameObject.tag == "PickupableObject" || collider.gameObject.tag == "Battery" || collider.gameObject.tag == "EnergyCell") {
			PlayerPickupableObjectController.PickupableObjectInRange(this, collider);
		} else if(collider.gameObject.tag == "Log") {
			PlayerPickupableObjectController.LogInRange(this, collider);
		}
	}
	/// <summary>
	/// Repeats the Enter dispatch on each physics step while the player overlaps the collider, so
	/// the in-range handling keeps running.
	/// </summary>
	void OnTriggerStay(Collider collider) {
		if (collider.gameObject.tag == "MagneticField") {
			InMagneticField(collider);
		} else if (collider.gameObject.tag == "PickupableObject" || collider.gameObject.tag == "Battery" || collider.gameObject.tag == "EnergyCell") {
			PlayerPickupableObjectController.PickupableObjectInRange(this, collider);
		} else if(collider.gameObject.tag == "Log") {
			PlayerPickupableObjectController.LogInRange(this, collider);
		}
	}
	/// <summary>
	/// Leaving only turns the glow off. Pickupable and log tags require a PickUpAbleObject component.
	/// </summary>
	void OnTriggerExit(Collider collider) {
		if (collider.gameObject.tag == "MagneticField") {
			OutOfMagneticField(collider);
		}
		
		if (collider.gameObject.tag == "PickupableObject" || collider.gameObject.tag == "Battery" || collider.gameObject.tag == "EnergyCell") {
			PickUpAbleObject tmp = collider.GetComponent<PickUpAbleObject>();
			tmp.GlowInRange(false);
		}
		
		if(collider.gameObject.tag == "Log") {
			PickUpAbleObject tmp = collider.GetComponent<PickUpAbleObject>();
			tmp.GlowInRange(false);
		}
	}

	public void SwitchInventoryOnOff() {
		// The inventory can't open while the player is dead or using a keypad, and the log
		// subjects are refilled each time it becomes visible.
		if (healthPulseClass.isAlive && !isUsingKeypad) {
			_playerInventoryScript.SwitchOnOff();
			if(_playerInventoryScript.inventoryVisible) {
				_playerInventoryScript.FillLogsSubjects(playerInventory.GetLogsSubjects());
			}
		}
	}
	
	public bool CanPlayerMove() {
		// Moving also needs the motor's canControl, which item use does not.
		return (!_playerInventoryScript.inventoryVisible && !isUsingKeypad && _playerMotor.canControl);
	}
	
	public bool CanPlayerUseItems() {
		return (!_playerInventoryScript.inventoryVisible && !isUsingKeypad);
	}
	
	public void OpenLogFileNumber(int ID) {
		// Adds the log list's scroll shift to the clicked row to get the log ID, so row 2 with a
		// shift of 5 reads log 7.
		_playerInventoryScript.FillLogTextArea(playerInventory.ReadLog(ID + _playerInventoryScript.GetLogViewShift()));
	}
	
	public bool AddPUAOtoInventory(string ID) {
		if (playerInventory.AddPUAO(ID)) {
			// Objectives have no item count in the UI; they raise the HUD counter by reading the
			// character before the slash, so "2/5" becomes "3/5".
			if(ID != "objective") {
				int id = StaticFunctions.StringIDtoIntID(ID);
				_playerInventoryScript.SetNumberOfPUAOs(id, playerInventory.puao_ID_list[id].count);
			} else {
				_ObjectiveCount.text = (int.Parse(_ObjectiveCount.text.Substring(0,1)) + 1) + "/" + StaticVariables.howManyObjectives;
			}
			// Returns true only when the inventory accepted the pickup.
			return true;
		} else {
			return false;
		}
	}
};
