using System;
using UnityEngine;

/// <summary>
/// Moves the player through a CharacterController with acceleration limits, slope sliding,
/// sprinting, crouching and gravity.
/// </summary>
[AddComponentMenu("Player/Player Motor")]
[RequireComponent(typeof(CharacterController))]
public class PlayerMotor : MonoBehaviour
{
    private PlayerScript _playerScript;

    [NonSerialized]
    public bool pressedCrouch;
    [NonSerialized]
    public bool pressedSprint;

    [SerializeField]
    public PlayerMotorSprinting playerMotorSprinting = new PlayerMotorSprinting();

    
    [SerializeField]
    public PlayerMotor.PlayerMotorSliding playerMotorSliding = new PlayerMotor.PlayerMotorSliding();

    

    #region Variables

    // Transform of the player.
    private Transform _transform;
    // The current global direction we want the character to move in.
    [System.NonSerialized]
    public Vector3 inputMoveDirection = Vector3.zero;

    // The character controller we will use to move.
    private CharacterController _characterController;

    // Do we have control over the character.
    public bool canControl = true;

    [SerializeField]
    public PlayerMotor.PlayerMotorMovement playerMotorMovement = new PlayerMotor.PlayerMotorMovement();

    // How should the character handle changes to it's environment that occur within a fixed update call.
    public bool useFixedUpdate = true;



    public PlayerMotorCrouching playerMotorCrouching = new PlayerMotorCrouching();


  









    // Are we grounded.
    [System.NonSerialized]
    public bool isGrounded = true;
    // What is the ground normal.
    [System.NonSerialized]
    public Vector3 groundNormal = Vector3.zero;
    // What was the ground normal last frame.
    private Vector3 _lastGroundNormal = Vector3.zero;
    #endregion

    // Awake is called when the character is instantiated.
    void Awake()
    {

        // Sets up the player's character controller.
        _characterController = GetComponent<CharacterController>();
        // Sets up the player's transform.
        _transform = transform;

        // Crouching scales relative to the Y scale captured here.
        playerMotorCrouching.baseHeight = _transform.localScale.y;

        _playerScript = GetComponent<PlayerScript>();
    }

    // Update when MonoBehaviour is not using fixed update.
    void Update()
    {
        // Exactly one of Update or FixedUpdate drives movement, depending on useFixedUpdate.
        if (!useFixedUpdate)
        {
            UpdateFunction();
        }
    }

    // FixedUpdate when MonoBehaviour is called on every fixed time step.
    void FixedUpdate()
    {
        if (useFixedUpdate)
        {
            UpdateFunction();
        }
    }

