/*
 * Runs the scene's opening. Start disables the player controller and, when mainMenu.sceneStart is
 * set, the camera follow scripts. The first Update calls startEvent1, which re-enables the
 * controller and places the rig at /cameraWaypoint0 looking at the player. Update then sinks the
 * rig, eases the depth-of-field and vignette effects, and after event1Timeout glides the rig back
 * to the player and re-enables the follow scripts. When sceneStart is false the timeout becomes 0,
 * so Update starts gliding back from the next frame.
 */
using UnityEngine;

[System.Serializable]
public class nightFallStartScript : MonoBehaviour {
	/// <summary>
	/// Used as the per-second factor in the Lerp calls that glide the rig back to the player.
	/// </summary>
	public float slewSpeed=3f;
	/// <summary>
	/// With the default 20 s, the lens effects begin easing at 8 s (40%) and the glide back starts
	/// at 20 s.
	/// </summary>
	public float event1Timeout=20f;
	private GameObject mcCamera;
	private GameObject camera1;
	private GameObject player;
	private GameObject robotArm;
	private GameObject waypoint;
	private GameObject pauseMenu;
	private int stage;
	private float event1Time;		// the time we started the event
	private bool event1Active = false;
	private bool event1Enabled = true;
	private bool startScene=true;
	private object origWalkSpeed;
	private object origTrotSpeed;
	private object origRunSpeed;
	private object origRotateSpeed;
	private object origWalkMaxAnimationSpeed;
	private object origTrotMaxAnimationSpeed;
	private object origRunMaxAnimationSpeed;
	private object origJetState;
	public Texture2D theTexture;
	public Transform lastStandSpawnPoint;
	
	public void  Start (){
		Screen.lockCursor=false;
		mcCamera = GameObject.Find("/MasterCameraRig");
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		player = GameObject.Find("/Player");
		waypoint = GameObject.Find("/cameraWaypoint0");
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).enabled=false;
		if(mainMenu.sceneStart){
			(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled=false;
			(mcCamera.GetComponent("MCScroll") as MCScroll).enabled=false;
		}
		
		// On a level start in chapter 10, the player is moved to lastStandSpawnPoint.
		if(mainMenu.levelStart && logTracker.curChap == 10) player.transform.position = lastStandSpawnPoint.position;
	}
	
	public void Update (){
		// startScene is never cleared, but startEvent1 clears event1Enabled, so the intro starts
		// on only one frame.
		if(startScene && event1Enabled) startEvent1();
		if (event1Active)
		{
		if (Time.time < event1Time+event1Timeout)
		{
			mcCamera.transform.LookAt(player.transform.position);
			// Lowers the rig by 1 unit per second while it is above y 505.
			if (mcCamera.transform.position.y > 505)
				mcCamera.transform.position = new Vector3(mcCamera.transform.position.x, mcCamera.transform.position.y - 1*Time.deltaTime, mcCamera.transform.position.z);
		}
		if (Time.time > event1Time+event1Timeout*0.4f)
		{
			(camera1.GetComponent("DepthOfField34") as DepthOfField34).focalSize+=5*Time.deltaTime;
			(camera1.GetComponent("DepthOfField34") as DepthOfField34).focalPoint+=2*Time.deltaTime;
			// Starting from the 4.5 set in startEvent1, the vignette fades at 1 per second and
			// stops once it is at or below 1.25, about 3.25 s later.
			if ((camera1.GetComponent("Vignetting") as Vignetting).intensity>1.25f)
				(camera1.GetComponent("Vignetting") as Vignetting).intensity-=1*Time.deltaTime;
			if (stage==0)
				stage+=1;
		}
		if (Time.time > event1Time+event1Timeout) // at the end of the timeout swerve the camera back to the player
		{
			// Lerps toward the player until within 4 units, then snaps there and ends the event.
			if (Vector3.Distance(mcCamera.transform.position, player.transform.position)>4)
			{
			mcCamera.transform.position=Vector3.Lerp(mcCamera.transform.position, player.transform.position, Time.deltaTime*slewSpeed);
			float resetCamY = 0;
			// Eases pitch and roll toward 0 while keeping the current yaw.
			mcCamera.transform.localEulerAngles=Vector3.Lerp(mcCamera.transform.localEulerAngles, 
						new Vector3(resetCamY, mcCamera.transform.localEulerAngles.y, 0), Time.deltaTime*slewSpeed);
			}
			else
			{
				(camera1.GetComponent("DepthOfField34") as DepthOfField34).enabled=false;					// disable depth of field
				mcCamera.transform.position=player.transform.position;
				mcCamera.transform.localEulerAngles=new Vector3(0, mcCamera.transform.localEulerAngles.y, 0);
				(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled=true;
				(mcCamera.GetComponent("MCScroll") as MCScroll).enabled=true;
				(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).walkOnly=false;
				showHidePDA.disablePDA = false;
				FadeInOrOut.FadeAndLoadLevel(true, new Color(1f,1f,1f,0.2f), 0.5f, 0);
				event1Active=false;
			}
		}
		}	
	}
	
	public void startEvent1 () {
		event1Active=true;
		event1Time = Time.time;
		event1Enabled=false;
		Screen.lockCursor=true;
		inventory.enableHeadlamp = true;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).enabled=true;
		(camera1.GetComponent("DepthOfField34") as DepthOfField34).enabled=true;
		(camera1.GetComponent("Vignetting") as Vignetting).intensity=4.5f;
		
		if(mainMenu.sceneStart){
			mcCamera.transform.position = new Vector3(waypoint.transform.position.x, waypoint.transform.position.y, waypoint.transform.position.z);
			mcCamera.transform.LookAt(player.transform.position);
		}else{
			// A zero timeout skips the sinking phase and makes the glide back start on the next
			// frame.
			event1Timeout=0;
		}
		audio.Play();
		// Any existing fade object and the /BlackOut object are removed before the 1 s fade in
		// starts.
		if(GameObject.Find("/FadeInOut")) Destroy(GameObject.Find("/FadeInOut"));
		Destroy(GameObject.Find("/BlackOut"));
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1, 0);
	}
}
