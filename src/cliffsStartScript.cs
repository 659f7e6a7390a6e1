/*
 * Runs the level's opening camera sequence and places the player at a chapter-specific spawn.
 * Start finds the camera rig, camera, player and waypoint by path and disables the player
 * controller. When mainMenu.sceneStart is set, it also disables the rig's MasterCamera and
 * MCScroll so this script can move the rig itself. The first Update calls startEvent1, which
 * starts the fade-in and the timer. Later Updates aim and lower the rig, ease depth of field and
 * vignetting, and slew the rig onto the player. Finally they hand control back to the normal
 * camera scripts and re-enable the PDA.
 */
using UnityEngine;

[System.Serializable]
public class cliffsStartScript : MonoBehaviour
{
	GameObject mcCamera;
	GameObject camera1;
	
	GameObject player;
	GameObject waypoint;
	
	object origWalkSpeed;
	object origTrotSpeed;
	object origRunSpeed;
	object origRotateSpeed;
	object origWalkMaxAnimationSpeed;
	object origTrotMaxAnimationSpeed;
	object origRunMaxAnimationSpeed;
	object origJetState;
	
	public float slewSpeed = 3;
	public float event1Timeout = 3;
	/// <summary>
	/// event1Time holds the Time.time at which startEvent1 ran. Each phase in Update is measured
	/// from it in units of event1Timeout.
	/// </summary>
	float event1Time;
	int stage;
	
	bool event1Active;
	
	public Texture2D theTexture;
	public Transform hotspringsSpawnPoint;
	public Transform infernoSpawnPoint;
	
	bool event1Enabled = true;
	bool startScene;
	
	
	public virtual void Start ()
	{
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
		// set spawn position
		if (mainMenu.levelStart && (logTracker.curChap == 14))
		{
			player.transform.position = hotspringsSpawnPoint.position; 
		}
		if (mainMenu.levelStart && (logTracker.curChap == 15))
		{
			player.transform.position = infernoSpawnPoint.position; 
		}
	}
	
	public virtual void Update ()
	{
		// startEvent1 clears event1Enabled, so this call happens only on the first frame.
		if (!event1Active && event1Enabled)
		{
			startEvent1();
		}
		if (event1Active)
		{
			// Phase one lasts for the first event1Timeout seconds. It keeps the rig aimed at the
			// player and lowers it by 1 unit per second while it is above y = 505.
			if(Time.time < event1Time + event1Timeout)
			{	
				mcCamera.transform.LookAt(player.transform.position);
				if (mcCamera.transform.position.y > 505)
				{
					Vector3 tempPos = mcCamera.transform.position;
					tempPos.y = mcCamera.transform.position.y - 1*Time.deltaTime;
					mcCamera.transform.position = tempPos;
				}
			}
			// Phase two overlaps phase one and starts at 40% of event1Timeout, which is 1.2 s with
			// the default of 3. From then on, depth of field widens and its focal point moves
			// further out, and vignetting drops toward 1.25.
			if(Time.time > event1Time + event1Timeout*.4f)
			{
				(camera1.GetComponent("DepthOfField34") as DepthOfField34).focalSize += 5*Time.deltaTime;
				(camera1.GetComponent("DepthOfField34") as DepthOfField34).focalPoint += 2*Time.deltaTime;
				if ((camera1.GetComponent("Vignetting") as Vignetting).intensity > 1.25f)
				{
					(camera1.GetComponent("Vignetting") as Vignetting).intensity -= 1*Time.deltaTime;
				}
				if (stage == 0)
				{
					stage++;
				}
			}
			// Phase three starts after the full timeout. Each frame the rig closes a fraction
			// Time.deltaTime*slewSpeed of the remaining gap to the player, and it eases its pitch
			// and roll toward zero while keeping its yaw.
			if (Time.time > event1Time + event1Timeout)
			{
				// Within 4 units the slew ends. The rig snaps onto the player, the normal camera
				// scripts and full movement come back, and event1Active is cleared so Update stops
				// driving the camera.
				if(Vector3.Distance(mcCamera.transform.position, player.transform.position) > 4)
				{
					mcCamera.transform.position = Vector3.Lerp(mcCamera.transform.position, player.transform.position, Time.deltaTime*slewSpeed);
						
					Vector3 playerEnd = new Vector3(0,mcCamera.transform.localEulerAngles.y,0);
					mcCamera.transform.localEulerAngles = Vector3.Lerp(mcCamera.transform.localEulerAngles, playerEnd, Time.deltaTime*slewSpeed);
				}
				else
				{
					(camera1.GetComponent("DepthOfField34") as DepthOfField34).enabled = false;
					mcCamera.transform.position = player.transform.position;	
					mcCamera.transform.localEulerAngles = new Vector3(0,mcCamera.transform.localEulerAngles.y,0);	
					(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = true;
					(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = true;
					(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).walkOnly = false;
					FadeInOrOut.FadeAndLoadLevel(true,new Color(1,1,1,0.2f),0.5f,0);
					
					// reenable PDA
					showHidePDA.disablePDA = false;			
					
					event1Active = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Starts the timer that Update reads. It turns the player controller and depth of field back
	/// on and sets vignetting high at 4.5 so Update can ease it down.
	/// </summary>
	public virtual void startEvent1 ()
	{	
		event1Active = true;
		event1Time = Time.time;
		event1Enabled = false;
		Screen.lockCursor = true;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).enabled = true;
		(camera1.GetComponent("DepthOfField34") as DepthOfField34).enabled = true;
		(camera1.GetComponent("Vignetting") as Vignetting).intensity = 4.5f;
		if (mainMenu.sceneStart)
		{
			// On a fresh scene start the rig jumps to the waypoint and faces the player, which
			// gives phase one its starting view.
			mcCamera.transform.position = new Vector3(waypoint.transform.position.x, 
				waypoint.transform.position.y, waypoint.transform.position.z);
			mcCamera.transform.LookAt(player.transform.position);
		}
		else
		{
			// Without a scene start, a timeout of 0 skips phase one. On the next frame the slew of
			// phase three begins, while the phase-two easing runs alongside it, because 0.4 × 0 is
			// also 0.
			event1Timeout = 0;
		}
		// Any leftover fade object is removed before a new one-second fade in from black begins.
		if (GameObject.Find("/FadeInOut"))
		{
			Destroy(GameObject.Find("/FadeInOut"));
		}
		Destroy(GameObject.Find("/BlackOut"));
		FadeInOrOut.FadeAndLoadLevel(true,Color.black,1,0);
	}
}
