/*
 * When this end-game object is enabled, it frees and shows the cursor and pauses the game by
 * setting time scale to zero. It then hides four sibling UI objects, each found by name under its
 * parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndGameScript : MonoBehaviour {

	void OnEnable () {
		Cursor.lockState = CursorLockMode.None;
		Cursor.visible = true;
		Time.timeScale = 0f;
		this.transform.parent.FindChild("[UIInformation]").gameObject.SetActive(false);
		this.transform.parent.FindChild("[UICanvas]").gameObject.SetActive(false);
		this.transform.parent.FindChild("[UIInventoryCanvas]").gameObject.SetActive(false);
		this.transform.parent.FindChild("[EscapeMenu]").gameObject.SetActive(false);
	}


}
