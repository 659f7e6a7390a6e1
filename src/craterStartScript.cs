/*
 * Runs the opening camera move of the crater scene. It holds the player and camera scripts off,
 * then on the first Update flies the camera rig from a waypoint down onto the player while easing
 * depth of field and vignetting, and gives control back once the rig is within 4 units. Start
 * picks the spawn point from mainMenu.levelStart and logTracker.curChap, startEvent1 sets the
 * timer and the opening effects, and Update plays the timed phases against event1Time. When
 * mainMenu.sceneStart is false the timeout is zeroed, so only the effect ramp and the final slew
 * run.
 */
using UnityEngine;

[System.Serializable]
public class craterStartScript : MonoBehaviour
{
	private GameObject mcCamera;
	/// <summary>
	/// The camera under the rig; it carries the DepthOfField34 and Vignetting components this
	/// script animates.
	/// </summary>
	private GameObject camera1;
	private GameObject player;
	
	public Light priSunDusk;
	public Light secSunDusk;
	
	private GameObject waypoint;
	private System.Object origWalkSpeed;
	private System.Object origTrotSpeed;
	private System.Object origRunSpeed;
	private System.Object origRotateSpeed;
	private System.Object origWalkMaxAnimationSpeed;
	private System.Object origTrotMaxAnimationSpeed;
	private System.Object origRunMaxAnimationSpeed;
	private System.Object origJetState;
	private int stage;
	public float slewSpeed = 3.0f;
	/// <summary>
	/// Length in seconds of the fly-in. The effects phase begins at 40% of it, so with 3 it starts
	/// 1.2 s after the event begins.
	/// </summary>
	public float event1Timeout = 3.0f;
	private float event1Time;
	private bool event1Active = false;
	/// <summary>
	/// Cleared by startEvent1 so the sequence runs only once per load.
	/// </summary>
	private bool event1Enabled = true;
	
	private bool startScene;
	
	public Texture2D theTexture;
	
	public Transform ancientsSpawnPoint;
	public Transform abyssSpawnPoint;
	
	public virtual void  Start()
	{
		Screen.lockCursor = false;

		mcCamera = GameObject.Find("/MasterCameraRig");
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		player = GameObject.Find("/Player");
		waypoint = GameObject.Find("/cameraWaypoint0");
		
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).enabled = false;
		
		// The camera scripts stay off only when the scene is entered from its start; otherwise
		// they remain enabled.
		if (mainMenu.sceneStart == true) {
			(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = false;
			(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = false;
		}
		
		// Chapter 17 and 19 loads move the player to their own spawn points, and chapter 19 also
		// turns off both dusk lights.
		if (mainMenu.levelStart == true && logTracker.curChap == 17)
			player.transform.position = ancientsSpawnPoint.position;
		
		if (mainMenu.levelStart == true && logTracker.curChap == 19) {
			priSunDusk.light.enabled = false;
			secSunDusk.light.enabled = false;
			player.transform.position = abyssSpawnPoint.position;
		}
		
		mainMenu.HideLoader();
	}
	
	public virtual void  Update()
	{
		// The first Update call starts the event, since event1Enabled begins true and nothing sets
		// it back.
		if (event1Active == false && event1Enabled == true)
			startEvent1();
		
		if (event1Active == true) {
			
			if (Time.time < event1Time + event1Timeout) {
				
				mcCamera.transform.LookAt(player.transform.position);
				
				// During the fly-in the rig sinks 1 unit per second, and this step stops lowering
				// it once it reaches y 505.
				if (mcCamera.transform.position.y > 505)
					mcCamera.transform.position = new Vector3(mcCamera.transform.position.x, mcCamera.transform.position.y - 1 * Time.deltaTime, mcCamera.transform.position.z);
			}
			
			if (Time.time > event1Time + (event1Timeout * 0.4f)) {
				(camera1.GetComponent("DepthOfField34") as DepthOfField34).focalSize += 5 * Time.deltaTime;
				(camera1.GetComponent("DepthOfField34") as DepthOfField34).focalPoint += 2 * Time.deltaTime;
				// Vignetting falls by 1 per second from the 4.5 set in startEvent1 until it drops
				// below 1.25, about 3.25 s later.
				if ((camera1.GetComponent("Vignetting") as Vignetting).intensity > 1.25f)
					(camera1.GetComponent("Vignetting") as Vignetting).intensity -= 1 * Time.deltaTime;
				if (stage == 0)
					stage += 1;
			}
			
			// This unbraced if covers the whole if/else below. Each frame the rig closes
			// deltaTime*slewSpeed of the remaining gap, e.g. 0.05 at 60 fps with slewSpeed 3, and
			// its pitch and roll ease toward 0.
			if (Time.time > event1Time + event1Timeout)
				if (Vector3.Distance(mcCamera.transform.position, player.transform.position) > 4) {
					mcCamera.transform.position = Vector3.Lerp(mcCamera.transform.position, player.transform.position, Time.deltaTime * slewSpeed);
					mcCamera.transform.localEulerAngles = Vector3.Lerp(mcCamera.transform.localEulerAngles, new Vector3(0, mcCamera.transform.localEulerAngles.y, 0.0f), Time.deltaTime * slewSpeed);
				}
				else {
					(camera1.GetComponent("DepthOfField34") as DepthOfField34).enabled = false;
					// Once within 4 units the rig snaps onto the player and the scripts held off
					// for the sequence are turned back on. Clearing event1Active ends the sequence
					// for good.
					mcCamera.transform.position = player.transform.position;
					mcCamera.transform.localEulerAngles = new Vector3(0, mcCamera.transform.localEulerAngles.y, 0);
					(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = true;
					(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = true;
					(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).walkOnly = false;
					FadeInOrOut.FadeAndLoadLevel(true, new Color(1.0f, 1.0f, 1.0f, 0.2f), 0.5f, 0.0f);
					
					showHidePDA.disablePDA = false;
					
					event1Active = false;
				}
		}
	}
	
	public virtual void  startEvent1()
	{
		event1Active = true;
		event1Time = Time.time;
		event1Enabled = false;
		Screen.lockCursor = true;
		
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).enabled = true;
		
		(camera1.GetComponent("DepthOfField34") as DepthOfField34).enabled = true;
		(camera1.GetComponent("Vignetting") as Vignetting).intensity = 4.5f;
		
		// With no scene start the timeout becomes 0, so from the next frame the fly-in is skipped
		// and the effect ramp and the slew run together.
		if (mainMenu.sceneStart == true) {
			mcCamera.transform.position = new Vector3(waypoint.transform.position.x, waypoint.transform.position.y, waypoint.transform.position.z);
			mcCamera.transform.LookAt(player.transform.position);
		}
		
		else
			event1Timeout = 0;
		
		// Any leftover FadeInOut object and the BlackOut object are removed before the new black
		// fade starts.
		if (GameObject.Find("/FadeInOut"))
			Destroy(GameObject.Find("/FadeInOut"));
		Destroy(GameObject.Find("/BlackOut"));
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1, 0);
	}
}