    // This method regularly updates the players movement.
    void UpdateFunction()
    {
        
        Vector3 velocity;
       
        velocity = playerMotorMovement.velocity;

        // Order matters. Sprint state must be current before the target speed reads it, crouching
        // scales the result, and gravity sets Y last.
        CheckSprinting();
        velocity = ApplyInputVelocityChange(velocity);
        velocity = ApplyCrouching(velocity);
        velocity = ApplyGravityAndJumping(velocity);

        // Calculate positional difference against start of movement.
        Vector3 start = _transform.position;
        Vector3 deltaPosition = velocity * Time.deltaTime;
     


        // Calculate how much moving up and down will affect our step offset, magnitue will be added later.
        float yAxisMovementMagnitude = Mathf.Max(_characterController.stepOffset, new Vector3(deltaPosition.x, 0, deltaPosition.z).magnitude);

        // While grounded, the step is pushed down by at least stepOffset so the controller follows
        // steps and downward slopes. The push is undone below if contact is lost.
        if (isGrounded)
        {
            deltaPosition -= yAxisMovementMagnitude * Vector3.up;
        }

        // Cleared before Move so that collision callbacks during Move set it fresh. A zero normal
        // afterwards means no ground was touched.
        groundNormal = Vector3.zero;

        playerMotorMovement.collisionFlags = _characterController.Move(deltaPosition);


        // This frame's contact becomes the reference point for next frame's collision check.
        playerMotorMovement.lastHitPoint = playerMotorMovement.hitPoint;

        _lastGroundNormal = groundNormal;

        Vector3 inputDirection = new Vector3(velocity.x, 0, velocity.z);
    
        // Velocity is measured from the real displacement, so collisions reduce it.
        playerMotorMovement.velocity = (_transform.position - start) / Time.deltaTime;

        Vector3 currentVelocity = new Vector3(playerMotorMovement.velocity.x, 0, playerMotorMovement.velocity.z);

        // With no horizontal intent, horizontal velocity is dropped at once.
        if (inputDirection == Vector3.zero)
        {
            playerMotorMovement.velocity = new Vector3(0, playerMotorMovement.velocity.y, 0);
        } else
        {
            // Keeps only the measured motion along the intended direction, capped at the intended
            // speed. Intended (4,0,0) and measured (2,0,1) give dot 8/16 = 0.5, so the result is
            // (2,0,0).
            float dot = Vector3.Dot(currentVelocity, inputDirection) / inputDirection.sqrMagnitude;
            playerMotorMovement.velocity = (inputDirection * Mathf.Clamp01(dot)) + playerMotorMovement.velocity.y * Vector3.up;
        }

        // Don't let the measured downward velocity exceed the intended one.
        if (playerMotorMovement.velocity.y < velocity.y - 0.001 && playerMotorMovement.velocity.y < 0)
        {
            playerMotorMovement.velocity.y = velocity.y;
        }




        
        // Grounded or not
        if (isGrounded && !IsGroundedTest())
        {
            isGrounded = false;
            SendMessage("OnFall", SendMessageOptions.DontRequireReceiver);

            // Undoes the downward snap when walking off an edge, so the player is not pulled down
            // a full step.
            _transform.position += yAxisMovementMagnitude * Vector3.up;
        }
        else if (!isGrounded && IsGroundedTest())
        {
            isGrounded = true;
            SendMessage("OnLand", SendMessageOptions.DontRequireReceiver);
        }
    }

    Vector3 ApplyInputVelocityChange(Vector3 velocity)
    {
        // Input is cleared, but sliding and gravity still act.
        if (!canControl)
        {
            inputMoveDirection = Vector3.zero;
        }

        // Find desired velocity.
        Vector3 desiredVelocity;
        // The slide direction is the horizontal part of the ground normal, which points downhill.
        // Input along it is scaled by speedControl and input across it by sidewaysControl.
        if (isGrounded && TooSteep())
        {
            // The direction we'd like to move
            desiredVelocity = new Vector3(groundNormal.x, 0, groundNormal.z).normalized;
            // Find the input movement direction projected onto the sliding direction
            Vector3 projectedMoveDir = Vector3.Project(inputMoveDirection, desiredVelocity);
            // Add the sliding direction, the spped control, and the sideways control vectors.
            desiredVelocity = desiredVelocity + projectedMoveDir * playerMotorSliding.speedControl + (inputMoveDirection - projectedMoveDir) * playerMotorSliding.sidewaysControl;
            // Multiple by the sliding speed
            desiredVelocity *= playerMotorSliding.slidingSpeed;
        }
        else
        {
            desiredVelocity = GetDesiredHorizontalVelocity();
        }

        if (isGrounded)
        {
            // Turns the horizontal velocity into the ground plane while keeping its length.
            desiredVelocity = AdjustGroundVelocityToNormal(desiredVelocity, groundNormal);
        }
        else
        {
            // In the air the vertical part is left out of the change, because the gravity step
            // sets Y from the stored velocity.
            velocity.y = 0;
        }

        // The maximum velocity change this frame
        float maxVelocityChange = GetMaxAcceleration(isGrounded) * Time.deltaTime;
        // The velocity change
        Vector3 velocityChangeVector = (desiredVelocity - velocity);



        // Limits the change per step. For example, 30 acceleration with a 0.02 s step allows 0.6
        // units/s per step.
        if (velocityChangeVector.sqrMagnitude > maxVelocityChange * maxVelocityChange)
        {
            velocityChangeVector = velocityChangeVector.normalized * maxVelocityChange;
        }
    
        // If grounded, or if we are air controlling
        if (isGrounded || canControl)
        {
            // In the air without control, the previous horizontal velocity is kept unchanged.
            velocity += velocityChangeVector;
        }
       
        
       
        // There's no gravity when we are grounded...
        if (isGrounded)
        {
            velocity.y = Mathf.Min(velocity.y, 0);
        }
   
        return velocity;
    }
    
