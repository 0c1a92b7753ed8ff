/*
 * Runs the in-game pause flow while the end-game screen is off. For a living player, Escape
 * toggles the escape menu. Once the player is dead, the escape menu is opened as a death screen.
 * Opening the menu frees the cursor and sets time scale to zero, and closing it restores both. The
 * class also loads levels and forwards log-file requests to the player script.
 */
using UnityEngine;

public class GameClass : MonoBehaviour 
{

	public GameObject UICanvas;
	public GameObject UIInventoryCanvas;
	public GameObject UIEscapeMenu;
	
	PlayerScript _playerScript;

	void Awake()
	{
		_playerScript = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
	}

	public GameObject EndGameScript;

	void Update()
	{
		if(!EndGameScript.activeSelf)
		{
			if(_playerScript.healthPulseClass.isAlive)
				{
					// Escape is ignored while a keypad is in use or UICanvas is active.
					if(Input.GetButtonDown("Escape") && !_playerScript.isUsingKeypad && !UICanvas.activeSelf)
						{
						CloseMenu();
					}
				}
			else
			{
				// EndGameMenu activates the escape menu, so this check sets up the death screen
				// only once rather than every frame.
				if(!UIEscapeMenu.activeSelf)
				{
					EndGameMenu();
				}
			}
		}

	}

	public void LoadLevel(string name)
	{
		// Time scale is reset because the pause menu leaves it at zero.
		gameObject.SetActive(false);
		Application.LoadLevel(name);
		Time.timeScale = 1f;
	}

	public void CloseMenu()
	{
		// Escape steps back one level: from options to the main panel, or from the main panel out
		// of the menu entirely.
		if(UIEscapeMenu.activeSelf)
		{
			GameObject go = UIEscapeMenu.transform.Find("OptionsMenuPanel").gameObject;
			if(go.activeSelf)
			{
				go.SetActive(false);
				UIEscapeMenu.transform.Find("MainMenuPanel").gameObject.SetActive(true);
			}
			else
			{
				Cursor.lockState = CursorLockMode.Locked;
				Cursor.visible = false;
				Time.timeScale = 1f;
				UIEscapeMenu.SetActive(false);
				UIInventoryCanvas.SetActive(true);
			}
		}
		else
		{
			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = true;
			Time.timeScale = 0f;
			UIEscapeMenu.SetActive(true);
			UIInventoryCanvas.SetActive(false);

		}

	}

	public void EndGameMenu()
	{
		Time.timeScale = 0f;
		Cursor.lockState = CursorLockMode.None;
		Cursor.visible = true;
		UIEscapeMenu.SetActive(true);
		UIInventoryCanvas.SetActive(false);
		UICanvas.SetActive(false);
		// The death screen hides the continue button and shows the death text.
		UIEscapeMenu.transform.Find ("MainMenuPanel/ContinueGameButton").gameObject.SetActive(false);
		UIEscapeMenu.transform.Find ("MainMenuPanel/You_Died_Text").gameObject.SetActive(true);
	}

	public void OpenLogNumber(int ID)
	{
		_playerScript.OpenLogFileNumber(ID);
	}

}
