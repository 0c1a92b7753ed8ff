/*
 * Builds the log and item-count views in Awake and binds each to a canvas under MainGameObject,
 * then forwards toggling, log filling, scrolling and count updates to them. Toggling keeps the two
 * canvases in opposite states and ties the cursor lock to the log canvas.
 */
using System;
using UnityEngine;
using RAIN.Navigation.NavMesh;
using HutongGames.PlayMaker;


public class PlayerInventoryScript : MonoBehaviour {

	public PlayerLogInventory playerLogInventory;
	public PlayerPUAOInventory playerPUAOInventory;
	
	[NonSerialized]
	public bool inventoryVisible = false;

	private GameObject _uiCanvas;
	private GameObject _uiInventoryCanvas;

	// Use this for initialization
	void Awake () {
		playerLogInventory = new PlayerLogInventory ();
		playerPUAOInventory = new PlayerPUAOInventory ();

		GameObject mainGameObject = GameObject.Find ("MainGameObject");
		_uiCanvas = mainGameObject.transform.FindChild ("[UICanvas]").gameObject;
		_uiInventoryCanvas = mainGameObject.transform.FindChild ("[UIInventoryCanvas]").gameObject;


		playerLogInventory.Init (_uiCanvas);
		playerPUAOInventory.Init (_uiInventoryCanvas);
	}

	public void SwitchOnOff() {
		_uiCanvas.SetActive (!_uiCanvas.activeSelf);
		// Reads the already toggled state, so the inventory canvas always ends up opposite the log
		// canvas.
		_uiInventoryCanvas.SetActive (!_uiCanvas.activeSelf);
		inventoryVisible = _uiCanvas.activeSelf;

		if (_uiCanvas.activeSelf) {
			Cursor.visible = true;
			Cursor.lockState = CursorLockMode.None;
		} else {
			Cursor.visible = false;
			Cursor.lockState = CursorLockMode.Locked;
		}

		// Hiding the log canvas also resets the log view through SwitchOff.
		if (!inventoryVisible) {
			playerLogInventory.SwitchOff ();
		}
	}

	public int GetLogViewShift(){
		return playerLogInventory.shift;
	}

	public void FillLogsSubjects (string[] logSubjects){
		playerLogInventory.FillLogsSubjects (logSubjects);
	}

	public void FillLogTextArea(string text){
		playerLogInventory.FillLogTextArea (text);
	}

	/// <summary>
	/// Scroll events are ignored while the log canvas is hidden.
	/// </summary>
	public void ScrollbarValueChanged(){
		if (inventoryVisible) {
			playerLogInventory.ScrollBarValueChanged ();
		}
	}

	public void SetNumberOfPUAOs(int i, int number){
		playerPUAOInventory.SetNumberOfItems (i, number);
	}
}