    public bool IsStaminaBoostActive()
    {
        return _playerScript.IsStaminaBoostActive();
    }

    
    

    void CheckSprinting()
    {
        playerMotorSprinting.CheckSprinting(this);
        
    }
    
    float Sprinting()
    {
        return playerMotorSprinting.ApplySprinting(this);

    }

    Vector3 ApplyCrouching(Vector3 velocity)
    {
        return playerMotorCrouching.ApplyCrouching(this, velocity);
    }

    Vector3 ApplyGravityAndJumping(Vector3 velocity)
    {
        if (isGrounded)
        {
            // Any upward speed is removed and one step of gravity is added so the controller stays
            // pressed to the ground.
            velocity.y = Mathf.Min(0, velocity.y) - playerMotorMovement.gravity * Time.deltaTime;
        }
        else
        {
            // Falling continues from the measured vertical speed of the previous step.
            velocity.y = playerMotorMovement.velocity.y - playerMotorMovement.gravity * Time.deltaTime;

            // Make sure we don't fall any faster than maxFallSpeed. This gives our character a terminal velocity.
            velocity.y = Mathf.Max(velocity.y, -playerMotorMovement.maxFallSpeed);
        }

        return velocity;
    }

    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        // Only upward-facing hits while moving down count as ground. Among several hits in one
        // Move, the normal with the highest Y wins.
        if (hit.normal.y > 0 && hit.normal.y > groundNormal.y && hit.moveDirection.y < 0)
        {
            // If the contact point moved less than about 0.03 units (squared 0.001), the previous
            // normal is reused, unless none was recorded yet.
            if ((hit.point - playerMotorMovement.lastHitPoint).sqrMagnitude > 0.001 || _lastGroundNormal == Vector3.zero)
            {
                groundNormal = hit.normal;
            }
            else
            {
                groundNormal = _lastGroundNormal;
            }

            playerMotorMovement.hitPoint = hit.point;
            playerMotorMovement.frameVelocity = Vector3.zero;
                 
        }
    }

    private Vector3 GetDesiredHorizontalVelocity()
    {
        // Find desired velocity
        Vector3 desiredLocalDirection = _transform.InverseTransformDirection(inputMoveDirection);
        float maxSpeed = MaxSpeedInDirection(desiredLocalDirection);
        if (isGrounded)
        {
            // Modify max speed on slopes based on slope speed multiplier curve
            float movementSlopeAngle = Mathf.Asin(playerMotorMovement.velocity.normalized.y) * Mathf.Rad2Deg;
            // With the default curve, flat ground and downhill keep full speed, 45 degrees uphill
            // gives half speed and 90 degrees gives none. Zero velocity reads as 0 degrees.
            maxSpeed *= playerMotorMovement.slopeSpeedMultiplier.Evaluate(movementSlopeAngle);
        }
        return _transform.TransformDirection(desiredLocalDirection * maxSpeed);
    }

    private Vector3 AdjustGroundVelocityToNormal(Vector3 hVelocity, Vector3 groundNormal)
    {
        // Cross(up, h) is horizontal and perpendicular to h, and crossing that with the normal
        // gives h's direction in the ground plane. A zero input gives zero.
        Vector3 sideways = Vector3.Cross(Vector3.up, hVelocity);
        return Vector3.Cross(sideways, groundNormal).normalized * hVelocity.magnitude;
    }

    private bool IsGroundedTest()
    {
        return (groundNormal.y > 0.01);
    }

    public float GetMaxAcceleration(bool grounded)
    {
        // Maximum acceleration on ground and in air
        if (isGrounded)
            return playerMotorMovement.maxGroundAcceleration;
        else
            return playerMotorMovement.maxAirAcceleration;
    }

    /// <summary>
    /// Uses v = sqrt(2gh). A 1.25 unit jump with gravity 10 gives 5.
    /// </summary>
    public float CalculateJumpVerticalSpeed(float targetJumpHeight)
    {
        // From the jump height and gravity we deduce the upwards speed 
        // for the character to reach at the apex.
        return Mathf.Sqrt(2 * targetJumpHeight * playerMotorMovement.gravity);
    }

    public bool IsSliding()
    {
        return (isGrounded && playerMotorSliding.isEnabled && TooSteep());
    }

    public bool IsGrounded()
    {
        return isGrounded;
    }
    
    public bool TooSteep()
    {
        // With a 45 degree limit the threshold is about 0.707. A zero normal, as when airborne,
        // also counts as too steep.
        return (groundNormal.y <= Mathf.Cos(_characterController.slopeLimit * Mathf.Deg2Rad));
    }

    public Vector3 GetDirection()
    {
        return inputMoveDirection;
    }

    public void SetControllable(bool controllable)
    {
        canControl = controllable;
    }

    // Project a direction onto elliptical quater segments based on forward, sideways, and backwards speed.
    // The function returns the length of the resulting vector.
    public float MaxSpeedInDirection(Vector3 desiredMovementDirection)
    {
        // Returns early, so Sprinting() is not called and the sprint ramp does not advance while
        // there is no input.
        if (desiredMovementDirection == Vector3.zero)
        {
            return 0;
        } else
        {
            float sprintingSpeed = Sprinting();
            // The ellipse has sideways radius maxSidewaysSpeed and forward radius (forward +
            // sprint) or backwards speed, times speedModifier. This ratio must be non-zero. With
            // 10 + 4 forward and 10 sideways, straight ahead gives 1.4 × 10 = 14.
            float zAxisEllipseMultiplier = (desiredMovementDirection.z > 0 ? playerMotorMovement.maxForwardSpeed + sprintingSpeed : playerMotorMovement.maxBackwardsSpeed) * playerMotorMovement.speedModifier/ playerMotorMovement.maxSidewaysSpeed;
            Vector3 temp = new Vector3(desiredMovementDirection.x, 0, desiredMovementDirection.z / zAxisEllipseMultiplier).normalized;
            float length = new Vector3(temp.x, 0, temp.z * zAxisEllipseMultiplier).magnitude * playerMotorMovement.maxSidewaysSpeed;
            return length;
        }
    }

    /// <summary>
    /// Marks the player as airborne so that gravity takes over from the given velocity.
    /// </summary>
    public void SetVelocity(Vector3 velocity)
    {
        isGrounded = false;
        playerMotorMovement.velocity = velocity;
        playerMotorMovement.frameVelocity = Vector3.zero;
        // Sent without DontRequireReceiver, so Unity logs an error unless something on this object
        // handles OnExternalVelocity.
        SendMessage("OnExternalVelocity");
    }
 
    #region SerilizedClasses

    [System.Serializable]
    public class PlayerMotorMovement
    {
        public float maxForwardSpeed = 10.0f;
        public float maxSidewaysSpeed = 10.0f;
        public float maxBackwardsSpeed = 10.0f;

        // Curve for multiplying speed based on slope (negative = downwards).
        public AnimationCurve slopeSpeedMultiplier = new AnimationCurve(new Keyframe(-90, 1), new Keyframe(0, 1), new Keyframe(90, 0));

        // How fast does the character change speeds?  Higher is faster.
        public float maxGroundAcceleration = 30.0f;
        public float maxAirAcceleration = 20.0f;

        // The gravity for the character.
        public float gravity = 10.0f;
        public float maxFallSpeed = 20.0f;

        // The last collision flags returned from controller.Move().
        [System.NonSerialized]
        public CollisionFlags collisionFlags;

        // We will keep track of the character's current velocity,
        [System.NonSerialized]
        public Vector3 velocity;

        [System.NonSerialized]
        public Vector3 frameVelocity = Vector3.zero;

        [System.NonSerialized]
        public Vector3 hitPoint = Vector3.zero;

        [System.NonSerialized]
        public float speedModifier = 1f;

        /// <summary>
        /// Starts at infinity so that the first ground contact always counts as moved.
        /// </summary>
        [System.NonSerialized]
        public Vector3 lastHitPoint = new Vector3(Mathf.Infinity, 0, 0);
    }

    [System.Serializable]
    public class PlayerMotorSliding
    {
        // Does this character sjouldd slide on too steep surfaces?
        public bool isEnabled = true;
        public float slidingSpeed = 15;
        public float sidewaysControl = 1;
        public float speedControl = 0.4f;
    }
    #endregion

    public enum MovementTransferOnJump
    {
        None, // The jump is not affected by velocity of floor at all.
        InitTransfer, // Jump gets the initial velocity of the floor when taking off.
        PermaTransfer, // Jump gets the initial velocity of the floor, then gradually comes to a stop.
        PermaLocked // Jump gets the velocity of the floor, then sticks to the velocity of the floor as long as its standing on that same floor.
    }

}





