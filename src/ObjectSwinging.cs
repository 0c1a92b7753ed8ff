/*
 * Bobs this transform around its starting local position, driven by PlayerMotor state. A step
 * phase swings it up and sideways while walking, sprinting or crouching, and an idle curve adds a
 * constant slow drift. After the player stops, the phase keeps running until it falls back to
 * zero. swingingPosition exposes the result after each physics step.
 */
using UnityEngine;

public class ObjectSwinging : MonoBehaviour
{
	private PlayerMotor _playerMotor;
	Vector3 _startPos;

	public Vector3 swingingPosition
	{
		get;
		set;
	}

	[System.Serializable]
	public class SwingingVariables
	{
		public float howFast = 1f;
		public float howHighVertical = 0.1f;
		public float howWideHorizontal = 0.1f;
	}
	public SwingingVariables walkSwinging = new SwingingVariables();
	public SwingingVariables sprintSwinging = new SwingingVariables();
	public SwingingVariables crouchSwinging = new SwingingVariables();
	public SwingingVariables standingSwinging = new SwingingVariables();

	public AnimationCurve VerticalSwinging = new AnimationCurve();
	public AnimationCurve HorizontalSwinging = new AnimationCurve();
	public AnimationCurve IdleSwinging = new AnimationCurve();

	public float howFastStops = 4f;

	bool wasGrounded;
	private float _vertDelta, _horDelta, _standingDelta;

	private bool _curveDown, _swingLeft;


	void Start()
    {
		_playerMotor = this.GetComponentInParent<PlayerMotor>();
		_startPos = this.transform.localPosition;
	}

	void FixedUpdate()
	{
		// The idle phase wraps within 0 to 1; inside FixedUpdate, Time.deltaTime is the fixed
		// step.
		_standingDelta += Time.deltaTime * standingSwinging.howFast;
		if(_standingDelta >= 1f)
        {
			_standingDelta -= 1f;
        }

			// Steps advance while moving on the ground, or on the step right after landing, since
			// wasGrounded still holds the previous step's value.
			if (_playerMotor.playerMotorMovement.velocity != Vector3.zero && _playerMotor.isGrounded || _playerMotor.isGrounded && wasGrounded == false)
			{
				_vertDelta += Time.deltaTime * (_curveDown ? -1f : 1f) * (_playerMotor.playerMotorSprinting.isSprinting ? sprintSwinging.howFast : (_playerMotor.playerMotorCrouching.isCrouching ? crouchSwinging.howFast : walkSwinging.howFast));
				// The phase bounces between 0 and 1: 1.05 becomes 0.95 and turns down, and a value
				// below 0 mirrors up and flips the side, so the sides alternate with each full
				// cycle.
				if (_vertDelta >= 1f)
				{
					_vertDelta = 1f - (_vertDelta - 1f);
					_curveDown = true;
				}
				else if (_vertDelta <= 0)
				{
					_vertDelta *= -1f;
					_curveDown = false;

					_swingLeft = !_swingLeft;
				}
			}
			else
			{
				// After stopping, the phase finishes its swing at howFastStops and snaps to
				// exactly 0, which then halts it.
				if(_vertDelta != 0)
				{
					_vertDelta += Time.deltaTime * (_curveDown ? -1f : 1f) * howFastStops;
					if (_vertDelta >= 1f)
					{
						_vertDelta = 1f - (_vertDelta - 1f);
						_curveDown = true;
					}
					else if (_vertDelta <= 0)
					{
						_vertDelta = 0f;
						_curveDown = false;

						_swingLeft = !_swingLeft;
					}
				}
			}

		// Both axes start from _startPos rather than the current position, so offsets don't pile
		// up; the horizontal width picks only the sprint or walk values, never the crouch ones.
		Vector3 vec = this.transform.localPosition;

		//pionowo
		float howHighVertical = _playerMotor.playerMotorSprinting.isSprinting ? sprintSwinging.howHighVertical : (_playerMotor.playerMotorCrouching.isCrouching ? crouchSwinging.howHighVertical : walkSwinging.howHighVertical);
		// The vertical offset follows the step phase, plus the idle curve.
		vec.y = _startPos.y + (_swingLeft ? 1f : -1f) * VerticalSwinging.Evaluate(_vertDelta) * howHighVertical + IdleSwinging.Evaluate(_standingDelta) * standingSwinging.howHighVertical;

		//poziomo
		vec.x = _startPos.x + (_swingLeft ? 1f : -1f) * HorizontalSwinging.Evaluate(_vertDelta) * (_playerMotor.playerMotorSprinting.isSprinting ? sprintSwinging.howWideHorizontal : walkSwinging.howWideHorizontal);
		
		//ustawienie
		this.transform.localPosition = vec;
		swingingPosition = vec;

		// Updated last, so the next step's landing check sees this step's ground state.
		if (wasGrounded == false && _playerMotor.isGrounded)
        {
			wasGrounded = true;
        }

		if (wasGrounded == true && _playerMotor.isGrounded == false)
        {
			wasGrounded = false;
        }
	}
}
