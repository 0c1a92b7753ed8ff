/*
 * Caches four inventory buttons and their labels once in Init, and SetNumberOfItems then rewrites
 * one label's count.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerPUAOInventory {

	private Button[] _buttons;
	private Text[] _buttonsText;
	
	public PlayerPUAOInventory() {
	}
	
	public void Init(GameObject uiInventoryCanvas){
		_buttons = new Button[4];
		_buttonsText = new Text[4];

		for(int i = 0; i < 4; i++){
			_buttons[i] = uiInventoryCanvas.transform.Find("Panel/InvButton"+(i+1)).GetComponent<Button>();
			_buttonsText[i] = _buttons[i].transform.Find("Text").GetComponent<Text>();
			_buttonsText[i].text = "0";
		}
	}

	/// <summary>
	/// Index i must be 0 to 3, and Init must have run first.
	/// </summary>
	public void SetNumberOfItems(int i, int number){
		_buttonsText[i].text = number.ToString ();
	}
}
