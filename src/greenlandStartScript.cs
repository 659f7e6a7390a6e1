/*
 * Runs the level's opening camera sequence once. Start disables the player's controller, and also
 * the rig's camera scripts when mainMenu.sceneStart is set. On the first Update, startEvent1
 * re-enables the controller, removes the FadeInOut and BlackOut objects, records the start time
 * and, under sceneStart, places the rig at cameraWaypoint0. Update then grows focal size and point
 * and lowers vignetting, and once event1Timeout seconds pass it slides the rig onto the player
 * before returning control to the camera scripts.
 */
using System;
using UnityEngine;

[Serializable]
public class greenlandStartScript : MonoBehaviour
{
	private GameObject mcCamera;
	private GameObject camera1;
	private GameObject player;
	private GameObject waypoint;
	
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
	
	public float event1Timeout = 3;
	private float event1Time;
	private bool event1Active = false;
	private bool event1Enabled = true;
	private bool startScene;
	
	public Texture2D theTexture;
	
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
 	}
	
	public virtual void  Update (){
		// startEvent1 sets event1Active and clears event1Enabled, so this fires on the first frame
		// only. event1Enabled keeps it from firing again after the sequence ends.
		if (!event1Active && event1Enabled)
		{
			startEvent1();
		}
		if (event1Active)
		{
			if (Time.time < event1Time + event1Timeout)
			{
				mcCamera.transform.LookAt(player.transform.position);
				// The rig sinks 1 unit per second, but only while it is above height 505.
				if (mcCamera.transform.position.y > 505)
				{
					Vector3 tempPos;
					tempPos = (mcCamera.transform.position);
					tempPos.y = mcCamera.transform.position.y -1*Time.deltaTime;
					mcCamera.transform.position = tempPos;
				}
			}
			// With the 3 s default, this effect window is the first 1.2 s. Vignetting drops from
			// 4.5 to about 3.3 in that time, so it never reaches the 1.25 floor.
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
				// Closes deltaTime*slewSpeed of the gap per frame (5% at 60 fps with slewSpeed 3)
				// until the rig is within 4 units, then snaps it onto the player.
				if (Vector3.Distance(mcCamera.transform.position,player.transform.position) > 4)
				{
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
					// Clearing event1Active ends the sequence for good.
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
		
		// FadeInOut is removed only when it is present, while BlackOut is destroyed without a
		// check.
		if (GameObject.Find("/FadeInOut"))
		{
			Destroy(GameObject.Find("/FadeInOut"));
		}
		Destroy(GameObject.Find("/BlackOut"));
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1, 0);
	}
}
