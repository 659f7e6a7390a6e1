/*
 * Runs the level's opening camera sequence once. Start disables the player's controller, and also
 * the rig's camera scripts when mainMenu.sceneStart is set. On the first Update, startEvent1
 * re-enables the controller, records the start time and, under sceneStart, places the rig at
 * cameraWaypoint0. Update then times everything from event1Time: the rig watches the player and
 * sinks, focal size and point grow while vignetting falls from 4.5, and after event1Timeout
 * seconds the rig slides onto the player and control returns to the camera scripts.
 */
using System;
using UnityEngine;

[Serializable]
public class deadForestStartScript : MonoBehaviour
{
	private GameObject mcCamera;
	private GameObject camera1;
	private GameObject player;
	private GameObject robotArm;
	private GameObject waypoint;
	private GameObject pauseMenu;
	
	private object origWalkSpeed;
	private object origTrotSpeed;
	private object origRunSpeed;
	private object origRotateSpeed;
	private object origWalkMaxAnimationSpeed;
	private object origTrotMaxAnimationSpeed;
	private object origRunMaxAnimationSpeed;
	private object origJetState;
	
	private int stage;
	public float slewSpeed = 3;
	
	public float event1Timeout = 20;
	private float event1Time;
	private bool event1Active = false;
	private bool event1Enabled = true;
	private bool startScene = true;
	
	public Texture2D theTexture;
	
	public Transform thePortalSpawnPoint;
	
	public virtual void  Start (){
		Screen.lockCursor = false;
		mcCamera = GameObject.Find("/MasterCameraRig");
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		player = GameObject.Find("/Player");
		waypoint = GameObject.Find("/cameraWaypoint0");
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).enabled = false;
		if (mainMenu.sceneStart)
		{
			(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = false;
			(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = false;
		}
		// On chapter 12 at level start, the player begins at the portal spawn point rather than
		// its placed position.
		if (mainMenu.levelStart && logTracker.curChap == 12)
		{
			player.transform.position = thePortalSpawnPoint.position;
		}
	}
	
	public virtual void  Update (){
		// startEvent1 clears event1Enabled, so this runs on the first frame only.
		if (startScene && event1Enabled)
		{
			startEvent1();
		}
		if (event1Active)
		{
			if (Time.time < event1Time + event1Timeout)
			{
				mcCamera.transform.LookAt(player.transform.position);
				// The rig sinks 1 unit per second, but stops once it is at or below height 505.
				if (mcCamera.transform.position.y > 505)
				{
					Vector3 tempPos = mcCamera.transform.position;
					tempPos.y = mcCamera.transform.position.y -1*Time.deltaTime;
					mcCamera.transform.position = tempPos;
				}
			}
			// The effect window is the first 40% of the timeout, which is 8 s with the default 20.
			// Vignetting falls 1 per second from 4.5 and stops after about 3.25 s, at 1.25.
			if (!(Time.time > event1Time + event1Timeout*.4f))
			{
				(camera1.GetComponent("DepthOfField34") as DepthOfField34).focalSize += 5*Time.deltaTime;
				(camera1.GetComponent("DepthOfField34") as DepthOfField34).focalPoint += 2*Time.deltaTime;
				if ((camera1.GetComponent("Vignetting") as Vignetting).intensity > 1.25f)
				{
					(camera1.GetComponent("Vignetting") as Vignetting).intensity -= 1*Time.deltaTime;
				}
				if (stage == 0)
				{
					stage += 1;
				}
			}
			if (Time.time > event1Time + event1Timeout)
			{
				Vector3 sourceVector = new Vector3();
				if (Vector3.Distance(mcCamera.transform.position,player.transform.position) > 4)
				{
					// Each frame covers deltaTime*slewSpeed of the remaining gap, so at 60 fps
					// with slewSpeed 3 it closes 5% per frame, easing in until within 4 units.
					mcCamera.transform.position = Vector3.Lerp(mcCamera.transform.position, player.transform.position, Time.deltaTime*slewSpeed);
				
					sourceVector = new Vector3(0, mcCamera.transform.localEulerAngles.y, 0);
					mcCamera.transform.localEulerAngles = Vector3.Lerp(mcCamera.transform.localEulerAngles, sourceVector, Time.deltaTime*slewSpeed);
				}
				else
				{
					(camera1.GetComponent("DepthOfField34") as DepthOfField34).enabled = false;
					mcCamera.transform.position = player.transform.position;
					mcCamera.transform.localEulerAngles = new Vector3(0, mcCamera.transform.localEulerAngles.y, 0);
					(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = true;
					(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = true;
					(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).walkOnly = false;
					FadeInOrOut.FadeAndLoadLevel(true, new Color(1, 1, 1, .2f), .5f, 0);
					showHidePDA.disablePDA = false;
					// Clearing event1Active ends the sequence, and nothing sets it again.
					event1Active = false;
				}
			}
			
		}
	}
	
	public virtual void  startEvent1 (){
		event1Active = true;
		event1Time = Time.time;
		event1Enabled = false;
		Screen.lockCursor = true;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).enabled = true;
		
		(camera1.GetComponent("DepthOfField34") as DepthOfField34).enabled = true;
		(camera1.GetComponent("Vignetting") as Vignetting).intensity = 4.5f;
		
		// With a zero timeout, the effect block still runs once in the starting frame, because
		// Time.time equals event1Time there. The slide onto the player begins on the next frame.
		if (mainMenu.sceneStart)
		{
			mcCamera.transform.position = new Vector3 ( waypoint.transform.position.x, waypoint.transform.position.y, waypoint.transform.position.z);
			mcCamera.transform.LookAt(player.transform.position);
		}
		else
		{
			//so we don't have to wait for cutscene to end to get back to gameplay
			event1Timeout = 0;
		}
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1, 0);
	}
}
