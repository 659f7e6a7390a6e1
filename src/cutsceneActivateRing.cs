/*
 * Plays the ring-activation cutscene once the ring is activated and robot arm mode is off. Update
 * clears ringActivated and starts StartCutscene, so setting the flag again would run the cutscene
 * again. StartCutscene fades out, freezes the player, takes the rig off its normal scripts and
 * places it at this object facing cameraWaypoint8. It then fades in, plays the sound and has
 * floatingRingAreaInferno light the ring pieces. After 4.5 s it fades out, restores the rig's
 * offset, distance, near clip and script control, fades in and unfreezes the player. It can also
 * hand the music over to targetMusic.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class cutsceneActivateRing : MonoBehaviour
{
	GameObject player;
	GameObject mcCamera;
	GameObject camera1;
	GameObject rotationObject;
	GameObject scroller;
	GameObject locationAdjustment;
	
	
	/// <summary>
	/// These are saved at the start of StartCutscene and put back at its end, so the cutscene's
	/// near clip of 0.1 and zero height offset do not carry into normal play.
	/// </summary>
	float origNearClip;
	Vector3 origLocationPoint;
	
	public Transform targetMusic;
	public Transform cameraWaypoint8;
	public Transform floatingRingSolveArea;
	
	float slewSpeed = 1;
	float event1Time;
	bool event1Active;
	bool event1Enabled = true;
	float stage;
	bool endingNow;
	
	[HideInInspector()]
	public bool ringActivated;
	
	Transform lookTarget;
	
	
	
	
	public virtual void Start ()
	{
		player = GameObject.Find("/Player");
		mcCamera = GameObject.Find("/MasterCameraRig");
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		rotationObject = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint");
		scroller = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller");
		locationAdjustment = GameObject.Find("MC.LocationAdjustment");
	}
	
	public virtual void Update ()
	{
		// The cutscene waits until robot arm mode is off, so it never starts while the player is
		// using the arm controls.
		if (ringActivated && !robotArmControl.robotArmMode)
		{
			ringActivated = false;
			StartCoroutine(StartCutscene());
		}
	}
	
	public virtual IEnumerator StartCutscene ()
	{
		yield return new WaitForSeconds (1f);
		FadeInOrOut.FadeAndLoadLevel(false,Color.black,0.5f,0);
		
		yield return new WaitForSeconds (0.5f);
		
		event1Active = true;
		event1Enabled = false;
		event1Time = Time.time;
		
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = true;
		player.animation.Play("Standing");
		GameObject.Find("BootDust").particleEmitter.emit = false;
		
		// The rig's height offset is zeroed so the view sits at this object's position. The
		// original offset is kept in origLocationPoint.
		origLocationPoint = locationAdjustment.transform.localPosition;
		Vector3 tempLoc2 = locationAdjustment.transform.localPosition;
		tempLoc2.y = 0;
		locationAdjustment.transform.localPosition = tempLoc2;
		
		origNearClip = camera1.camera.nearClipPlane;
		camera1.camera.nearClipPlane = 0.1f;
		
		mcCamera.transform.position = transform.position;
		mcCamera.transform.LookAt(cameraWaypoint8.transform.position);
		
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = false;
		(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = false;
		
		// Zeroing the rotation point's local rotation and the scroller's z puts the camera on the
		// rig pivot with no extra pitch or follow distance. The view then runs straight along the
		// LookAt direction.
		rotationObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
		
		// set cur distance slider
		Vector3 tempLoc = scroller.transform.localPosition;
		tempLoc.z = 0;
		scroller.transform.localPosition = tempLoc;
		
		FadeInOrOut.FadeAndLoadLevel(true,Color.black,1.5f,0);
		yield return new WaitForSeconds (0.5f);
		
		audio.Play();
		
		// activate lights in rings sequentially	
		floatingRingSolveArea.GetComponent<floatingRingAreaInferno>().StartCoroutine(floatingRingSolveArea.GetComponent<floatingRingAreaInferno>().ActivateRingPieces());
		
		// The ring lighting is shown for 4.5 s, and then the screen fades out for the camera
		// reset.
		yield return new WaitForSeconds (4.5f);
		FadeInOrOut.FadeAndLoadLevel(false,Color.black,0.5f,0);
		
		yield return new WaitForSeconds (0.5f);
		
		camera1.camera.fieldOfView = 60;			
							
		event1Active = false;
		
		mcCamera.transform.position = player.transform.position;						// camera follow
		// The rig resumes on the player at a fixed yaw with a scroller z of -5, and MasterCamera
		// is reset below to match it.
		mcCamera.transform.localEulerAngles = new Vector3(0,199,0);
		
		camera1.camera.fieldOfView = 60;
		
		tempLoc = scroller.transform.localPosition;
		tempLoc.z = -5;
		scroller.transform.localPosition = tempLoc;
		
		locationAdjustment.transform.localPosition = origLocationPoint;
		camera1.camera.nearClipPlane = origNearClip;
		
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = true;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).hRotation = 0;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).vRotation = rotationObject.transform.eulerAngles.x;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).preferredDistance = 8f;
		(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = true;
		
		FadeInOrOut.FadeAndLoadLevel(true,Color.black,1.5f,0);
		yield return new WaitForSeconds (1.5f);
		
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = false;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).moveDirection = player.transform.TransformDirection(Vector3.forward);
		FadeInOrOut.FadeAndLoadLevel(true,new Color(1,1,1,0.2f),0.5f,0);
		
		// Music is handed over only when a target is assigned, by setting playFromRemote on its
		// playMusic component.
		if (targetMusic)
		{
			(targetMusic.GetComponent("playMusic") as playMusic).playFromRemote = true;
		}
	}
}
