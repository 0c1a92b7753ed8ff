/*
 * A persistent singleton that shows a loading UI, starts an async scene load through LevelLoader,
 * and hides the UI once a new level has loaded. Any later instance destroys its object in Awake.
 * After a load, it logs the operation's progress each frame until the progress reaches 1.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour {

	/// <summary>
	/// Set by LevelLoader and stays null until a load starts.
	/// </summary>
	[NonSerialized] public AsyncOperation async;

	public GameObject loadingUI;

	static LevelManager _instance = null;



	public static LevelManager instance
	{
		get
		{
			// The lazy lookup makes the first LevelManager found in the scene the instance and
			// keeps it across loads.
			if(_instance == null)
			{
				_instance = (LevelManager)FindObjectOfType(typeof(LevelManager));
				DontDestroyOnLoad(_instance.gameObject);
			}
			
			return _instance;
		}
	}
	
	void Awake()
	{
		if(_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(this);
		}
		else
		{
			// A second copy, such as one placed in a later scene, removes its whole object.
			if(this != _instance)
				Destroy(this.gameObject);
		}

		if(loadingUI == null)
		{
			Debug.LogError("Loading UI not assigned");
		}
		else
			loadingUI.SetActive(false);
	}

	public void Load(string level_name)
	{

		loadingUI.SetActive(true);
		LevelLoader.Load(level_name, this);
	}

	bool show;

	void Update()
	{
		if(show)
		{
			Debug.Log(async.progress);
			if(async.progress == 1f)
			{
				show = false;
			}
		}


	}


	void OnLevelWasLoaded(int number)
	{
		if(async != null)
			Debug.Log (async.isDone);
		if(async != null)
			Debug.Log (async.progress);

		show = true;
		loadingUI.SetActive(false);
	}
}
