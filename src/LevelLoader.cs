/*
 * Loads a scene asynchronously from a throwaway object. Load creates a new object carrying this
 * component and runs the load in a coroutine. The object survives the scene change, hands the
 * async operation to the LevelManager, and destroys itself once a level has loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelLoader : MonoBehaviour {
	
	public static void Load(string level_name, LevelManager lvlMgr)
	{
		GameObject gameObject = new GameObject("LevelLoader");
		LevelLoader levelLoader = gameObject.AddComponent<LevelLoader>();
		levelLoader.StartCoroutine(levelLoader.InnerLoad(level_name, lvlMgr));
	}
	
	IEnumerator InnerLoad(string level_name, LevelManager lvlMgr) {

		// Without this, the object running the coroutine would be destroyed by the load it
		// started.
		DontDestroyOnLoad(gameObject);


		AsyncOperation async = Application.LoadLevelAsync(level_name);
		lvlMgr.async = async;

    		yield return async;
	}
	void OnLevelWasLoaded(int number) {
		Destroy(gameObject);
	}
}
