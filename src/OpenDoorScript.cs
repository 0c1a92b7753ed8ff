/*
 * Slides every child of a door along one axis. An object named Player entering the trigger starts
 * opening, and leaving it starts closing. FixedUpdate moves the children one step per tick until
 * the distance travelled reaches howFarOpen when opening, or returns to zero when closing.
 */
using UnityEngine;

public class OpenDoorScript : MonoBehaviour {

	public enum WhichWay {Left, Right, Up, Down};
	public WhichWay whichWay = WhichWay.Right;
	public float howFarOpen = 3;
	public float howFastOpen = 1;
	public float howFastClose = 1;
	public float howLongOpened = 4;
	/// <summary>
	/// Distance travelled so far, kept between 0 and howFarOpen.
	/// </summary>
	float _delta;

	enum State {Opened, Closing, Closed, Opening};
	State _state = State.Closed;

	void FixedUpdate () {
		if (_state == State.Opening) {
			Open ();
		} else if (_state == State.Closing) {
			Close ();
		}
	}

	void Open() {
		// Speeds are in units per second; inside FixedUpdate, Time.deltaTime is the fixed step.
		float speed = Time.deltaTime * howFastOpen;
		_delta += speed;
		if (_delta > howFarOpen) {
			// The last step is trimmed so the children stop exactly at howFarOpen. For example,
			// with _delta at 2.9, howFarOpen at 3 and a step of 0.2, _delta first becomes 3.1, the
			// step shrinks to 0.1, and _delta is set to 3.
			speed -= (_delta - howFarOpen);
			_delta = howFarOpen;
			_state = State.Opened;
		}

		Vector3 translation = Vector3.zero;
		switch (whichWay) {
			case WhichWay.Left: translation.x = -speed; break;
			case WhichWay.Right: translation.x = speed; break;
			case WhichWay.Down: translation.y = -speed; break;
			case WhichWay.Up: translation.y = speed; break;
		}

		for (int i = 0; i < transform.childCount; ++i) {
			transform.GetChild(i).position += translation;
		}
	}

	void Close() {
		float speed = Time.deltaTime * howFastClose;
		_delta -= speed;
		if (_delta < 0) {
			// Here _delta is negative, so adding it shortens the final step to land exactly on
			// zero.
			speed += _delta;
			_delta = 0;
			_state = State.Closed;
		}
	
		Vector3 translation = Vector3.zero;
		switch (whichWay) {
			// Each direction is the reverse of the one used in Open.
			case WhichWay.Left: translation.x = speed; break;
			case WhichWay.Right: translation.x = -speed; break;
			case WhichWay.Down: translation.y = speed; break;
			case WhichWay.Up: translation.y = -speed; break;
		}
		
		for (int i = 0; i < transform.childCount; ++i) {
			transform.GetChild(i).position += translation;
		}
	}

	void OnTriggerEnter (Collider collider)	{
		// Matches by object name, not by tag. Because _delta is kept, leaving mid-opening reverses
		// from the current position.
		if (collider.name == "Player") {
			_state = State.Opening;
		}
	}

	void OnTriggerStay (Collider collider) {
	}

	void OnTriggerExit (Collider collider) {
		if (collider.name == "Player")
		{
			_state = State.Closing;
		}
	}
}
