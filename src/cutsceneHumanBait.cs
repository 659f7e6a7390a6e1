/*
 * Runs a one-time scripted camera sequence when the object named "Player" enters this trigger.
 * Start caches the camera rig parts and Aelita by scene path. The startCutscene coroutine freezes
 * the player, takes the rig from MasterCamera and MCScroll, and moves stage from 0 to 1 to 2 on
 * fixed waits. While event1Active is set, LateUpdate moves or aims the rig each frame for the
 * current stage. At the end the coroutine restores the rig, removes this trigger's collider,
 * releases the player and then parks Aelita at the overlook.
 */
using System;
public class cutsceneHumanBait : UnityEngine.MonoBehaviour
{
	private UnityEngine.GameObject player;
	private UnityEngine.GameObject mcCamera;
	private UnityEngine.GameObject camera1;
	private UnityEngine.GameObject rotationObject;
	private UnityEngine.GameObject scroller;
	private UnityEngine.GameObject locationAdjustment;
	private float origNearClip;
	private UnityEngine.Vector3 origLocationPoint;
	private UnityEngine.GameObject aelita;
	public UnityEngine.AudioClip targetMusic;
	public UnityEngine.Transform cameraWaypoint;
	public UnityEngine.Transform cameraWaypoint2;
	public UnityEngine.Transform cameraWaypoint3;
	public UnityEngine.Transform cameraWaypoint4;
	public UnityEngine.Transform cameraWaypoint5;
	public UnityEngine.Transform cameraWaypoint6;
	public UnityEngine.Transform cameraWaypoint7;
	public UnityEngine.Transform playerWaypoint;
	private float slewSpeed = 1;
	private float event1Time;
	private bool event1Active;
	private bool event1Enabled = true;
	private float stage;
	private bool endingNow;
	private UnityEngine.Transform lookTarget;
	public UnityEngine.Transform newWayPoint;
	public UnityEngine.Transform AelitaLocationOverlook;
	public bool goAtStart;
	public virtual void Start()
	{
		player = UnityEngine.GameObject.Find("/Player");
		mcCamera = UnityEngine.GameObject.Find("/MasterCameraRig");
		camera1 = UnityEngine.GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		rotationObject = UnityEngine.GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint");
		scroller = UnityEngine.GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller");
		aelita = UnityEngine.GameObject.Find("/Aelita");
		locationAdjustment = UnityEngine.GameObject.Find("MC.LocationAdjustment");
		// Sets the static waypoint on AI as soon as the scene starts, so newWayPoint must be
		// assigned and its GameObject must carry an AutoWayPoint.
		AI.curWayPoint = (AutoWayPoint)newWayPoint.gameObject.GetComponent("AutoWayPoint");
		// With goAtStart, Aelita gets at once the standing pose and 284-degree yaw that the
		// coroutine otherwise gives her at its end.
		if (goAtStart)
		{
			((AI)aelita.GetComponent("AI")).Stand();
			aelita.transform.position = AelitaLocationOverlook.transform.position;
			aelita.transform.rotation = UnityEngine.Quaternion.Euler(0, 284, 0);
		}
	}
	/// <summary>
	/// LateUpdate runs after every Update in the frame, so these rig writes come after other
	/// scripts' per-frame movement.
	/// </summary>
	public virtual void LateUpdate()
	{
		if (event1Active)
		{
			if (stage == 0)
			{
				// Slerp moves the cameraWaypoint transform itself toward cameraWaypoint2, so that
				// object stays displaced; with t = deltaTime * 0.7, at 60 fps each frame covers
				// about 1.2% of the remaining distance, an easing that slows near the target.
				cameraWaypoint.transform.position = UnityEngine.Vector3.Slerp(cameraWaypoint.transform.position, cameraWaypoint2.transform.position, (UnityEngine.Time.deltaTime * 0.7f));
				mcCamera.transform.position = cameraWaypoint.transform.position;
				mcCamera.transform.LookAt(cameraWaypoint3.transform.position);
			}
			if (stage == 1)
			{
				// Narrows the view by 5 degrees per second; stage 1 lasts 1.5 s, so about 7.5
				// degrees in all before stage 2 sets it back to 60.
				camera1.camera.fieldOfView -= 5 * UnityEngine.Time.deltaTime;
				mcCamera.transform.LookAt(cameraWaypoint5.transform.position);
			}
			if (stage == 2)
			{
				mcCamera.transform.LookAt(cameraWaypoint7.transform.position);
			}
		}
	}
	public virtual void OnTriggerEnter(UnityEngine.Collider other)
	{
		if (other.gameObject.name == "Player" && event1Enabled)
		{
			StartCoroutine(startCutscene());
		}
	}
	public virtual System.Collections.IEnumerator startCutscene()
	{
		// Cleared before the first yield so that re-entering the trigger while the coroutine runs
		// cannot start a second copy.
		event1Enabled = false;
		FadeInOrOut.FadeAndLoadLevel(false, UnityEngine.Color.black, 0.5f, 0);
		// Waits the same 0.5 s passed to the fade call before changing the scene.
		yield return new UnityEngine.WaitForSeconds(0.5f);
		event1Active = true;
		event1Time = UnityEngine.Time.time;
		((LPThirdPersonController)player.GetComponent("LPThirdPersonController")).Frozen = true;
		player.animation.Play("Standing");
		UnityEngine.GameObject.Find("BootDust").particleEmitter.emit = false;
		player.transform.position = playerWaypoint.transform.position;
		player.transform.rotation = UnityEngine.Quaternion.Euler(0, 199, 0);
		// Saved before the height is zeroed and put back when the rig is restored.
		origLocationPoint = locationAdjustment.transform.localPosition;
		UnityEngine.Vector3 adjustedLocation = locationAdjustment.transform.localPosition;
		adjustedLocation.y = 0;
		locationAdjustment.transform.localPosition = adjustedLocation;
		// The near clip plane is cut to 0.1 for the sequence, and the saved value is put back at
		// the end.
		origNearClip = camera1.camera.nearClipPlane;
		camera1.camera.nearClipPlane = 0.1F;
		((MasterCamera)mcCamera.GetComponent("MasterCamera")).enabled = false;
		((MCScroll)mcCamera.GetComponent("MCScroll")).enabled = false;
		mcCamera.transform.position = cameraWaypoint.transform.position;
		// Zeroing the rotation point's rotation and the scroller's z offset removes the rig's
		// orbit and pull-back; at the end z is set to -5, not to the value found here.
		rotationObject.transform.localRotation = UnityEngine.Quaternion.Euler(UnityEngine.Vector3.zero);
		UnityEngine.Vector3 scrollerPosition = scroller.transform.localPosition;
		scrollerPosition.z = 0;
		scroller.transform.localPosition = scrollerPosition;
		FadeInOrOut.FadeAndLoadLevel(true, UnityEngine.Color.black, 1.5f, 0);
		if (targetMusic)
		{
			UnityEngine.AudioSource.PlayClipAtPoint(targetMusic, transform.position);
		}
		// ClampForever holds the last frame of the clip, and speed 0.85 plays it slower than
		// authored.
		aelita.animation["AelitaReachingOut"].wrapMode = UnityEngine.WrapMode.ClampForever;
		aelita.animation["AelitaReachingOut"].speed = 0.85F;
		aelita.animation.Play("AelitaReachingOut");
		// Timeline from trigger entry: 0.5 s fade, 5 s of stage 0, 1.5 s of stage 1, 3 s of stage
		// 2 and a 0.5 s fade, about 10.5 s before the rig is restored.
		yield return new UnityEngine.WaitForSeconds(5.0f);
		stage = 1;
		mcCamera.transform.position = cameraWaypoint4.transform.position;
		// Plays this object's own AudioSource, apart from the targetMusic clip started at this
		// trigger's position.
		audio.Play();
		yield return new UnityEngine.WaitForSeconds(1.5f);
		stage = 2;
		camera1.camera.fieldOfView = 60;
		mcCamera.transform.position = cameraWaypoint6.transform.position;
		yield return new UnityEngine.WaitForSeconds(3.0f);
		FadeInOrOut.FadeAndLoadLevel(false, UnityEngine.Color.black, 0.5f, 0);
		yield return new UnityEngine.WaitForSeconds(0.5f);
		((AI)aelita.GetComponent("AI")).StartCoroutine(((AI)aelita.GetComponent("AI")).Run());
		event1Active = false;
		if (UnityEngine.GameObject.Find("/FadeInOut"))
		{
			UnityEngine.Object.Destroy(UnityEngine.GameObject.Find("/FadeInOut"));
		}
		// Puts the rig one unit above the player, matching the 199-degree yaw the player was
		// turned to.
		mcCamera.transform.position = player.transform.position + new UnityEngine.Vector3(0, 1, 0);
		mcCamera.transform.localEulerAngles = new UnityEngine.Vector3(0, 199, 0);
		camera1.camera.fieldOfView = 60;
		locationAdjustment.transform.localPosition = origLocationPoint;
		camera1.camera.nearClipPlane = origNearClip;
		scrollerPosition = scroller.transform.localPosition;
		scrollerPosition.z = -5;
		scroller.transform.localPosition = scrollerPosition;
		((MasterCamera)mcCamera.GetComponent("MasterCamera")).enabled = true;
		((MasterCamera)mcCamera.GetComponent("MasterCamera")).hRotation = 0;
		((MasterCamera)mcCamera.GetComponent("MasterCamera")).vRotation = rotationObject.transform.eulerAngles.x;
		((MasterCamera)mcCamera.GetComponent("MasterCamera")).preferredDistance = 8.0f;
		((MCScroll)mcCamera.GetComponent("MCScroll")).enabled = true;
		// Only this object's collider is destroyed, which ends further trigger entries while the
		// coroutine itself keeps running.
		UnityEngine.Object.Destroy(collider);
		FadeInOrOut.FadeAndLoadLevel(true, UnityEngine.Color.black, 1.5f, 0);
		// The 1.6 s wait outlasts the 1.5 s passed to the fade call before control returns.
		yield return new UnityEngine.WaitForSeconds(1.6f);
		((LPThirdPersonController)player.GetComponent("LPThirdPersonController")).Frozen = false;
		((LPThirdPersonController)player.GetComponent("LPThirdPersonController")).moveDirection = player.transform.TransformDirection(UnityEngine.Vector3.forward);
		FadeInOrOut.FadeAndLoadLevel(true, new UnityEngine.Color(1, 1, 1, 0.2f), 0.5f, 0);
		// Five seconds after release Aelita is stopped and parked at the overlook with the pose
		// Start uses for goAtStart.
		yield return new UnityEngine.WaitForSeconds(5.0f);
		((AI)aelita.GetComponent("AI")).Stand();
		aelita.transform.position = AelitaLocationOverlook.transform.position;
		aelita.transform.rotation = UnityEngine.Quaternion.Euler(0, 284, 0);
	}
}
