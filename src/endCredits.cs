/*
 * Plays the end-of-game sequence. It starts from Start when goAtLevelBegin is set, or when the
 * object named Player enters the trigger. goCredits is a timed coroutine that sets the stage and
 * scrollCredits fields, and Update reads them each frame to raise the credits label, lower and aim
 * the camera rig, and spin the satellite dish. The coroutine's waits add up to about 148 seconds
 * before it loads the startOver level.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class endCredits : MonoBehaviour
{
	public bool goAtLevelBegin;
	
	public bool moveToStart = true;
	
	private GameObject player;
	private GameObject mcCamera;
	private GameObject camera1;
	private GameObject rotationObject;
	private GameObject scroller;
	private GameObject locationAdjustment;
	
	private float origNearClip;
	private Vector3 origLocationPoint;
	
	public Transform targetMusic;
	
	public Transform cameraWaypoint;
	public Transform cameraWaypoint2;
	
	public Transform cameraWaypoint3;
	public Transform cameraWaypoint4;
	
	public Transform cameraWaypoint5;
	public Transform cameraWaypoint6;
	
	public Transform cameraWaypoint7;
	
	public Transform playerWaypoint;
	
	
	private float slewSpeed = 1;
	
	private float event1Time;
	private bool event1Active = false;
	private bool event1Enabled = true;
	
	private float stage;
	private bool endingNow;
	private Transform lookTarget;
	
	private bool scrollCredits = false;
	
	public GameObject creditsLabel;
	public GameObject blackBox;
	
	public GameObject tween;
	
	public GameObject satDish;
	
	private Light priSun;
	private Light secSun;
	
	public Material newSky;
	public Color priSunColor;
	public Color secSunColor;
	public float fogDensity;
	public Color fogColor;
	public float priSunIntensity = .5f;
	public float secSunIntensity = .2f;
	public Color ambientLight;
	
	public virtual void  Start (){
		player = GameObject.Find("/Player");
		mcCamera = GameObject.Find("/MasterCameraRig");
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		rotationObject = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint");
		scroller = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller");
		locationAdjustment = GameObject.Find("MC.LocationAdjustment");
		
		// Each sun light is stored only when its object exists in the scene.
		if (GameObject.Find("/SunPrimaryDay"))
		{
			priSun = GameObject.Find("/SunPrimaryDay").light;
		}
		if (GameObject.Find("/SunSecondaryDay"))
		{
			secSun = GameObject.Find("/SunSecondaryDay").light;
		}
		
		if (goAtLevelBegin)
		{
			StartCoroutine(goCredits());
		}
	}
	
	
	
	public virtual void  Update (){
		if (scrollCredits)
		{
			Vector3 tempPos;
			
			tempPos = (creditsLabel.transform.position);
			// Raises the label 0.26 units per second, which comes to about 30 units over the 117 s
			// credit wait.
			tempPos.y = tempPos.y + (.26f*Time.deltaTime);
			creditsLabel.transform.position = tempPos;
				
		}
		
		// Stages 1 and 2 both lower the rig 1 unit per second while keeping it aimed at
		// cameraWaypoint2.
		if (!(stage < 1))
		{
			Vector3 tempPos;
			tempPos = (mcCamera.transform.position);
			tempPos.y = mcCamera.transform.position.y -1*Time.deltaTime;
			mcCamera.transform.position = tempPos;
			mcCamera.transform.LookAt(cameraWaypoint2.transform.position);
		}
		if (stage == 2)
		{
			// Rotates the dish 5 degrees per second about its own forward axis.
			satDish.transform.Rotate(Vector3.forward*5*Time.deltaTime);
		}
	}
	
	
	public virtual void OnTriggerEnter (Collider other)
	{
		 if(other.gameObject.name == "Player")
		 {
			 // Disabling the collider stops a second entry from starting another, overlapping
			 // coroutine.
			 transform.gameObject.collider.enabled = false;
			 StartCoroutine(goCredits());
		}
	}
	
	
	public virtual IEnumerator goCredits ()
	{
		if (logTracker.noDeaths == true)
		{
			SteamworksInterface.SetAchievementToUnlocked("survivalist");
		}
		
		// The threshold is 4*60*60 = 14400, in whatever units logTracker.timePlayed uses.
		if(logTracker.timePlayed < 4*60*60)
		{
			SteamworksInterface.SetAchievementToUnlocked("rocketeer");
		}
		audio.Play();
		showHidePDA.disablePDA = true;
		yield return new WaitForSeconds(9);
		FadeInOrOut.FadeAndLoadLevel(false, Color.white, 3, 0);
		yield return new WaitForSeconds(6.5f);
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = true;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = false;
		(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = false;
		// Resets the rotation point's rotation and the scroller's local z. After this the camera's
		// pose follows the rig's own transform, which the later steps move directly.
		rotationObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
		Vector3 scrollerPos = scroller.transform.localPosition;
		scrollerPos.z = 0f;
		scroller.transform.localPosition = scrollerPos;
		blackBox.active = true;
		scrollCredits = true;
		(creditsLabel.GetComponent("UILabel") as UILabel).text = Language.Get("endCredits", "credits");
		// The credits scroll for 117 seconds before the epilogue scene is set up.
		yield return new WaitForSeconds(117);
		blackBox.active = false;
		creditsLabel.active = false;
		if (GameObject.Find("/FadeInOut"))
		{
			Destroy(GameObject.Find("/FadeInOut"));
		}
		
		// Switches the fog, skybox, sun colours and intensities, and ambient light to the
		// inspector values for the epilogue shot.
		RenderSettings.fogDensity = fogDensity;
		RenderSettings.fogColor = fogColor;
		
		RenderSettings.skybox = newSky;
		priSun.light.color = priSunColor;
		secSun.light.color = secSunColor;
		priSun.light.intensity = priSunIntensity;
		secSun.light.intensity = secSunIntensity;
		RenderSettings.ambientLight = ambientLight;
		
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 3, 0);
		mcCamera.transform.position = cameraWaypoint.transform.position;
		mcCamera.transform.LookAt(cameraWaypoint2);
		// Stage 1 starts the descent in Update; stage 2, set 7 seconds later, adds the dish spin.
		stage = 1;
		yield return new WaitForSeconds(6);
		satDish.audio.Play();
		yield return new WaitForSeconds(1);
		stage = 2;
		yield return new WaitForSeconds(3.5f);
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 3, 0);
		yield return new WaitForSeconds(5);
		Application.LoadLevel("startOver");
	}
}
