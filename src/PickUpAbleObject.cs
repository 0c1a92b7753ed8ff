/*
 * A collectable whose child renderers glow while the player is in range. Awake reads the glow
 * colour from the first renderer's material and sets every renderer to black. Update writes either
 * the colour or black to all renderers, but only when the glow state changes. Other code can call
 * PlaySound to play the pickup sound on the next frame, or SetToActive to hide the object along
 * with its collider.
 */
using UnityEngine;

public class PickUpAbleObject : MonoBehaviour {

	AudioImmovableScript _audioSourceObject;

	[System.NonSerialized] public bool pickedUp;

	public string PUAO_ID = string.Empty;

	bool _isGlowing;
	Color _glowColour;
	Color _actualGlowColour;

	void Awake()
	{
		_audioSourceObject = GetComponentInChildren<AudioImmovableScript>();
		_glowColour = GetComponentInChildren<Renderer>().material.GetColor("_MKGlowColor");
		_actualGlowColour = Color.black;
		Renderer[] arrRenderers =  GetComponentsInChildren<Renderer>();
		foreach(Renderer x in arrRenderers)
		{
			x.material.SetColor("_MKGlowColor", Color.black);
		}
	}

	void Update()
	{

		if(pickedUp)
		{
			pickedUp = false;
			_audioSourceObject.PlaySound();
		}

		if(_isGlowing)
		{
			// Comparing against the stored colour means materials are rewritten only on a change.
			if(_actualGlowColour != _glowColour)
			{
				_actualGlowColour = _glowColour;
				Renderer[] arrRenderers =  GetComponentsInChildren<Renderer>();
				foreach(Renderer x in arrRenderers)
				{
					x.material.SetColor("_MKGlowColor", _actualGlowColour);
				}
			}
		}
		else if(_actualGlowColour == _glowColour)
		{
			// Reached on the first frame after the glow turns off.
			_actualGlowColour = Color.black;
			Renderer[] arrRenderers =  GetComponentsInChildren<Renderer>();
			foreach(Renderer x in arrRenderers)
			{
				x.material.SetColor("_MKGlowColor", _actualGlowColour);
			}
		}


	}

	public void GlowInRange(bool playerInRange)
	{
		_isGlowing = playerInRange;
	}

	public void SetToActive(bool value)
	{
		GetComponent<Collider>().enabled = value;
		Renderer[] arrRenderers =  GetComponentsInChildren<Renderer>();
		foreach(Renderer x in arrRenderers)
		{
			x.enabled = value;
		}


	}

	public void PlaySound()
	{
		// The sound plays on the next Update, which also clears the flag.
		pickedUp = true;
	}
}
