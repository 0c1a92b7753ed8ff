/*
 * Plays a splash sequence over child raw images. The last raw image is an overlay whose alpha is
 * animated, and each earlier one is a splash shown in turn. A coroutine fades the overlay out,
 * holds, and fades it back in. Update then moves to the next splash, or skips ahead on any key.
 * After the last splash, the overlay and Image are hidden and MenuSplashManager's showSplash is
 * cleared.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class FadeImageScript : MonoBehaviour {

	int _index = 0;
	Image _image;
	/// <summary>
	/// The last entry is the overlay, and entries 0 to Length-2 are splashes stepped through by
	/// _index.
	/// </summary>
	RawImage[] _rawImages;

	public float fadeInSpeed = 1f;
	public float fadeOutSpeed = 1f;
	public float howMuchTime = 1f;

	void Awake()
	{
		_image = GetComponentInChildren<Image>();
		_rawImages = GetComponentsInChildren<RawImage>();
		// Hides every splash and leaves only the overlay enabled.
		if(_rawImages != null && _rawImages.Length > 1)
			for(int i=0; i<_rawImages.Length-1; i++)
				_rawImages[i].enabled = false;
	}

	// Use this for initialization
	void Start () {
		if(MenuSplashManager.instance.showSplash)
		{
			if(_rawImages != null && _rawImages.Length>1)
			{
				_coroutine = Fading(_rawImages[0]);
				StartCoroutine(_coroutine);
			}
		}
		else
		{
			// Without a splash, the overlay and the Image are hidden at once.
			_rawImages[_rawImages.Length-1].enabled = false;
			_image.enabled = false;
		}
	}

	IEnumerator Fading(RawImage image)
	{
		image.enabled = true;
		float delta = 0f;
		Color colour;
		while(delta < 1f)
		{
			// fadeInSpeed acts as a duration in seconds: with 2, delta rises by half per second,
			// so the overlay goes from opaque to clear in 2 s.
			delta += Time.deltaTime / fadeInSpeed;
			if(delta > 1f) delta = 1f;
			colour = _rawImages[_rawImages.Length-1].color;
			// Overlay alpha is 1 - delta, so a rising delta uncovers the splash beneath.
			colour.a = 1f - delta;
			_rawImages[_rawImages.Length-1].color = colour;
			yield return null;
		}

		//This is required to show for at least 'howMuchTime' seconds
		yield return new WaitForSeconds(howMuchTime);

		// Bringing delta back to 0 makes the overlay opaque again; the splash is disabled on the
		// step where delta is clamped.
		while(delta > 0f)
		{
			delta -= Time.deltaTime / fadeOutSpeed;
			if(delta < 0f)
			{
				delta = 0f;
				image.enabled = false;
			}
			colour = _rawImages[_rawImages.Length-1].color;
			colour.a = 1f - delta;
			_rawImages[_rawImages.Length-1].color = colour;
			yield return null;
		}
		_next = true;
		yield return null;
	}

	bool _next;
	IEnumerator _coroutine;
	void Update()
	{
		if(MenuSplashManager.instance.showSplash)
		{
			if(Input.anyKeyDown)
			{
				// A key press skips the current splash: the overlay snaps to opaque black and the
				// splash is hidden before advancing.
				StopCoroutine(_coroutine);
				_next = true;
				_rawImages[_rawImages.Length-1].color = Color.black;
				_rawImages[_index].enabled = false;
			}
			if(_next)
			{
				// With n raw images, the splashes are indexes 0 to n-2. After the last one, the
				// overlay and Image are hidden and showSplash is cleared, which also ends this
				// Update logic.
				if(_index < _rawImages.Length-2)
				{
					_index++;
					_next = false;
					_coroutine = Fading(_rawImages[_index]);
					StartCoroutine(_coroutine);
				}
				else
				{
					_next = false;
					_rawImages[_rawImages.Length-1].enabled = false;
					_image.enabled = false;
					MenuSplashManager.instance.showSplash = false;
				}
			}
		}
	}
}
