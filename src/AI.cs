/*
 * Drives a companion character that walks, jogs, flies or runs along a chain of waypoints, plays
 * gesture animations with voice clips, and turns to face the player while idle. Start sets
 * animation speeds and wrap modes, then stores the nearest waypoint in a static field that every
 * instance shares. The Walk or Run coroutine steps toward that waypoint each frame, marks it
 * visited, and either stops there or moves on to the nearest unvisited connected waypoint. Update
 * turns the flags set by the loops or by outside callers into cross-fades and clears the one-shot
 * ones. A movement coroutine runs only while stopped is false.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[RequireComponent(typeof(CharacterController))]
public class AI : MonoBehaviour
{
	public float jogSpeed;

	public AudioClip goLeftSound;

	public AudioClip goRightSound;

	public bool heavyBreathing;

	[HideInInspector]
	public bool isFlying;

	[HideInInspector]
	public bool isJogging;

	[HideInInspector]
	public bool kneelDown;

	/// <summary>
	/// Time.time of the last track light. It starts at 0, so the first light appears after 1.5 s of
	/// game time when jogging or 3 s when walking.
	/// </summary>
	private float lastLightSpawn;

	private float lastShot;

	public bool lookAtPlayer;

	private GameObject mcCamera;

	public float minimumRunSpeed;

	public float minimumWalkSpeed;

	[HideInInspector]
	public bool tightroping;

	public Transform trackAutoLight;

	public float flySpeed;

	public float pickNextWaypointDistance;

	public bool spawnTrackLights;

	public AudioClip comeQuicklyBriefSound;

	public AudioClip comeQuicklySound;

	public AudioClip comeSlowlySound;

	public AudioClip dontFollowSound;

	[HideInInspector]
	public bool standPlain;

	public AnimationClip startAnimation;

	/// <summary>
	/// Starts true, so Update holds the character in place and Walk or Run exits at once until this
	/// is cleared. Stand sets it back to true.
	/// </summary>
	public bool stopped;

	/// <summary>
	/// One-shot request. The first instance whose Update sees it switches off its own lookAtPlayer
	/// and clears it, so at most one instance reacts.
	/// </summary>
	[NonSerialized]
	[HideInInspector]
	public static bool stopRotating;

	/// <summary>
	/// Static, so every AI instance follows and advances the same waypoint. Each Start overwrites
	/// it with the waypoint nearest that instance.
	/// </summary>
	[NonSerialized]
	public static AutoWayPoint curWayPoint;

	public AudioClip waitBriefSound;

	public AudioClip waitSound;

	private Vector3 waypointPosition;

	[HideInInspector]
	public Transform target;

	public float rotationSpeed;

	public float runSpeed;

	[HideInInspector]
	public bool crouching;

	[HideInInspector]
	public float speed;

	public AI()
	{
		this.runSpeed = 7f;
		this.jogSpeed = 4.5f;
		this.flySpeed = 15f;
		this.rotationSpeed = 5f;
		this.pickNextWaypointDistance = 5f;
		this.minimumWalkSpeed = 0.5f;
		this.minimumRunSpeed = 1.5f;
		this.lastShot = -10f;
		this.stopped = true;
		this.lookAtPlayer = true;
	}

	public virtual void Start()
	{
		this.mcCamera = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		if (this.target == null && GameObject.FindWithTag("Player"))
		{
			this.target = GameObject.FindWithTag("Player").transform;
		}
		// Loop is the default for every clip. AelitaCome and AelitaKneel1 are set to ClampForever
		// below so they hold their last frame instead of repeating.
		this.animation.wrapMode = WrapMode.Loop;
		this.animation["WalkCycle1"].speed = 2f;
		this.animation["AelitaJogCycle"].speed = 3f;
		this.animation["AelitaRunCycle"].speed = 2f;
		this.animation["Standing"].speed = 0.5f;
		this.animation["AelitaWait"].speed = 2f;
		this.animation["AelitaWait"].wrapMode = WrapMode.Loop;
		this.animation["AelitaCome"].speed = 2f;
		this.animation["AelitaCome"].wrapMode = WrapMode.ClampForever;
		this.animation["AelitaComeSlowly"].speed = 2f;
		this.animation["AelitaStopFollowing1"].speed = 1.2f;
		this.animation["AelitaTightrope"].speed = 2f;
		this.animation["AelitaKneel1"].wrapMode = WrapMode.ClampForever;
		this.animation["AelitaKneeling1Loop"].speed = 0.75f;
		this.animation["AelitaKneeling1Loop"].wrapMode = WrapMode.Loop;
		if (this.startAnimation)
		{
			this.animation.CrossFade(this.startAnimation.name);
		}
		else
		{
			this.animation.CrossFade("Standing");
		}
		AI.curWayPoint = AutoWayPoint.FindClosest(this.transform.position);
		if (this.heavyBreathing)
		{
			this.transform.Find("breathingSound").audio.Play();
		}
	}

	public virtual void Update()
	{
		if (AI.stopRotating)
		{
			this.lookAtPlayer = false;
			AI.stopRotating = false;
		}
		// SimpleMove with zero still applies gravity, so a stopped character stays grounded while
		// it turns toward the target.
		if (this.stopped)
		{
			((CharacterController)this.GetComponent(typeof(CharacterController))).SimpleMove(Vector3.zero);
			if (this.lookAtPlayer)
			{
				this.RotateTowards(this.target.position);
			}
		}
		// This flag is never cleared here, so the crouch cross-fade is repeated every frame while
		// it stays set.
		if (this.crouching)
		{
			this.animation.CrossFade("AelitaCrouching");
		}
		if (this.standPlain)
		{
			this.animation.CrossFade("Standing");
			this.standPlain = false;
		}
		// One-shot: plays the kneel-down clip once, clears the flag, and LoopKneeling later swaps
		// in the looping kneel clip.
		if (this.kneelDown)
		{
			this.animation.CrossFade("AelitaKneel1");
			this.kneelDown = false;
			this.StartCoroutine(this.LoopKneeling());
		}
	}

	public virtual void SetSpeed(float speed)
	{
	}

	/// <summary>
	/// seconds must unbox to a float. Only the string "Run" starts another action; any other
	/// nextAction leaves the stop-following pose in place.
	/// </summary>
	public virtual IEnumerator TellPlayerDontFollow(object seconds, object nextAction)
	{
		this.speed = 0f;
		this.animation.CrossFade("AelitaStopFollowing1");
		if (this.dontFollowSound)
		{
			AudioSource.PlayClipAtPoint(this.dontFollowSound, this.transform.position, 0.75f);
		}
		// RuntimeServices.UnboxSingle converts the boxed seconds argument to the float the timer
		// needs.
		yield return new WaitForSeconds(RuntimeServices.UnboxSingle(seconds));
		if (RuntimeServices.EqualityOperator(nextAction, "Run"))
		{
			this.StartCoroutine(this.Run());
		}
	}

	public virtual IEnumerator TellPlayerWait(object seconds)
	{
		this.speed = 0f;
		this.animation.CrossFade("AelitaWait");
		if (this.waitSound)
		{
			AudioSource.PlayClipAtPoint(this.waitSound, this.transform.position, 1f);
		}
		// When the wait ends, the character moves straight into the brief "come" gesture.
		yield return new WaitForSeconds(RuntimeServices.UnboxSingle(seconds));
		this.TellPlayerComeBrief();
	}

	public virtual IEnumerator TellPlayerWaitBrief(object seconds, object nextAction)
	{
		this.speed = 0f;
		this.animation.CrossFade("AelitaWait");
		if (this.waitBriefSound)
		{
			AudioSource.PlayClipAtPoint(this.waitBriefSound, this.transform.position, 1f);
		}
		yield return new WaitForSeconds(RuntimeServices.UnboxSingle(seconds));
		// Only the two names tested here trigger a follow-up; any other value leaves the character
		// in the wait pose.
		if (RuntimeServices.EqualityOperator(nextAction, "TellPlayerCome"))
		{
			this.TellPlayerCome();
		}
		if (RuntimeServices.EqualityOperator(nextAction, "TellPlayerGoLeft"))
		{
			this.TellPlayerGoLeft();
		}
	}

	public virtual void TellPlayerCome()
	{
		// The Tell methods zero speed but leave stopped unchanged. A running Walk or Run loop
		// keeps calling MoveTowards, which then moves by forward * 0, so the character halts
		// without ending the loop.
		this.speed = 0f;
		this.animation.CrossFade("AelitaCome");
		if (this.comeQuicklySound)
		{
			AudioSource.PlayClipAtPoint(this.comeQuicklySound, this.transform.position, 1f);
		}
	}

	public virtual void TellPlayerComeBrief()
	{
		this.speed = 0f;
		this.animation.CrossFade("AelitaCome");
		if (this.comeQuicklyBriefSound)
		{
			AudioSource.PlayClipAtPoint(this.comeQuicklyBriefSound, this.transform.position, 1f);
		}
	}

	public virtual void TellPlayerComeSlowly()
	{
		this.speed = 0f;
		this.animation.CrossFade("AelitaComeSlowly");
		if (this.comeSlowlySound)
		{
			AudioSource.PlayClipAtPoint(this.comeSlowlySound, this.transform.position, 1f);
		}
	}

	public virtual void TellPlayerGoRight()
	{
		this.speed = 0f;
		this.animation.CrossFade("AelitaGoRight");
		if (this.goRightSound)
		{
			AudioSource.PlayClipAtPoint(this.goRightSound, this.transform.position, 1f);
		}
	}

	public virtual void TellPlayerGoLeft()
	{
		this.speed = 0f;
		this.animation.CrossFade("AelitaGoLeft");
		if (this.goLeftSound)
		{
			AudioSource.PlayClipAtPoint(this.goLeftSound, this.transform.position, 1f);
		}
	}

	/// <summary>
	/// Setting stopped ends any Walk or Run loop at its next check. The child objects flyingLight
	/// and flyingParticles must exist for the lookups below.
	/// </summary>
	public virtual void Stand()
	{
		this.speed = 0f;
		this.stopped = true;
		Debug.Log("stopped flying");
		this.isFlying = false;
		this.transform.Find("flyingLight").light.enabled = false;
		this.transform.Find("flyingLight").audio.Stop();
		Transform flyingParticles = this.transform.Find("flyingParticles");
		ParticleEmitter emitter = flyingParticles.GetComponent("ParticleEmitter") as ParticleEmitter;
		emitter.emit = false;
		// Pose priority is crouching, then standPlain, then the ready stance. When a waypoint set
		// standPlain, Standing plays here, and Update plays it again before clearing the flag.
		if (!this.crouching)
		{
			if (!this.standPlain)
			{
				this.animation.CrossFade("AelitaStandingReady");
			}
			else
			{
				this.animation.CrossFade("Standing");
			}
		}
		else
		{
			this.animation.CrossFade("AelitaCrouching");
		}
	}

	public virtual IEnumerator Walk()
	{
		// Flying outranks jogging. For example, isJogging and isFlying both true gives flySpeed
		// (15 by default), and neither true gives a fixed 1.25.
		if (!this.isJogging && !this.isFlying)
		{
			this.speed = 1.25f;
		}
		else if (!this.isFlying)
		{
			this.speed = this.jogSpeed;
		}
		else
		{
			this.speed = this.flySpeed;
		}
		// Tightrope animation takes precedence over the walk, jog and fly clips but does not
		// change the speed chosen above.
		if (this.tightroping)
		{
			this.animation.CrossFade("AelitaTightrope");
		}
		else if (!this.isJogging && !this.isFlying)
		{
			this.animation.CrossFade("WalkCycle1");
		}
		else if (!this.isFlying)
		{
			this.animation.CrossFade("AelitaJogCycle");
		}
		else
		{
			this.animation.CrossFade("AelitaFlying");
		}
		while (!this.stopped)
		{
			this.waypointPosition = AI.curWayPoint.transform.position;
			// With pickNextWaypointDistance at 5, a waypoint 4 m away counts as reached on this
			// frame.
			if (Vector3.Distance(this.waypointPosition, this.transform.position) < this.pickNextWaypointDistance)
			{
				AutoWayPoint wayPoint = (AutoWayPoint)AI.curWayPoint.gameObject.GetComponent("AutoWayPoint");
				wayPoint.visited = true;
				// These flags are read by name through runtime property lookup on the waypoint's
				// AutoWayPoint component.
				bool stopHere = RuntimeServices.UnboxBoolean(UnityRuntimeServices.GetProperty(AI.curWayPoint.gameObject.GetComponent("AutoWayPoint"), "stopHere"));
				bool standPose = RuntimeServices.UnboxBoolean(UnityRuntimeServices.GetProperty(AI.curWayPoint.gameObject.GetComponent("AutoWayPoint"), "standPose"));
				bool kneelPose = RuntimeServices.UnboxBoolean(UnityRuntimeServices.GetProperty(AI.curWayPoint.gameObject.GetComponent("AutoWayPoint"), "kneelPose"));
				if (stopHere)
				{
					if (standPose)
					{
						this.standPlain = true;
					}
					if (kneelPose)
					{
						this.kneelDown = true;
					}
					// Stand sets stopped, so the while loop exits after this frame. The
					// MoveTowards call below still runs once, but speed is now 0.
					this.Stand();
					Debug.Log("waypoint said to stop");
				}
				else
				{
					// waypointPosition was read before the switch, so this frame still steers
					// toward the old point and the new one is used from the next frame.
					AI.curWayPoint = this.PickNextWaypoint(AI.curWayPoint);
				}
			}
			this.MoveTowards(this.waypointPosition);
			// Jogging spawns a light every 1.5 s; walking needs both checks, so it spawns one
			// every 3 s. The light appears 1.5 units above the character's position.
			if (this.spawnTrackLights && Time.time > this.lastLightSpawn + 1.5f)
			{
				if (!this.isJogging && Time.time > this.lastLightSpawn + 3 || this.isJogging)
				{
					Transform trackLight = (Transform)UnityEngine.Object.Instantiate(this.trackAutoLight, this.transform.position + new Vector3(0f, 1.5f, 0f), this.transform.rotation);
					this.lastLightSpawn = Time.time;
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Same waypoint loop as Walk, but at runSpeed, with no kneel flag and no track lights.
	/// </summary>
	public virtual IEnumerator Run()
	{
		this.speed = this.runSpeed;
		this.animation.CrossFade("AelitaRunCycle");
		while (!this.stopped)
		{
			this.waypointPosition = AI.curWayPoint.transform.position;
			if (Vector3.Distance(this.waypointPosition, this.transform.position) < this.pickNextWaypointDistance)
			{
				AutoWayPoint wayPoint = (AutoWayPoint)AI.curWayPoint.gameObject.GetComponent("AutoWayPoint");
				wayPoint.visited = true;
				bool stopHere = RuntimeServices.UnboxBoolean(UnityRuntimeServices.GetProperty(AI.curWayPoint.gameObject.GetComponent("AutoWayPoint"), "stopHere"));
				bool standPose = RuntimeServices.UnboxBoolean(UnityRuntimeServices.GetProperty(AI.curWayPoint.gameObject.GetComponent("AutoWayPoint"), "standPose"));
				if (stopHere)
				{
					if (standPose)
					{
						this.standPlain = true;
					}
					this.Stand();
				}
				else
				{
					AI.curWayPoint = this.PickNextWaypoint(AI.curWayPoint);
				}
			}
			this.MoveTowards(this.waypointPosition);
			yield return null;
		}
	}

	public virtual void RotateTowards(Vector3 position)
	{
		// Height is ignored so the character only yaws. Within 0.1 units of the target it keeps
		// its current heading, which avoids jitter when the target is almost on top of it.
		Vector3 direction = position - this.transform.position;
		direction.y = 0f;
		if (!(direction.magnitude < 0.1f))
		{
			// The Slerp factor is rotationSpeed * deltaTime. For example, 5 * 0.02 gives 0.1,
			// closing 10% of the remaining angle per frame. The next line then removes any pitch
			// or roll.
			this.transform.rotation = Quaternion.Slerp(this.transform.rotation, Quaternion.LookRotation(direction), this.rotationSpeed * Time.deltaTime);
			this.transform.eulerAngles = new Vector3(0f, this.transform.eulerAngles.y, 0f);
		}
	}

	public virtual void MoveTowards(Vector3 position)
	{
		Vector3 direction = position - this.transform.position;
		direction.y = 0f;
		// Within 0.5 m on the ground plane the character stops moving, which is well inside the 5
		// m waypoint pickup distance.
		if (direction.magnitude < 0.5f)
		{
			this.SetSpeed(0f);
			return;
		}
		this.transform.rotation = Quaternion.Slerp(this.transform.rotation, Quaternion.LookRotation(direction), this.rotationSpeed * Time.deltaTime);
		this.transform.eulerAngles = new Vector3(0f, this.transform.eulerAngles.y, 0f);
		Vector3 forward = this.transform.TransformDirection(Vector3.forward);
		// Scales speed by how closely the facing matches the heading. For example, 60° off gives
		// 0.5, so a jog of 4.5 becomes 2.25. Facing more than 90° away clamps to 0, so the
		// character turns in place.
		float speedModifier = Vector3.Dot(forward, direction.normalized);
		speedModifier = Mathf.Clamp01(speedModifier);
		direction = forward * this.speed * speedModifier;
		((CharacterController)this.GetComponent(typeof(CharacterController))).SimpleMove(direction);
		// SetSpeed has an empty body in this class.
		this.SetSpeed(this.speed * speedModifier);
	}

	public virtual AutoWayPoint PickNextWaypoint(AutoWayPoint currentWaypoint)
	{
		// The fallback is the waypoint nearest the character, with no visited check. It is
		// returned when no connected waypoint qualifies.
		AutoWayPoint best = AutoWayPoint.FindClosest(this.transform.position);
		// Connected waypoints 100000 units or more away are never chosen.
		float bestDistance = 100000f;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(currentWaypoint.connected);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is AutoWayPoint))
			{
				// Entries in connected that are not already AutoWayPoint are coerced to it before
				// the distance test.
				current = RuntimeServices.Coerce(current, typeof(AutoWayPoint));
			}
			AutoWayPoint candidate = (AutoWayPoint)current;
			float distance = Vector3.Distance(candidate.transform.position, this.transform.position);
			// Candidates must be nearer than the best so far, must differ from the current
			// waypoint, and must not be visited. The nearest one that passes wins.
			if (!(distance >= bestDistance) && !(candidate == currentWaypoint) && !candidate.visited)
			{
				bestDistance = distance;
				best = candidate;
			}
		}
		return best;
	}

	public virtual IEnumerator LoopKneeling()
	{
		// After 4 seconds the clamped kneel-down clip gives way to the slower looping kneel.
		yield return new WaitForSeconds(4);
		this.animation.CrossFade("AelitaKneeling1Loop");
	}
}
