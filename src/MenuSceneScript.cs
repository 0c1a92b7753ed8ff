/*
 * Main-menu controller. LoadLevel hides the menu and locks the cursor. Update then fades the music
 * volume and raises a screen-overlay intensity over howLongFadeOut_Sec seconds, after which it
 * asks LevelManager to load the chosen scene. ExitGame quits the application.
 */
using UnityEngine;
using System.Collections;

public class MenuSceneScript : MonoBehaviour 
{

	public GameObject mainMenuMusicObject;
	public bool test = true;
	public float howLongFadeOut_Sec = 3f;


	public GameObject mainCamera;
	public GameObject uiCanvas;

	bool _loadLevel;
	string _levelName;
	float _fadeOutDelta;
	AudioSource _mainMenuMusicObjectAudioSource;
	float _baseMusicVolume;
	ScreenOverlayCS _screenOverlayCS;

	// Use this for initialization
	void Start () 
	{
		_mainMenuMusicObjectAudioSource = mainMenuMusicObject.GetComponent<AudioSource>();
		_baseMusicVolume = _mainMenuMusicObjectAudioSource.volume;
		_screenOverlayCS = mainCamera.GetComponent<ScreenOverlayCS>();
	}
	
	public void LoadLevel(string name)
	{
		uiCanvas.SetActive(false);
		_loadLevel = true;
		_levelName = name;

		Cursor.visible = false;
		Cursor.lockState = CursorLockMode.Locked;
		
	}

	GameObject _instantiatedMainGameObject;

	// Update is called once per frame
	void Update ()
	{
		if(_loadLevel)
		{
			// Loading begins on the first frame after the elapsed time passes the fade length, and
			// clearing the flag makes it begin only once.
			if(_fadeOutDelta > howLongFadeOut_Sec)
			{
				LevelManager.instance.Load(_levelName);
				_loadLevel = false;
			}
			else
			{
				_fadeOutDelta += Time.deltaTime; 
				// Volume drops by one per fade length from its start value: a base of 1 with a 3 s
				// fade reads 0.5 at 1.5 s.
				_mainMenuMusicObjectAudioSource.volume = _baseMusicVolume - _fadeOutDelta/howLongFadeOut_Sec;
				// Intensity follows 1.2 times the fade fraction until it passes 1, at 5/6 of the
				// fade, and from then on it climbs by 5 per second.
				if(_screenOverlayCS.intensity > 1f)
				{
					_screenOverlayCS.intensity += Time.deltaTime*5f;
				}
				else
				{
					_screenOverlayCS.intensity = _fadeOutDelta/howLongFadeOut_Sec*1.2f; 
				}
			}
		}
	}

	IEnumerator LoadingLevel()
	{

		AsyncOperation async = Application.LoadLevelAsync(_levelName);

		while(!async.isDone)
		{
			Debug.Log (async.progress);
			yield return async;
		}
	}

	public void ExitGame()
	{
		Application.Quit();
	}

	void OnLevelWasLoaded(int level)
	{
	}

}
