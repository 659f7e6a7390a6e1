using UnityEngine;

/// <summary>
/// The player's movement controller on /Player, beside its CharacterController. Each frame, while
/// enabled and not Frozen, it turns the Horizontal/Vertical input into a direction relative to the
/// camera, walks, trots and then runs that way (walking only while walkOnly, holdObject or
/// staggering), pulls the player down with gravity through verticalSpeed, fires the jetpack on
/// "Jump" while canJet, and moves the CharacterController. It keeps the motion state current and plays
/// its clip, and shows the jet while the jetpack lifts; cutscenes, deaths and teleports reset the
/// state, so a reset done after this frame's Update holds.
/// </summary>
[System.Serializable]
public class LPThirdPersonController : MonoBehaviour {

	public bool Frozen;																//input and motion stopped while a cutscene runs
	public bool walkOnly;															//the player may only walk
	public bool holdObject;															//carrying an object by hand: walks only
	public bool staggering;															//staggering: walks only
	public bool stumbleBackwards;													//steps backwards at walking pace, input ignored
	public bool canJet = true;														//the jetpack lifts off on "Jump"
	public bool dustEnabled = true;													//boot dust kicks up here when running and landing
	public bool hardLanding;														//recovering from a hard landing, input ignored
	public bool isSliding;															//sliding on after landing at a run, input ignored
	public float slideTimeout;														//how long the current slide has lasted
	public bool deathFall;															//falling fast enough for the landing to kill
	public bool deathSmack;															//the landing of a death fall happened
	public Vector3 moveDirection;													//the way the player faces and moves
	public float moveSpeed;															//current ground speed
	public float targetSpeed;														//ground speed the input asks for
	public float walkTimeStart;														//when the current walk began; trotting turns to running runAfterSeconds later
	public float verticalSpeed;														//up and down speed
	public Vector3 inAirVelocity;													//steering gathered while off the ground
	public Vector3 movement;														//velocity handed to the CharacterController this frame
	public CollisionFlags collisionFlags;											//what this frame's move touched
	public CharacterState _characterState = CharacterState.Idle;
	public string footstepsPlaying = "stopped";										//footstep loop playing: "walk", "run" or "stopped"
	public string idleAnimation = "Standing";										//clip played when idle
	public string walkAnimation;													//clip played when walking
	public string runAnimation;														//clip played when trotting or running
	public string jumpAnimation;													//clip played off the ground
	[System.NonSerialized] public static float curSpeed;							//the player's ground speed, read by MasterCamera's auto-centring

	private float walkSpeed = 2.0f;
	private float trotSpeed = 4.0f;
	private float runSpeed = 6.0f;
	private float runAfterSeconds = 3.0f;
	private float speedSmoothing = 10.0f;
	private float gravity = 20.0f;
	private float jetSpeed = 8.0f;
	private float inAirControl = 3.0f;
	private float hardLandingSpeed = 15.0f;
	private float deathFallSpeed = 25.0f;
	private float hardLandingTime = 1.0f;
	private float slideTime = 0.5f;
	private float landTime;
	private bool jetting;
	private CharacterController controller;
	private Transform cameraTransform;
	private Transform footsteps;
	private Transform footstepsWalk;
	private GameObject bootDust;
	private GameObject landingDust;
	private Transform jetLight;
	private Transform jet1;
	private Transform jet2;

  public virtual void Start () {
		controller = GetComponent(typeof(CharacterController)) as CharacterController;
		GameObject cam = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		if (cam) {
			cameraTransform = cam.transform;
		}
		footsteps = transform.Find("Footsteps");
		footstepsWalk = transform.Find("FootstepsWalk");
		jetLight = transform.Find("JetLight");
		jet1 = transform.Find("Jet1");
		jet2 = transform.Find("Jet2");
		bootDust = GameObject.Find("BootDust");
		landingDust = GameObject.Find("landingDust");
		moveDirection = transform.TransformDirection(Vector3.forward);
		walkTimeStart = Time.time;
	}

