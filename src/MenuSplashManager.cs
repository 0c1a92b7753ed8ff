/*
 * A persistent singleton holding the showSplash flag that FadeImageScript reads. The first
 * instance keeps itself across scene loads and sets the flag to true in Start. After each level
 * load, it destroys any object named CheckForMenuSplash.
 */
using UnityEngine;

public class MenuSplashManager : MonoBehaviour {

	static MenuSplashManager _instance = null;

	public static MenuSplashManager instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = (MenuSplashManager)FindObjectOfType(typeof(MenuSplashManager));
				DontDestroyOnLoad(_instance.gameObject);
			}
			
			return _instance;
		}
	}
	

	public bool showSplash {get; set;}

	void Start()
	{
		if(_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(this);
		}
		else
		{
			if(this != _instance)
				Destroy(this.gameObject);
		}
		gameObject.name = "MenuSplashManager";
		showSplash = true;
		DontDestroyOnLoad(gameObject);
	}

	void OnLevelWasLoaded(int number)
	{
		GameObject _go = GameObject.Find("CheckForMenuSplash");
		if(_go != null)
			Destroy(_go);
	}


}