[System.Serializable]
public class PlayerMotorCrouching
{
    //crouching code
    [System.NonSerialized]
    public bool isCrouching;
    /// <summary>
    /// Crouch state only changes while grounded, enabled and controllable. Otherwise the scale is
    /// left as it is.
    /// </summary>
    [System.NonSerialized]
    public bool _isMovingUp;
    [System.NonSerialized]

    public float baseHeight;

    [System.NonSerialized]
    public float _delta;

    public bool isEnabled = true;
    public float crouchHeight = 0.5f;
    public float crouchSpeed = 0.4f;
    public float howFastCrouch = 0.2f;
    public float howFastStandUp = 0.5f;

    public AnimationCurve standingAnimationSpeed = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
    public AnimationCurve crouchingAnimationSpeed = new AnimationCurve(new Keyframe(1, 1), new Keyframe(0, 0));
    [System.NonSerialized]
    public bool canUncrouch = true;
    [System.NonSerialized]
    public bool _isMovingDown = true;

    public Vector3 ApplyCrouching(PlayerMotor playerMotor, Vector3 velocity)
    {
        if (playerMotor.isGrounded && isEnabled && playerMotor.canControl)
        {
            Vector3 locScale = playerMotor.transform.localScale;

            // The player stays crouched after the key is released for as long as canUncrouch is
            // false.
            if (playerMotor.pressedCrouch || (isCrouching && !canUncrouch))
            {
                isCrouching = true;
                locScale.y = crouchHeight * baseHeight;
                // Applied every grounded step, for example holding horizontal speed to 40 percent
                // of the speed in the input's direction. A cap, so it does not compound on the
                // velocity carried from the step before.
                float crouchMaxSpeed = crouchSpeed * playerMotor.MaxSpeedInDirection(playerMotor.transform.InverseTransformDirection(playerMotor.inputMoveDirection));
                Vector3 horizontal = Vector3.ClampMagnitude(new Vector3(velocity.x, 0, velocity.z), crouchMaxSpeed);
                velocity.x = horizontal.x;
                velocity.z = horizontal.z;
            }
            else if (!playerMotor.pressedCrouch && isCrouching && canUncrouch)
            {
                isCrouching = false;
                                          
                

                // Lifts the player by crouchHeight before the scale returns to baseHeight, so the
                // taller shape starts above the floor.
                Vector3 locPos = playerMotor.transform.position;
                locPos.y += crouchHeight;
                playerMotor.transform.position = locPos;
                 
                locScale.y = baseHeight;
            }

            playerMotor.transform.localScale = locScale;
        }

        return velocity;
    }
}

