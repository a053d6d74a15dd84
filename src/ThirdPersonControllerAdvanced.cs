using System;
using UnityEngine;
using System.Collections;

public enum CharacterState {
  Idle = 0,
  Walking = 1,
  Trotting = 2,
  Running = 3,
  Jumping = 4,
}

/// <summary>
/// Every frame builds one motion vector from input, gravity, jump and boost, and passes it to the
/// required CharacterController in a single Move call.
/// </summary>
[RequireComponent(typeof(CharacterController))]
public class ThirdPersonControllerAdvanced : MonoBehaviour {
  public AnimationClip idleAnimation;
  public AnimationClip walkAnimation;
  public AnimationClip runAnimation;
  public AnimationClip jumpPoseAnimation;
  public AnimationClip diePoseAnimation;
  public float walkMaxAnimationSpeed = 0.75f;
  public float trotMaxAnimationSpeed = 1.0f;
  public float runMaxAnimationSpeed = 1.0f;
  public float jumpAnimationSpeed = 1.15f;
  public float landAnimationSpeed = 1.0f;
  public float dieAnimationSpeed = 1.0f;
	
  public float walkSpeed = 2.0f;
  public float trotSpeed = 4.0f;
  public float runSpeed = 8.0f;
	
  public float inAirControlAcceleration = 3.0f;	
	
  public float jumpHeight = 0.5f;
	
  public float gravity = 20.0f;
	
  public float speedSmoothing = 10.0f;
  public float rotateSpeed = 500.0f;
  public float trotAfterSeconds = 3.0f;
	
  public bool canDieFromFalling = true;
  public bool canJump = true;
	
  public bool disableLowSpeedRotationControl = true;
	
  public float jumpTimeout = 0.05f;
  /// <summary>
  /// Starting at -10 means no jump press is buffered at load; a press counts only for jumpTimeout
  /// seconds after it.
  /// </summary>
  private float lastJumpButtonTime = -10.0f;
	
	private Vector3 inAirVelocity = Vector3.zero;

  private Animation _animation;
  private CharacterState _characterState;
	
  public Vector3 moveDirection = Vector3.zero;
  private float verticalSpeed = 0;
  private float moveSpeed = 0;

  public Vector3 targetDirection;

  private CollisionFlags collisionFlags;

  private bool jumping = false;
  private bool jumpingReachedApex = false;

  private bool movingBack = false;
  private bool isMoving = false;
  private float walkTimeStart = 0.0f;
  private float lockCameraTimer = 0.0f;

	JoyStickController joyStick = null;

	private bool isDied = false;
	private bool isAlreadyDead = false;

	private CharacterController controller;