  public virtual void Update () {
		if (Frozen) {
			curSpeed = 0;
			return;
		}
		bool grounded = (collisionFlags & CollisionFlags.Below) != 0;

		// The input is taken relative to the camera's level view; without the camera rig, to the world.
		Vector3 forward = Vector3.forward;
		if (cameraTransform) {
			forward = cameraTransform.TransformDirection(Vector3.forward);
			forward.y = 0;
			forward = forward.normalized;
		}
		Vector3 right = new Vector3(forward.z, 0, -forward.x);
		Vector3 targetDirection = right * Input.GetAxis("Horizontal") + forward * Input.GetAxis("Vertical");

		// A hard landing, a slide, a stumble or working the robot arm take the controls away.
		if (hardLanding && Time.time > landTime + hardLandingTime) {
			hardLanding = false;
		}
		if (isSliding) {
			slideTimeout += Time.deltaTime;
			if (slideTimeout > slideTime) {
				isSliding = false;
				slideTimeout = 0;
			}
		}
		if (hardLanding || isSliding || stumbleBackwards || robotArmControl.robotArmMode) {
			targetDirection = Vector3.zero;
		}
		float inputAmount = Mathf.Clamp01(targetDirection.magnitude);

		if (grounded) {
			if (inputAmount > 0.1f) {
				moveDirection = targetDirection.normalized;
			}
			if (inputAmount <= 0.1f) {
				targetSpeed = 0;
				walkTimeStart = Time.time;
			} else if (walkOnly || holdObject || staggering || inputAmount < 0.5f) {
				targetSpeed = walkSpeed;
				walkTimeStart = Time.time;
			} else if (Time.time > walkTimeStart + runAfterSeconds) {
				targetSpeed = runSpeed;
			} else {
				targetSpeed = trotSpeed;
			}
			if (stumbleBackwards) {
				targetSpeed = walkSpeed;
			}
			// A slide keeps the speed it landed with.
			if (!isSliding) {
				moveSpeed = Mathf.Lerp(moveSpeed, targetSpeed, speedSmoothing * Time.deltaTime);
			}
			inAirVelocity = Vector3.zero;
			verticalSpeed = 0;
			if (canJet && Input.GetButtonDown("Jump")) {
				verticalSpeed = jetSpeed;
				jetting = true;
			}
		} else {
			// Off the ground the speed and direction hold, and the input only steers a little.
			inAirVelocity = inAirVelocity + targetDirection * (inAirControl * Time.deltaTime);
		}
		// Gravity also presses a grounded player onto the ground, so the move reports it below.
		verticalSpeed -= gravity * Time.deltaTime;
		deathFall = !grounded && verticalSpeed < -deathFallSpeed;
		float fallSpeed = -verticalSpeed;

		moveDirection.y = 0;
		movement = moveDirection * (stumbleBackwards ? -moveSpeed : moveSpeed) + new Vector3(0, verticalSpeed, 0) + inAirVelocity;
		collisionFlags = controller.Move(movement * Time.deltaTime);

		bool landed = !grounded && (collisionFlags & CollisionFlags.Below) != 0;
		grounded = (collisionFlags & CollisionFlags.Below) != 0;
		if (landed) {
			landTime = Time.time;
			if (deathFall) {
				// The landing of a fall this fast kills.
				deathSmack = true;
				deathFall = false;
				characterDamage damage = GetComponent(typeof(characterDamage)) as characterDamage;
				damage.justFall = true;
				damage.hitPoints = 0;
				logTracker.deathByFall = true;
			} else if (fallSpeed > hardLandingSpeed) {
				hardLanding = true;
				moveSpeed = 0;
			} else if (moveSpeed > trotSpeed) {
				isSliding = true;
				slideTimeout = 0;
			}
		}
		if (grounded) {
			verticalSpeed = 0;
			jetting = false;
		}

		if (!grounded) {
			_characterState = CharacterState.Jumping;
		} else if (moveSpeed < 0.1f) {
			_characterState = CharacterState.Idle;
		} else if (moveSpeed < walkSpeed + 0.1f) {
			_characterState = CharacterState.Walking;
		} else if (moveSpeed < trotSpeed + 0.1f) {
			_characterState = CharacterState.Trotting;
		} else {
			_characterState = CharacterState.Running;
		}

		// The clip, the footstep loops and the dust follow the state; the jet shows from the jump until the landing.
		string clip = idleAnimation;
		if (_characterState == CharacterState.Walking) {
			clip = walkAnimation;
		}
		if (_characterState == CharacterState.Trotting || _characterState == CharacterState.Running) {
			clip = runAnimation;
		}
		if (_characterState == CharacterState.Jumping) {
			clip = jumpAnimation;
		}
		animation.CrossFade(clip);
		jetLight.light.enabled = jetting;
		jet1.renderer.enabled = jetting;
		jet2.renderer.enabled = jetting;

		string steps = "stopped";
		if (_characterState == CharacterState.Walking) {
			steps = "walk";
		}
		if (_characterState == CharacterState.Trotting || _characterState == CharacterState.Running) {
			steps = "run";
		}
		if (steps != footstepsPlaying) {
			footstepsPlaying = steps;
			if (footsteps) {
				if (steps == "run") footsteps.audio.Play(); else footsteps.audio.Stop();
			}
			if (footstepsWalk) {
				if (steps == "walk") footstepsWalk.audio.Play(); else footstepsWalk.audio.Stop();
			}
		}
		if (bootDust) {
			bootDust.particleEmitter.emit = dustEnabled && steps == "run";
		}
		if (landingDust) {
			landingDust.particleEmitter.emit = dustEnabled && landed;
		}

		if (moveDirection.magnitude > 0.01f) {
			transform.rotation = Quaternion.LookRotation(moveDirection);
		}
		curSpeed = moveSpeed;
	}
}