/// <summary>
/// Tracks stamina and the ramp of extra sprint speed. staminaLevel stays within 0 to 1.
/// </summary>
[System.Serializable]
public class PlayerMotorSprinting
{
    //sprinting code
    [System.NonSerialized]
    public bool isSprinting;
    [System.NonSerialized]
    public bool canSprint = true;
    [System.NonSerialized]
    public float sprintDelta;
    public bool isEnabled = true;
    public float speedAddModifier = 4.0f;
    public float howFastSprint = 0.4f;
    public float howFastEndSprint = 0.1f;
    public AnimationCurve sprintingStartingSpeed = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
    public AnimationCurve sprintingEndingSpeed = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
    public float howFastStaminaDepleting = 0.3f;
    public float howFastStaminaReloading = 0.1f;
    [System.NonSerialized]
    public float staminaLevel = 1.0f;
    [Range(0, 1)]
    public float sprintLimit = 0.3f;

    [System.NonSerialized]
    public bool staminaBoostActive;

    public void CheckSprinting(PlayerMotor playerMotor)
    {
        
        if (playerMotor.IsStaminaBoostActive())
        {
            staminaLevel = 1.0f;
        }
        else if (staminaLevel == 0.0f)
        {
            // Empty stamina locks sprinting until it refills to sprintLimit. At 0.1 per second and
            // a limit of 0.3, that takes 3 seconds.
            canSprint = false;
        }

        if (!playerMotor.pressedSprint)
        {
            isSprinting = false;
        }
      
        if (playerMotor.pressedSprint && canSprint && !playerMotor.playerMotorCrouching.isCrouching && !playerMotor.pressedCrouch && isEnabled && playerMotor.canControl)
        {
            isSprinting = true;
            if (!playerMotor.IsStaminaBoostActive())
            {
                // At 0.3 per second, a full bar lasts about 3.3 seconds of sprinting.
                staminaLevel -= Time.deltaTime * howFastStaminaDepleting;
                if (staminaLevel < 0.0f)
                {  
                    staminaLevel = 0.0f;
                }
            }
        }
        else if (staminaLevel < 1.0f)
        {
            // Stamina also refills while sprint is held but locked out.
            staminaLevel += Time.deltaTime * howFastStaminaReloading;
            if (staminaLevel > 1.0f)
            {
                staminaLevel = 1.0f;
            }
            if (staminaLevel >= sprintLimit && !canSprint)
            {
                canSprint = true;
            }
        }
          
        else
        {
            // Reached with stamina full and no sprint running.
            isSprinting = false;
        }


    }

