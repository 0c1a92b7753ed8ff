/*
 * Holds the bool and slider option arrays. It loads them from SaveLoad in Awake and in
 * LoadLastChanges, publishes them to the static GameOptions, and writes them back with
 * ApplyChanges. Saved arrays replace the inspector arrays only when they are present, so a save
 * without options keeps the defaults.
 */
using System;
using UnityEngine;

public class GameOptionsScript : MonoBehaviour 
{
	public GameOptionBool[] gameOptionsBool = new GameOptionBool[0];
	public GameOptionSlider[] gameOptionsSlider = new GameOptionSlider[0];
	
	private SaveData _saveData = new SaveData();
	
	void Awake() 
	{
		_saveData = SaveLoad.Load();
		
		if (_saveData.gameOptionsBool != null) 
		{
			gameOptionsBool = _saveData.gameOptionsBool;
		}
		if (_saveData.gameOptionsSlider != null) 
		{
			gameOptionsSlider = _saveData.gameOptionsSlider;
		}
		
		// GameOptions receives the same array references, so any edit made through it, such as a
		// slider value, is also in these fields when ApplyChanges saves them.
		GameOptions.gameOptionsBool = gameOptionsBool;
		GameOptions.gameOptionsSlider = gameOptionsSlider;
	}
	
	public void ApplyChanges()
	{
		_saveData.gameOptionsBool = gameOptionsBool;
		_saveData.gameOptionsSlider = gameOptionsSlider;
		
		SaveLoad.Save(_saveData);
	}
	
	public void LoadLastChanges()
	{
		// Reloading throws away unsaved edits and repeats the steps from Awake.
		_saveData = SaveLoad.Load();
		
		if (_saveData.gameOptionsBool != null) 
		{
			gameOptionsBool = _saveData.gameOptionsBool;
		}
		if (_saveData.gameOptionsSlider != null) 
		{
			gameOptionsSlider = _saveData.gameOptionsSlider;
		}
		
		GameOptions.gameOptionsBool = gameOptionsBool;
		GameOptions.gameOptionsSlider = gameOptionsSlider;
	}
}




[System.Serializable]
public class GameOption
{
	public bool enabled = false;
	public string name = string.Empty;
}

[System.Serializable]
public class GameOptionBool : GameOption {

}

[System.Serializable]
public class GameOptionSlider : GameOption
{
	public float min = 0;
	public float max = 2;
	public float value = 1.0f;
}

[System.Serializable]
public class GameOptionList : GameOption
{
	public string[] options;
}
