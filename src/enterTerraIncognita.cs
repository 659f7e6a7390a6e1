/*
 * Plays a one-time scripted cutscene, started either at level start or when an object named
 * "Player" enters this object's trigger collider. The goIncognita coroutine takes over the player
 * and camera rig, switches off the normal camera scripts and steps through timed shots behind
 * fades. It advances the shared stage value that Update reads each frame to drive continuous
 * motion: drift, shake, a slow walk and rock tracking. At the end it restores the saved camera rig
 * settings, resets the player's controller state, hands control back and removes this component.
 * Start must run first, because it looks up the scene objects every other method uses.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class enterTerraIncognita : MonoBehaviour
{
	/// <summary>
	/// When true, goIncognita skips playing this object's audio and the 34.7-second wait that
	/// follows it.
	/// </summary>
	public bool quickTest;
	public Light priSunDusk;
	public Light secSunDusk;
	public bool goAtLevelBegin;
	/// <summary>
	/// When false, the player is not moved to playerWaypoint at the end and stays where the fall
	/// left them.
	/// </summary>
	public bool moveToStart = true;
	private GameObject player;
	private GameObject mcCamera;
	private GameObject camera1;
	private GameObject rotationObject;
	private GameObject scroller;
	private GameObject locationAdjustment;
	/// <summary>
	/// Saved before the cutscene changes the camera's near clip plane, and written back once
	/// control returns to the player.
	/// </summary>
	private float origNearClip;
	/// <summary>
	/// Local position of the location adjustment object, saved before its y is flattened to 0 and
	/// restored at the end.
	/// </summary>
	private Vector3 origLocationPoint;
	private GameObject aelita;
	public GameObject diabol;
	public Transform targetMusic;
	public Transform cameraWaypoint;
	public Transform cameraWaypoint2;
	public Transform cameraWaypoint3;
	public Transform cameraWaypoint4;
	public Transform cameraWaypoint5;
	public Transform cameraWaypoint6;
	public Transform cameraWaypoint7;
	public Transform playerWaypoint;
	public Transform playerWaypointDiabol;
	public Transform aelitaWaypoint;
	public GameObject supplyModule;
	public Transform diabolDust;
	public Transform caveInDust;
	public Transform[] rootBlastPikes;
	public Transform caveInRocksGroup;
	public Transform playerFallingLocation;
	public Transform fallingRockTarget;
	private float slewSpeed = 1;
	private float event1Time = 0;
	private bool event1Active = false;
	private bool event1Enabled = true;
	/// <summary>
	/// Stages 1 to 4 each select a branch in Update. Stage 5 is set during cleanup, and 0 is the
	/// value before the cutscene starts; neither has a branch.
	/// </summary>
	private float stage = 0;
	private bool endingNow = false;
	private Transform lookTarget;

	public void Start ()
	{
		player = GameObject.Find("/Player");
		mcCamera = GameObject.Find("/MasterCameraRig");
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		rotationObject = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint");
		scroller = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller");
		aelita = GameObject.Find("/Aelita");
		// Unlike the lookups above, this one uses a bare name, so it matches an object with that
		// name at any depth in the hierarchy.
		locationAdjustment = GameObject.Find("MC.LocationAdjustment");
		// The trigger in OnTriggerEnter can also start the sequence.
		if(goAtLevelBegin) StartCoroutine(goIncognita());
	}
	
	public void Update ()
	{
		// Stage 1 moves the module forward at 6 units per second, while the rig slides 0.3 units
		// per second along negative x and stays aimed at cameraWaypoint2.
		if(stage == 1)
		{
			supplyModule.transform.Translate(Vector3.forward * Time.deltaTime*6);
			var camPosA = mcCamera.transform.position;
			camPosA.x -= 0.3f * Time.deltaTime;
			mcCamera.transform.position = camPosA;
			mcCamera.transform.LookAt(cameraWaypoint2.transform.position);
		}
		if(stage == 2)
		{
			// Stage 2 rolls the module 10 degrees per second. Each frame it also nudges the module
			// by up to 0.4 units per second on x and z and 0.2 on y. The camera's look target gets
			// a nudge of up to 0.6 on each axis, so the view shakes.
			supplyModule.transform.Rotate(Vector3.forward * Time.deltaTime*10);
			var camPosB = supplyModule.transform.position;
			camPosB.x += Random.Range(-0.4f, 0.4f) * Time.deltaTime;
			supplyModule.transform.position = camPosB;
			var camPosB2 = supplyModule.transform.position;
			camPosB2.y += Random.Range(-0.2f, 0.2f) * Time.deltaTime;
			supplyModule.transform.position = camPosB2;
			var camPosB3 = supplyModule.transform.position;
			camPosB3.z += Random.Range(-0.4f, 0.4f) * Time.deltaTime;
			supplyModule.transform.position = camPosB3;
			var camPosC = mcCamera.transform.position;
			camPosC.x -= 0.3f * Time.deltaTime;
			mcCamera.transform.position = camPosC;
			var camPosD = cameraWaypoint2.transform.position;
			camPosD.x += Random.Range(-0.6f, 0.6f) * Time.deltaTime;
			cameraWaypoint2.transform.position = camPosD;
			var camPosE = cameraWaypoint2.transform.position;
			camPosE.y += Random.Range(-0.6f, 0.6f) * Time.deltaTime;
			cameraWaypoint2.transform.position = camPosE;
			var camPosF = cameraWaypoint2.transform.position;
			camPosF.z += Random.Range(-0.6f, 0.6f) * Time.deltaTime;
			cameraWaypoint2.transform.position = camPosF;
			mcCamera.transform.LookAt(cameraWaypoint2.transform.position);
		}
		if(stage == 3)
		{
			supplyModule.transform.Rotate(Vector3.forward * Time.deltaTime*10);
			supplyModule.transform.Rotate(Vector3.up * Time.deltaTime*4);
			supplyModule.transform.Translate(Vector3.forward * Time.deltaTime*-0.12f);
			// Stage 3 slowly rolls and yaws the module and backs it off at 0.12 units per second.
			// It walks the player forward at 0.25 to match the jog animation, which is slowed to
			// 0.1 speed.
			CharacterController controller = (CharacterController)player.GetComponent(typeof(CharacterController));
			Vector3 forwardB = player.transform.TransformDirection(Vector3.forward);
			controller.SimpleMove(forwardB * 0.25f);
			mcCamera.transform.LookAt(cameraWaypoint2.transform.position);
		}
		// Stage 4 only keeps the camera aimed at the falling rocks' target.
		if(stage == 4) mcCamera.transform.LookAt(fallingRockTarget.transform.position);
	}
	
	public void OnTriggerEnter (Collider other) 
	{
		if(other.gameObject.name == "Player")
		{
			// Turning the collider off stops a second entry from starting the coroutine again.
			this.transform.gameObject.collider.enabled = false;
			StartCoroutine(goIncognita());
		}
	}
	
	public IEnumerator goIncognita ()
	{
		(player.GetComponent("oxygenLevels") as oxygenLevels).passOutTime += 200;
		(player.GetComponent("oxygenLevels") as oxygenLevels).StartCoroutine((player.GetComponent("oxygenLevels") as oxygenLevels).stopBreathing());
		if(!quickTest)
		{
			audio.Play();
			// Waits 34.7 seconds while the audio plays, before fading out.
			yield return new WaitForSeconds(34.7f);
		}
		// Fades to black over 3 seconds and waits the same 3 seconds, so the setup below happens
		// while the screen is black.
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 3, 0);
		yield return new WaitForSeconds(3);
		(player.GetComponent("oxygenLevels") as oxygenLevels).lowOxStop = true;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).walkOnly = false;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).staggering = false;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = true;
		player.animation.Play("Standing");
		player.transform.position = playerWaypointDiabol.transform.position;
		player.transform.rotation = Quaternion.Euler(0,24,0);
		aelita.transform.position = aelitaWaypoint.transform.position;
		aelita.transform.rotation = Quaternion.Euler(0,35,0);
		aelita.animation["AelitaKneeling1Loop"].speed = 0.1f;
		aelita.animation.Play("AelitaKneeling1Loop");
		// The offset is saved first so that zeroing its y can be undone at the end.
		origLocationPoint = locationAdjustment.transform.localPosition;
		var locationPos = locationAdjustment.transform.localPosition;
		locationPos.y = 0;
		locationAdjustment.transform.localPosition = locationPos;
		origNearClip = camera1.camera.nearClipPlane;
		camera1.camera.nearClipPlane = 0.1f;
		mcCamera.transform.position = cameraWaypoint.transform.position;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = false;
		(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = false;
		// Zeroing the rotation point and the scroller's z puts the camera at the rig origin, so
		// the rig's position equals cameraWaypoint.
		rotationObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
		var scrollerPos = scroller.transform.localPosition;
		scrollerPos.z = 0;
		scroller.transform.localPosition = scrollerPos;
		mcCamera.transform.LookAt(cameraWaypoint2.transform.position);
		camera1.camera.fieldOfView = 25;
		// Waits one frame so the new placement and field of view are applied before the fade-in
		// shows them.
		yield return null;
		(camera1.GetComponent("NoiseEffect") as NoiseEffect).grainSize = 3;
		// A 0.1-second fade back in from black.
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 0.1f, 0);
		yield return null;
		stage = 1;
		// Three 0.07-second fades from a white at 0.2 alpha, 0.05 seconds apart, give brief
		// flashes before the shaking starts.
		FadeInOrOut.FadeAndLoadLevel(true, new Color(1, 1, 1, 0.2f), 0.07f, 0);
		yield return new WaitForSeconds(0.05f);
		FadeInOrOut.FadeAndLoadLevel(true, new Color(1, 1, 1, 0.2f), 0.07f, 0);
		yield return new WaitForSeconds(0.05f);
		FadeInOrOut.FadeAndLoadLevel(true, new Color(1, 1, 1, 0.2f), 0.07f, 0);
		yield return new WaitForSeconds(0.05f);		
		yield return new WaitForSeconds(0.3f);
		stage = 2;
		yield return new WaitForSeconds(2.5f);
		// The emitters are collected once here and reused later to stop them.
		Component[] diabolDustEmitters = diabolDust.gameObject.GetComponentsInChildren(typeof(ParticleEmitter));
		foreach (Component effectE in diabolDustEmitters)
		{
			effectE.gameObject.particleEmitter.emit = true;
		}
		diabol.animation["diabolRise"].speed = 0.6f;
		diabol.animation.Play("diabolRise");
		yield return new WaitForSeconds(7);
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 1, 0);
		yield return new WaitForSeconds(1);
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1, 0);
		// Moving cameraWaypoint2 onto cameraWaypoint6 changes where the LookAt calls aim in stage
		// 3 and in later cuts.
		mcCamera.transform.position = cameraWaypoint5.transform.position;
		camera1.camera.fieldOfView = 35;
		cameraWaypoint2.transform.position = cameraWaypoint6.transform.position;
		player.transform.rotation = Quaternion.Euler(0,232,0);
		// The normal jog speed is kept so it can be restored once the player is handed back.
		var oldJogSpeed = player.animation["Jog1"].speed;
		player.animation["Jog1"].speed = 0.1f;
		player.animation.Play("Jog1");
		stage = 3;
		aelita.transform.Find("breathingSound").audio.Stop();
		aelita.animation["AelitaPlateau"].speed = 0.2f;
		aelita.animation.Play("AelitaPlateau");
		// Sets activate on the rootBlast component of every pike in the array.
		for(var i=0; i<rootBlastPikes.Length; i++)
		{
			(rootBlastPikes[i].GetComponent("rootBlast") as rootBlast).activate = true;
		}
		yield return new WaitForSeconds(6);
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 1, 0);
		yield return new WaitForSeconds(1);
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1, 0);
		mcCamera.transform.position = cameraWaypoint3.transform.position;
		mcCamera.transform.LookAt(cameraWaypoint2.transform.position);
		camera1.camera.fieldOfView = 50;
		yield return new WaitForSeconds(5);
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 1, 0);
		yield return new WaitForSeconds(1);
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1, 0);
		mcCamera.transform.position = cameraWaypoint4.transform.position;
		camera1.camera.fieldOfView = 35;
		(camera1.GetComponent("DepthOfField34") as DepthOfField34).enabled = true;
		(camera1.GetComponent("DepthOfField34") as DepthOfField34).simpleTweakMode = false;
		(camera1.GetComponent("DepthOfField34") as DepthOfField34).objectFocus = supplyModule.transform;
		(camera1.GetComponent("DepthOfField34") as DepthOfField34).focalSize = 0;
		(camera1.GetComponent("DepthOfField34") as DepthOfField34).foregroundBlurExtrude = 40;
		mcCamera.transform.LookAt(cameraWaypoint2.transform.position);
		yield return new WaitForSeconds(1);
		// Stops the rising dust and starts the cave-in dust one second into the shot.
		foreach (Component effectG in diabolDustEmitters)
		{
			effectG.gameObject.particleEmitter.emit = false;
		}
		Component[] caveInDustEmitters = caveInDust.gameObject.GetComponentsInChildren(typeof(ParticleEmitter));
		foreach (Component effectH in caveInDustEmitters)
		{
			effectH.gameObject.particleEmitter.emit = true;
		}
		yield return new WaitForSeconds(2);
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 1, 0);
		yield return new WaitForSeconds(1);
		foreach (Component effectI in caveInDustEmitters)
		{
			effectI.gameObject.particleEmitter.emit = false;
		}
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 0.5f, 0);
		(camera1.GetComponent("DepthOfField34") as DepthOfField34).enabled = false;
		// Every child of the rock group needs a Rigidbody. Each gets gravity, a downward force of
		// 600 and a random torque of 30 to 60 on each axis.
		for(var t=0; t<caveInRocksGroup.transform.childCount; t++)
		{
			Transform childTrans = caveInRocksGroup.transform.GetChild(t);
			childTrans.gameObject.rigidbody.useGravity = true;
			childTrans.gameObject.rigidbody.AddForce(Vector3.down*600);
			childTrans.gameObject.rigidbody.AddTorque(Random.Range(30.0f,60.0f), Random.Range(30.0f,60.0f), Random.Range(30.0f,60.0f));
		}
		player.transform.position = playerFallingLocation.transform.position;
		player.transform.rotation = Quaternion.Euler(0,260,0);
		player.animation["AstronautRunAndFall"].speed = 0.75f;
		player.animation.Play("AstronautRunAndFall");
		stage = 4;
		// Waits one frame after moving the player before cutting the camera to cameraWaypoint7.
		yield return null;
		mcCamera.transform.position = cameraWaypoint7.transform.position;
		mcCamera.transform.LookAt(fallingRockTarget.transform.position);
		yield return new WaitForSeconds(2);
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 2, 0);
		yield return new WaitForSeconds(3);
		// Stage 5 ends all per-frame motion in Update, so the objects destroyed next are no longer
		// touched there.
		stage = 5;
		Destroy(caveInRocksGroup.gameObject);
		Destroy(supplyModule);
		priSunDusk.light.enabled = false;
		secSunDusk.light.enabled = false;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).dustEnabled = false;
		// Resets the controller and its motion fields so the player starts from rest, with no
		// leftover velocity, slide or state.
		CharacterController controller = (CharacterController)player.gameObject.GetComponent(typeof(CharacterController));
		controller.SimpleMove(Vector3.zero);
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).moveSpeed = 0;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).verticalSpeed = 0;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).inAirVelocity = Vector3.zero;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).isSliding = false;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).slideTimeout = 0;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController)._characterState = CharacterState.Idle;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).walkTimeStart = Time.time;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).targetSpeed = 0;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).movement = Vector3.zero;
		// The rotation of 188 is applied whether or not the player is moved.
		if(moveToStart) player.transform.position = playerWaypoint.transform.position;
		player.transform.rotation = Quaternion.Euler(0,188,0);
		player.animation["Jog1"].speed = oldJogSpeed;
		yield return new WaitForSeconds(2);
		// Puts the rig at the player with a yaw of 199 before the normal camera scripts are
		// switched back on.
		mcCamera.transform.position = player.transform.position;
		mcCamera.transform.localEulerAngles = new Vector3(0, 199, 0);
		camera1.camera.fieldOfView = 60;
		// Restores the values saved before the cutscene.
		locationAdjustment.transform.localPosition = origLocationPoint;
		camera1.camera.nearClipPlane = origNearClip;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = true;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).hRotation = 0;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).vRotation = rotationObject.transform.eulerAngles.x;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).preferredDistance = 8;
		(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = true;
		(camera1.GetComponent("NoiseEffect") as NoiseEffect).grainSize = 1;
		// Fades in from white over 3 seconds, and only then unfreezes the player.
		FadeInOrOut.FadeAndLoadLevel(true, Color.white, 3, 0);
		yield return new WaitForSeconds(3);
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = false;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).moveDirection = player.transform.TransformDirection (Vector3.forward);
		// Removes only this component, so the cutscene cannot run again.
		Destroy(this);
	}
}
