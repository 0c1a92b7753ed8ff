/*
 * Animates a keypad button on click: it passes its GameObject name to the parent Keypad's
 * PressedButton, then moves along local z and back.
 */
using UnityEngine;

public class KeypadButtons : MonoBehaviour
{
	private Keypad _keypad;

	Vector3 _position;
	bool _animate;

	float _delta;

	bool _back;
	/// <summary>
	/// The press depth; at 0.25 units per second, 0.008 takes 0.032 s each way, and clicks are
	/// ignored until the button is back.
	/// </summary>
	float _max = 0.008f;

	void Awake()
    {
		_keypad = this.GetComponentInParent<Keypad>();

		_position = this.transform.localPosition;
	}

	void Update()
    {
		if(_animate)
        {
			if (_back == true) 
				_delta -= Time.deltaTime * 0.25f;
			else
				_delta += Time.deltaTime * 0.25f;

			if(_delta > _max)
            {
				_delta = _max;
				_back = true;
            }
            else if(_delta < 0)
            {
				_delta = 0;
				_back = false;
				_animate = false;
            }
			Vector3 vec = _position;
			vec.z += _delta;
			this.transform.localPosition = vec;
		}
	}

	void OnMouseDown()
	{
		if(_animate == false)
        {
			_keypad.PressedButton(this.gameObject.name);
			_animate = true;
		}
	}
}