	void Start()
	{
		// Base speeds are stored before any boost so the 2.5x multiplier can be undone exactly
		// when it expires.
		defaultWalkSpeed = walkSpeed;
		defaultTrotSpeed = trotSpeed;
		defaultRunSpeed = runSpeed;

		joyStick = (JoyStickController)gameObject.GetComponent("JoyStickController");
	
		controller = GetComponent (typeof(CharacterController)) as CharacterController;
		currentFadeController = (CameraFade)Camera.main.GetComponent (typeof(CameraFade));
		currentInGameMenuHandler = (InGameMenuHandler)Camera.main.GetComponent (typeof(InGameMenuHandler));
		eraSoundController = (EraSound)GetComponent(typeof (EraSound));

    moveDirection = transform.TransformDirection(Vector3.forward);
		_animation = GetComponent(typeof(Animation)) as Animation;
    if(!_animation) {
			Debug.Log("The character you would like to control doesn't have animations. Moving her might look weird.");
		}
		
		// Any one missing clip sets _animation to null, which turns off all animation, including
		// the death pose, in AnimateMovement and die.
		if(!idleAnimation) {
			_animation = null;
			Debug.Log("No idle animation found. Turning off animations.");
		}
		if(!walkAnimation) {
			_animation = null;
			Debug.Log("No walk animation found. Turning off animations.");
		}
		if(!runAnimation) {
			_animation = null;
			Debug.Log("No run animation found. Turning off animations.");
		}
		if(!jumpPoseAnimation && canJump) {
			_animation = null;
			Debug.Log("No jump animation found and the character has canJump enabled. Turning off animations.");
		}
		if (!diePoseAnimation)
		{
			_animation = null;
			Debug.Log("No die animation found. Turning off animations.");
		}

		CanPlaySoundEffects = SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.SoundEffectsEnabled);

	}
	
	private float ExtraSpeedForGivenTime = 0.0f;
	private float ExtraSpeedSettledTime = 0.0f;

	private float defaultWalkSpeed;
	private float defaultTrotSpeed;
	private float defaultRunSpeed;

	private bool fireIsActive = false;

	public AAJoyStickController originalJoyStick;
	private bool extraSpeedResetted = true;
	private bool isControllable = true;

	private bool isPlayerInputAndCharacterControlBlocked = false;
	private bool isModelFallFromToHigh = false;

	public EraSound eraSoundController;

  void Update() {
		if(isPlayerInputAndCharacterControlBlocked)
			return;

		// The boost lasts while now < start + duration. SetExtraSpeed(5) at t=10 gives walk 2 -> 5
		// until t=15; the restore branch then runs once.
		if ((ExtraSpeedSettledTime + ExtraSpeedForGivenTime) > Time.time) {
			walkSpeed = defaultWalkSpeed * 2.5f;
			trotSpeed = defaultTrotSpeed * 2.5f;
			runSpeed = defaultRunSpeed * 2.5f;
		} else {
			// reset speeds
			if (!extraSpeedResetted) {
				walkSpeed = defaultWalkSpeed;
				trotSpeed = defaultTrotSpeed;
				runSpeed = defaultRunSpeed;
				
				// This object must also carry a TrailRenderer, or this line throws when the boost
				// ends.
				GetComponent<TrailRenderer>().enabled = false;
				
				extraSpeedResetted = true;
			}
		}
		
		
		// Once the death clip has finished, the fade and level reload are requested only once, and
		// all movement stops.
		if (isAlreadyDead) {
			if (!fadeToBlackAnimationCalled) {
				currentFadeController.fadeToBlack ();
				currentFadeController.setReloadCurrentLevelOnBlackFadeFinished (); 
				fadeToBlackAnimationCalled = true;
			}
			return;
		}
		
		// isDied comes from hazard triggers or a hard landing; while the death clip plays,
		// movement is skipped.
		if (isDied) {
			die ();
			return;
		}
		
		// Handle controls
		if (!isControllable) {
			// kill all inputs if not controllable.
			Input.ResetInputAxes();
		}

    // A press only records its time; ApplyJumping uses it when the character is grounded within
    // jumpTimeout.
    if (Input.GetButtonDown("Jump") || joyStick.getIsJump()) {
      lastJumpButtonTime = Time.time;
    }

		// Order matters: direction and speed, then gravity, jump and shot, all before Move.
		// IsGrounded still reflects the previous frame's Move.
		UpdateSmoothedMovementDirection();
		
		// Apply gravity
		ApplyGravity ();

		// Apply jumping logic
		ApplyJumping ();
		
		ApplyShooting();
		
		// Calculate actual motion
		Vector3 movement = moveDirection * moveSpeed + new Vector3 (0, verticalSpeed, 0) + inAirVelocity;
		movement *= Time.deltaTime;
		
		// Move the controller
		collisionFlags = controller.Move(movement);
		
		AnimateMovement(controller);
		
		// Set rotation to the move direction
		Vector3 motion = movement;
		// Height is dropped so the body only turns about the vertical axis. The threshold keeps
		// the last facing when nearly still.
		motion.y = 0;
		if (motion.sqrMagnitude > 0.0001f)
		{
			transform.rotation = Quaternion.LookRotation(motion);
		}
		
		// We are in jump mode but just became grounded
		if (IsGrounded()) {
			// Landing clears air velocity; DidLand is sent once per jump.
			inAirVelocity = Vector3.zero;
			if (jumping) {
				jumping = false;
				SendMessage("DidLand", SendMessageOptions.DontRequireReceiver);
			}
		}
  }

	private bool isAlreadyDeadAndAnimPlayed = false;
	private InGameMenuHandler currentInGameMenuHandler;

	private void die()
	{
		if (!isAlreadyDeadAndAnimPlayed) 
		{
			isAlreadyDeadAndAnimPlayed = true;
			if (_animation)
				_animation.CrossFade(diePoseAnimation.name);
			StartCoroutine(WaitThenSetDied (_animation ? _animation[diePoseAnimation.name].length : 0));
		}
	}

	private bool fadeToBlackAnimationCalled = false;
	private CameraFade currentFadeController;
	
	
	private IEnumerator WaitThenSetDied(float time) {
		yield return new WaitForSeconds(time); //so we go back to the menu and the player can keep playing on the last checkpoint

		isAlreadyDead = true;
		currentInGameMenuHandler.setDied();
	}
	
	void OnTriggerEnter(Collider other)
	{
		
		FallingCollisionAudio fCA = null;
		
		if(other.transform.parent != null)
			fCA = ((FallingCollisionAudio)other.transform.parent.GetComponent(typeof(FallingCollisionAudio)));
		
		// Handle Death with falling trigger
		// Falling Empire objects and so on are played (and therefore have) a falling sound
		if(other.tag == "Respawn" && fCA != null) {
			print ("Falling Object:" + fCA);
			
			// A falling object only kills while its parent's rigidbody moves faster than 1.5.
			if (other.transform.parent.rigidbody.velocity.magnitude > 1.5f)
				isDied = true;
				
		} else if(other.tag == "Respawn") {
			print ("Respawn");
			isDied = true;
		} else if(other.tag == "ExtraSpeed") {
			GetComponent<TrailRenderer>().enabled = true;
			SetExtraSpeed(10);
			currentInGameMenuHandler.notifyHandlerFromExtraSpeed();
			Destroy(other.gameObject);
		} else if(other.tag == "ExtraTime") {
			currentInGameMenuHandler.notifyHandlerFromExtraTime(10);
			Destroy(other.gameObject);
		} else if(other.GetComponent(typeof(UniqueID)) != null) {
			// The key stays until the exit door takes it; its collider goes off so it counts once.
			currentInGameMenuHandler.findObject(((UniqueID)other.GetComponent(typeof(UniqueID))).GetID(), other.gameObject);
			other.enabled = false;
		}
	}
	
  private void UpdateSmoothedMovementDirection()
	{
		Transform cameraTransform = Camera.main.transform;
		Vector3 forward = cameraTransform.TransformDirection(Vector3.forward);
		forward.y = 0;
		forward = forward.normalized;
		// This is forward turned 90 degrees on the ground plane: forward (0,0,1) gives right
		// (1,0,0).
		Vector3 right = new Vector3(forward.z, 0, -forward.x);
		
		float v = Input.GetAxisRaw("Vertical");
		float h = Input.GetAxisRaw("Horizontal");
		float v_j = originalJoyStick.outputXY.y;
		float h_j = originalJoyStick.outputXY.x;
		// The joystick wins per axis; keyboard input is used only where the joystick reads exactly
		// 0.
		if (v_j == 0)
			v_j = v;
		if (h_j == 0)
			h_j = h;
		
		// if we have any input at all then it should get overwritten because,
		// the JoyStick seems to pass always a "0.0f" and the AAJoyStickController class processes the input to the output
		
		// Am I moving backwards?
		if (v_j < 0) {
			movingBack = true;
		} else {
			movingBack = false;
		}
		
		bool wasMoving = isMoving;
		isMoving = Mathf.Abs (h_j) > 0.1f || Mathf.Abs (v_j) > 0.1f;
		
		// Target direction relative to the camera
		targetDirection = h_j * right + v_j * forward;
	
		// Grounded controls: in the air, speed, direction and the jumping state are kept until landing.
		if (IsGrounded()) {
			// Lock camera for short period when transitioning moving & standing still
			lockCameraTimer += Time.deltaTime;
			// The timer restarts whenever the character starts or stops moving.
			if (isMoving != wasMoving) {
				lockCameraTimer = 0.0f;
			}
		
			// We store speed and direction seperately,
			// so that when the character stands still we still have a valid forward direction
			// moveDirection is always normalized, and we only update it if there is user input.
			if (targetDirection != Vector3.zero) {
				if(disableLowSpeedRotationControl) {
						// Turning is capped at rotateSpeed degrees per second: 500 at 60 fps is
						// about 8.3 degrees per frame.
						moveDirection = Vector3.RotateTowards(moveDirection, targetDirection, 
							(rotateSpeed) * Mathf.Deg2Rad * Time.deltaTime, 1000);
						moveDirection = moveDirection.normalized;
				} else {
					if(moveSpeed < walkSpeed * 0.2) {
						// ignore smoothing so sharp turns are animated
						// no rotation smoothing relative to target direction
						moveDirection = targetDirection.normalized;
					} else {
					  // Rotate the character's orientation, and leave the "velocity" unchanged
							moveDirection = Vector3.RotateTowards(moveDirection, targetDirection, 
								(rotateSpeed) * Mathf.Deg2Rad * Time.deltaTime, 1000);
						moveDirection = moveDirection.normalized;
					}
				}
			}

			float curSmooth = speedSmoothing * Time.deltaTime;
			
			// Choose target speed, with special support for WSAD and Shift for running and trotting...
			float targetSpeed = targetDirection.magnitude;
			
			_characterState = CharacterState.Idle;

            if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
			{
				targetSpeed *= runSpeed;
				_characterState = CharacterState.Running;
			}
			else if(Time.time - trotAfterSeconds > walkTimeStart)
			{
				targetSpeed *= trotSpeed;
				_characterState = CharacterState.Trotting;
			}
			else
			{
				targetSpeed *= walkSpeed;
				_characterState = CharacterState.Walking;
			}
			
		// Small leftover speeds snap to zero while slowing down; from zero, Lerp ramps up again.
		if (moveSpeed <= 0.1 && moveSpeed != 0 && targetSpeed < moveSpeed) {
			moveSpeed = 0;	
		} else {
			// Each frame closes speedSmoothing * deltaTime of the gap: 10 * 0.016 is 16 percent.
			moveSpeed = Mathf.Lerp(moveSpeed, targetSpeed, curSmooth);
		}
			
			// Reset walk time start when we slow down
			if(moveSpeed < walkSpeed * 0.3f)
				walkTimeStart = Time.time;
		}
  }
	

	
  void ApplyGravity()
	{
		if (isControllable) { // don't move player at all if not controllable.
			// Apply gravity
			if (jumping && !jumpingReachedApex && verticalSpeed <= 0.1)
			{
				jumpingReachedApex = true;
				SendMessage("DidJumpReachApex", SendMessageOptions.DontRequireReceiver);
			}
			
			if (IsGrounded ())
			{
				// A fall is judged on the first grounded frame after vertical speed went below
				// -19.
				if (isModelFallFromToHigh && canDieFromFalling)
				{
					print ("Falling from to high");
					isDied = true;
				}
				
				verticalSpeed = 0.0f;
			}
			else
			{
				verticalSpeed -= gravity * Time.deltaTime;
			}
		}
		
		// With gravity 20, this is about 0.95 s of free fall from rest. It is checked even when
		// the character is not controllable.
		if (verticalSpeed < -19.0f) {
			isModelFallFromToHigh = true;
			print ("Falling from to high. Vertical speed: " + verticalSpeed);
		}
		
	}
	
	void ApplyShooting() {
		// Fire1 is ignored on Android; joystick fire works on every platform.
		bool isPCAndShootPressed = (Input.GetButtonDown("Fire1") && Application.platform != RuntimePlatform.Android); 

		if (joyStick.getIsFire() || isPCAndShootPressed){
			
			
			fireIsActive = true;
			
			//Play Fire sound effect
			if (CanPlaySoundEffects)
				eraSoundController.PlayAudioClip (2);
			
			// It is the transform correction of the fire....
			Vector3 t = transform.position;
			t.y += FireVerticalCorrection;
			
			// FireProjecTile must have a Rigidbody. The force scales with this frame's deltaTime:
			// 5 * 500 at 60 fps is about 41.7.
			GameObject myshootA = Instantiate(FireProjecTile, t, transform.rotation) as GameObject;
			myshootA.rigidbody.AddForce(myshootA.transform.forward * Time.deltaTime * FireBulletSpeed * 500);
		} else {
			fireIsActive = false;
		}
	}
	
	public GameObject FireProjecTile;
	public float FireBulletSpeed = 5.0f;
	public float FireVerticalCorrection = 1.35f;
	
	private bool CanPlaySoundEffects = true;
	
  /// <summary>
  /// A jump sets upward speed and sends DidJump, which marks the jump and clears the buffered press
  /// so it fires only once.
  /// </summary>
  void ApplyJumping()
  {
    // Prevent jumping too fast after each other
    if (canJump && IsGrounded() && Time.time < lastJumpButtonTime + jumpTimeout)
    {
      verticalSpeed = CalculateJumpVerticalSpeed(jumpHeight);
      SendMessage("DidJump", SendMessageOptions.DontRequireReceiver);
		
			if(CanPlaySoundEffects)
				eraSoundController.PlayAudioClip(3);
    }

  }
  

  void AnimateMovement(CharacterController controller) {
		if(_animation) {
			if (_characterState == CharacterState.Jumping) 
			{
				if(!jumpingReachedApex) {
					_animation[jumpPoseAnimation.name].speed = jumpAnimationSpeed;
					_animation.Play(jumpPoseAnimation.name);
				} else {
					// A negative speed plays the jump clip backwards as the landing.
					_animation[jumpPoseAnimation.name].speed = -landAnimationSpeed;
					_animation.CrossFade(jumpPoseAnimation.name);				
				}
			} 
			else 
			{
				// Firing while standing still stops all clips instead of idling.
				if(controller.velocity.sqrMagnitude < 0.1) {
          if (fireIsActive)
          {
            _animation.Stop();
          }
          else
          {
            _animation.CrossFade(idleAnimation.name);
          }
				}
				else 
				{
					if(_characterState == CharacterState.Running) {
						_animation[runAnimation.name].speed = Mathf.Clamp(controller.velocity.magnitude, 0.0f, runMaxAnimationSpeed);
						_animation.CrossFade(runAnimation.name);	
					}
					else if(_characterState == CharacterState.Trotting) {
						_animation[walkAnimation.name].speed = Mathf.Clamp(controller.velocity.magnitude, 0.0f, trotMaxAnimationSpeed);
						_animation.CrossFade(walkAnimation.name);	
					}
					else if(_characterState == CharacterState.Walking) {
						_animation[walkAnimation.name].speed = Mathf.Clamp(controller.velocity.magnitude, 0.0f, walkMaxAnimationSpeed);
						_animation.CrossFade(walkAnimation.name);	
					}
					
				}
			}
		}
  }
  
  
	float CalculateJumpVerticalSpeed (float targetJumpHeight)
	{
		// From the jump height and gravity we deduce the upwards speed 
		// for the character to reach at the apex.
		return Mathf.Sqrt(2 * targetJumpHeight * gravity);
	}
	
	void DidJump()
	{
		jumping = true;
		jumpingReachedApex = false;
		lastJumpButtonTime = -10.0f;
		
		_characterState = CharacterState.Jumping;
	}
  
	public float GetSpeed () {
		return moveSpeed;
	}
	
	public bool IsJumping () {
		return jumping;
	}
	
	public bool IsGrounded () {
		return (collisionFlags & CollisionFlags.CollidedBelow) != 0;
	}
	
	public Vector3 GetDirection () {
		return moveDirection;
	}
	
	public bool IsMovingBackwards () {
		return movingBack;
	}
	
	public float GetLockCameraTimer ()
	{
		return lockCameraTimer;
	}
	
	/// <summary>
	/// This uses summed absolute axes against 0.2, unlike the per-axis 0.1 dead zone used for
	/// movement.
	/// </summary>
	public bool IsMoving ()  {
		float kb = Mathf.Abs(Input.GetAxisRaw("Vertical")) + Mathf.Abs(Input.GetAxisRaw ("Horizontal"));
		float js = Mathf.Abs(originalJoyStick.outputXY.y) + Mathf.Abs(originalJoyStick.outputXY.x);

		return kb > 0.2f || js > 0.2f;
	}
	
	public bool HasJumpReachedApex ()
	{
		return jumpingReachedApex;
	}
	
	public void Reset ()
	{
		// Triggers look for this tag to recognise the player.
		gameObject.tag = "Player";
	}
	

	
	
	/// <summary>
	/// Each call restarts the boost window from now; calls do not add their durations together.
	/// </summary>
	public void SetExtraSpeed(float extraTime) {
		extraSpeedResetted = false;
		ExtraSpeedForGivenTime = extraTime;
		ExtraSpeedSettledTime = Time.time;
	}
	
	/// <summary>
	/// While blocked, Update returns at once, so boost expiry and death handling also pause.
	/// </summary>
	public void BlockUserInputAndCharacterControl(bool _BlockUserInputAndCharacterControl) {
		
		isPlayerInputAndCharacterControlBlocked = _BlockUserInputAndCharacterControl;
		
	}
}