    public float ApplySprinting(PlayerMotor playerMotor)
    {
        float extraSpeed = 0f;
        // Crouching, disabled sprint or lost control give no extra speed and leave sprintDelta
        // where it is.
        if (!playerMotor.playerMotorCrouching.isCrouching && !playerMotor.pressedCrouch && isEnabled && playerMotor.canControl)
        {
            if ((playerMotor.pressedSprint && canSprint))
            {
                if (sprintDelta < 1f)
                {
                    sprintDelta += Time.deltaTime;
                }
                if (sprintDelta > 1f)
                {
                    sprintDelta = 1f;
                }
                // sprintDelta reaches 1 after one second of holding sprint, and the extra speed
                // follows the starting curve up to speedAddModifier.
                extraSpeed = sprintingStartingSpeed.Evaluate(sprintDelta)  * speedAddModifier;
            }
            else if (sprintDelta > 0)
            {

                if (sprintDelta > 0f)
                {
                    sprintDelta -= Time.deltaTime;
                }
                if (sprintDelta < 0f)
                {
                    sprintDelta = 0f;
                }
                // The ending curve is read at 1 - delta. With the default curve, a full ramp
                // starts at the whole bonus and falls to 0 as delta reaches 0.
                extraSpeed = sprintingEndingSpeed.Evaluate(1f - sprintDelta) * speedAddModifier;
            }
        }
        return extraSpeed;
    }
}
