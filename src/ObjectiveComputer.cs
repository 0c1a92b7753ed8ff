/*
 * A trigger terminal that checks whether the player carries enough objective items. With too few,
 * it shows the not-enough text. With enough, it switches the listed objects off and on, generates
 * a random code from 0 to 9999, shows it, and passes it to the keypad. Once the code exists, the
 * terminal ignores further entries.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class ObjectiveComputer : MonoBehaviour
{

	public GameObject[] objectsToSwitchOff;
	public GameObject[] objectsToSwitchOn;

	string _text;
	public string textWhenNotEnough = "Need moar data! D:";
	public string textWhenEnough = "You are ready to proceed :)";

	PlayerScript _playerScript;
	public GameObject keypad;

    /// <summary>
    /// Returns empty until the code exists, and after that reads the code back from the on-screen
    /// text.
    /// </summary>
    public string code
    {
        get
        {
            if(_foundAll)
            {
                return _uiText.text;
            }
            return string.Empty;
        }
    }

	bool _foundAll;

	Text _uiText;
	void Awake()
	{
		_uiText = this.transform.GetComponentInChildren<Text>();
	}

	void OnTriggerEnter (Collider collider)
	{
		if(collider.tag == "Player" && !_foundAll)
		{
			// The player's script is cached on first entry.
			if(_playerScript == null)
			{
				_playerScript = collider.GetComponent<PlayerScript>();
			}
			
			// Compares the count stored under the objective ID with the required total.
			if(_playerScript.playerInventory.puao_ID_list[StaticFunctions.StringIDtoIntID("objective")].count < StaticVariables.howManyObjectives)
			{
				_text = textWhenNotEnough;
			}
			else
			{
				_text = textWhenEnough;
				if(objectsToSwitchOff.Length > 0)
				{
					foreach(GameObject x in objectsToSwitchOff)
					{
						if(x != null)
							x.SetActive(false);
					}
				}
				if(objectsToSwitchOn.Length > 0)
				{
					foreach(GameObject x in objectsToSwitchOn)
					{
						if(x != null)
							x.SetActive(true);
					}
				}
				
				int randomNumber;
				// Rerolls until CheckRandomness accepts the number.
				do
				{
					randomNumber = UnityEngine.Random.Range(0, 10000);
				}
				while (!StaticFunctions.CheckRandomness(randomNumber));
				_text = randomNumber.ToString() + string.Empty;
				_foundAll = true;
			}

			_uiText.text = _text;
			// The keypad receives the same text as the screen, so before the code exists it gets
			// the not-enough message.
			if(keypad != null)
				keypad.GetComponent<Keypad>().code = _text;

		}
	}

	void OnTriggerStay (Collider collider) {
	}

	void OnTriggerExit (Collider collider)
	{

	}
}
