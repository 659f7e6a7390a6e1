/*
 * Runs a combination door that opens when the values of the pressed buttons add up to exactly
 * codeGoal. Button scripts write buttonValue and set buttonPressed, and Update handles each press
 * once: it adds the value to codeNumber, then starts a green pulse, calls WrongCode for a red
 * pulse, or starts the openDoor coroutine. Pairs of fade flags step the light pulses each frame.
 * openDoor slides the two door halves apart, then either fades out and loads newLevel or plays an
 * end sequence and loads the restart scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class doorRelicPuzzle : MonoBehaviour
{	
	GameObject player;
	GameObject mcCamera;
	GameObject camera1;
	/// <summary>
	/// Gates button handling and light fades; openDoor clears it, so no press counts once the door
	/// starts opening.
	/// </summary>
	public bool doorEnabled= true;
	/// <summary>
	/// One-shot request: the next Update consumes it, starts the ring particles and sets
	/// doorEnabled.
	/// </summary>
	[HideInInspector] public bool enableDoor;
	public bool loadNewLevel = true;
	/// <summary>
	/// Presses worth 10 then 13 reach 23 and open the door, while 10 then 15 gives 25 and triggers
	/// WrongCode.
	/// </summary>
	int codeGoal = 23;
	[HideInInspector] public int codeNumber;
	[HideInInspector] public int buttonValue;
	[HideInInspector] public bool buttonPressed;

	UnityEngine.Transform doorRight;
	UnityEngine.Transform doorLeft;
	UnityEngine.Transform greenLight;
	UnityEngine.Transform redLight;
	public string newLevel;
	public bool returnToStart;
	[HideInInspector] public bool fadeInGreen;
	[HideInInspector] public bool fadeOutGreen;
	[HideInInspector] public bool fadeInRed;
	[HideInInspector] public bool fadeOutRed;
	[HideInInspector] public bool doorOpen;
	bool slideDoorOpen;
	UnityEngine.Transform glowingRing;
	public bool testAtStart;
	

	// Start is called just before any of the Update methods is called the first time. 	
	void Start () {
		player = GameObject.Find("/Player");
		mcCamera = GameObject.Find("/MasterCameraRig");
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		
		codeNumber = 0;
		doorOpen = false;
		// This object sits under the right door half, the left half is a sibling of it, and the
		// ring hangs under the grandparent.
		doorRight = transform.parent;
		doorLeft = transform.parent.parent.FindChild("doorLeft");
		greenLight = doorRight.Find("greenLight");
		redLight = doorRight.Find("redLight");
		glowingRing = transform.parent.parent.transform.Find("glowingRing");
		
		if (testAtStart) StartCoroutine(openDoor());
	}
	
	void Update () {
		
		// show ring of door is enabled
		if (enableDoor) {
			// active light ring
			glowingRing.particleSystem.Play();
		
			doorEnabled = true;
			enableDoor= false;
		}
		
		if (!doorOpen && doorEnabled && buttonPressed) {
			// Cleared at once so each press is counted in exactly one frame.
			buttonPressed = false;
			
			// A zero or negative button value counts as a wrong entry.
			if (buttonValue > 0) {
				codeNumber = codeNumber + buttonValue;
				
				if (codeNumber == codeGoal) {
					doorOpen = true;
					StartCoroutine(openDoor());
				} else if (codeNumber > codeGoal) {
					WrongCode();
				} else {
					// The sum is still below the goal, so any red pulse is cancelled and the green
					// pulse restarts from zero.
					redLight.gameObject.light.intensity = 0;
					fadeInRed = false;
					fadeOutRed = false;
					
					greenLight.gameObject.light.intensity = 0;
					fadeInGreen = true;
					fadeOutGreen = false;
								
					audio.Play();
				}
			} else {
				WrongCode();
			}
		}
		
		if (!doorOpen && doorEnabled) {
			
			// Each pulse raises intensity by Time.deltaTime per frame until it reaches 1, then
			// hands over to its fade-out flag, which lowers it back to 0, about two seconds in
			// all. Fades stop once the door is open or disabled.
			if (fadeInGreen && greenLight.gameObject.light.intensity < 1) {
				greenLight.gameObject.light.intensity = greenLight.gameObject.light.intensity + Time.deltaTime;
			} else if (fadeInGreen && greenLight.gameObject.light.intensity >= 1 ) {
				fadeInGreen = false;
				fadeOutGreen = true;
			}
			
			if (fadeOutGreen && greenLight.gameObject.light.intensity > 0) {
				greenLight.gameObject.light.intensity = greenLight.gameObject.light.intensity - Time.deltaTime;
			} else if (fadeOutGreen && greenLight.gameObject.light.intensity <=0 ) {
				fadeOutGreen= false;
			}
				
			if (fadeInRed && redLight.gameObject.light.intensity < 1) {
				redLight.gameObject.light.intensity = redLight.gameObject.light.intensity + Time.deltaTime;
			} else if (fadeInRed && redLight.gameObject.light.intensity >= 1 ) {
				fadeInRed = false;
				fadeOutRed = true;
			}
				
			if (fadeOutRed && redLight.gameObject.light.intensity > 0) {
				redLight.gameObject.light.intensity = redLight.gameObject.light.intensity - Time.deltaTime;
			} else if (fadeOutRed && redLight.gameObject.light.intensity <=0 ) {
				fadeOutRed = false;
			}
		}
		
		// The halves move 0.1 units per second in opposite directions along their local y axes
		// while the parent's local z stays above -7.
		if (slideDoorOpen)
			if (transform.parent.localPosition.z > -7) {
				doorRight.Translate(new Vector3(0f, .1f, 0f) * Time.deltaTime);
				doorLeft.Translate(new Vector3(0f, -.1f, 0f) * Time.deltaTime);
			}
	}
	
	public System.Collections.IEnumerator openDoor () {		
		doorRight.audio.Play();
		// Stops further button handling and light fades while the door slides.
		doorEnabled = false;
		slideDoorOpen = true;
		
		if (loadNewLevel) {
			
			// About 14 seconds of waits pass before newLevel loads, and the fader object is
			// removed after the loader is shown.
			yield return new WaitForSeconds(5);
			
			FadeInOrOut.FadeAndLoadLevel(false, Color.black, 2f, 0f);
			yield return new WaitForSeconds(5);
			
			mainMenu.ShowLoader();				
			
			if (GameObject.Find("/FadeInOut")) Destroy(GameObject.Find("/FadeInOut"));
			
			yield return new WaitForSeconds(4);
			
			Application.LoadLevel(newLevel);
		}
		
		if (returnToStart) {
			
			yield return new WaitForSeconds(5);
			
			// When the coroutine was started from Start for testing, it waits 3 more seconds.
			if (testAtStart) yield return new WaitForSeconds(3);
			
			FadeInOrOut.FadeAndLoadLevel(false, Color.black, 2f, 0f);
			yield return new WaitForSeconds(2);
			
			//freeze player & attacking robot			
			(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).enabled = false;
			GameObject.Find("sideCamera").camera.enabled = false;
			GameObject.Find("RobotArmMainCamera").camera.enabled = false;
			(GameObject.Find("robotArm").GetComponent("robotArmControl") as robotArmControl).enabled = false;
			
			// Waits one frame between freezing the player and robot and disabling the camera rig
			// scripts.
			yield return null;
			
			(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = false;
			(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = false;

			camera1.camera.enabled = false;				
			GameObject.Find("CameraEndTeaser").camera.enabled = true;
			
			//End Game: fadeAndAnd show
			FadeInOrOut.FadeAndLoadLevel(true, Color.black, 2f, 0f);
			
			// Keeps the end-teaser camera on screen for 12 seconds before fading out and loading
			// startOver.
			yield return new WaitForSeconds(12);
			
			//fadeinandout again
			FadeInOrOut.FadeAndLoadLevel(false, Color.black, 2f, 0f);
			yield return new WaitForSeconds(2);
			//go to main menu level
			Application.LoadLevel("startOver");						
			
		}
	}
	
	public void WrongCode () {
		// Resetting the sum makes the next attempt start from zero.
		codeNumber = 0;
		transform.FindChild("failureSound").audio.Play();
		
		greenLight.gameObject.light.intensity = 0;
		fadeInGreen = false;
		fadeOutGreen = false;
		
		redLight.gameObject.light.intensity = 0;
		fadeInRed = true;
		fadeOutRed = false;
		
		// Each child named doorPuzzleButton is raised again so it can be pressed in the next
		// attempt.
		for (int i = 0; i < transform.childCount; i++ ) {
			if (transform.GetChild(i).gameObject.name == "doorPuzzleButton") (transform.GetChild(i).gameObject.GetComponent("doorRelicPuzzleButton") as doorRelicPuzzleButton).ResetButton(); 
		}
		
	}
		
}
