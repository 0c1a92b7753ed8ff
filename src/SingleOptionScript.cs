/*
 * Binds a UI Slider to the named GameOptionSlider. On enable and on start it sets the slider from
 * the option, and each Update writes the slider back into the option. The slider works from 0 to
 * 1, the option from its own min to max. Bool options do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SingleOptionScript : MonoBehaviour 
{
	private Slider _slider;
	private Selectable _selectable;
	
	public enum Type { Bool, Slider }
	
	public Type typeOfOption;
	public string nameOfOption = string.Empty;
	
	void Awake()
	{
		if (nameOfOption.Length == 0) 
		{
			Debug.LogError("Can't handle option without name");
		}
	}
	
	void OnEnable()
	{
		switch (typeOfOption) 
		{
		case Type.Bool:
			
			
			break;
			
		case Type.Slider:
			
			_slider = GetComponent<Slider>();
			LoadSliderData();
			
			break;
		}
	}
	
	void Start()
	{
		switch (typeOfOption) 
		{
		case Type.Bool:
			
			
			break;
			
		case Type.Slider:
			
			_slider = GetComponent<Slider>();
			LoadSliderData();
			
			break;
		}
	}
	
	void LoadSliderData()
	{
		GameOptionSlider gameOptionSlider = GameOptions.SearchSlider(nameOfOption);
		if (gameOptionSlider != null && gameOptionSlider.enabled)
		{
			var valueDelta = gameOptionSlider.max - gameOptionSlider.min;
			// Maps the option into 0 to 1: a value of 1 with min 0 and max 2 gives 0.5.
			_slider.value = (gameOptionSlider.value - gameOptionSlider.min) / valueDelta;
		}
		else if (gameOptionSlider == null)
		{
			Debug.LogError("Couldn't find option. Check option name.");
		}
	}
	
	void Update()
	{
		switch (typeOfOption) 
		{
		case Type.Bool:
			
			
			break;
			
		case Type.Slider:
			
			HandleSlider();
			
			break;
		}
	}
	
	void HandleSlider()
	{
		GameOptionSlider gameOptionSlider = GameOptions.SearchSlider(nameOfOption);
		if (gameOptionSlider != null && gameOptionSlider.enabled)
		{
			var valueDelta = gameOptionSlider.max - gameOptionSlider.min;
			// The inverse mapping: a slider at 0.75 with min 0 and max 2 gives 1.5, and the option
			// follows the slider every frame.
			gameOptionSlider.value = valueDelta * _slider.value + gameOptionSlider.min;
		}
		else if (gameOptionSlider == null)
		{
			Debug.LogError("Couldn't find option. Check option name.");
		}
	}
}
