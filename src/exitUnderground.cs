/*
 * Restores the daytime look behind a fade when the object named "Player" enters this trigger.
 * leaveUnderground fades out for 1 s, then moves the player to newPlayerLocation's position and
 * rotation. It restores fog, ambient light, skybox, light intensities and the camera's GlobalFog
 * settings, and re-enables player dust. It sets Frozen, waits 2 s, and starts a 2 s fade-in. After
 * another 2 s it clears Frozen with a forward move direction and destroys this component.
 */
using UnityEngine;
using System.Collections;

public class exitUnderground : MonoBehaviour {

	public Material daytimeSky;
	public Light priSun;
	public Light secSun;
	private GameObject player;
	private GameObject camera1;
	
	public Transform newPlayerLocation;
	
	void Start () {
		player = GameObject.Find("/Player");
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
	}

	
	void Update () {
	
	}
	
	public void OnTriggerEnter (Collider other){
		if (other.gameObject.name == "Player") StartCoroutine(leaveUnderground());
	}
	
	public IEnumerator leaveUnderground(){
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 1.0f,0);
		yield return new WaitForSeconds(1.0f);
		
		player.transform.position = newPlayerLocation.position;
		player.transform.rotation = newPlayerLocation.rotation;
		
		RenderSettings.fogDensity = 0.004f;
		// Colours are given as 0–255 channel values divided by 255; this fog colour and the
		// GlobalFog colour below are the same value.
		RenderSettings.fogColor = new Color(219/255.0f, 206/255.0f, 133/255.0f);
		RenderSettings.ambientLight = new Color(29/255.0f, 30/255.0f, 0/255.0f);
		RenderSettings.skybox = daytimeSky;
		priSun.light.intensity = 0.65f;
		secSun.light.intensity = 0.2f;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).dustEnabled = true;
		(camera1.GetComponent("GlobalFog") as GlobalFog).startDistance = 0;
		(camera1.GetComponent("GlobalFog") as GlobalFog).globalDensity = 0.25f;
		(camera1.GetComponent("GlobalFog") as GlobalFog).heightScale = 80;
		(camera1.GetComponent("GlobalFog") as GlobalFog).height = 175;
		(camera1.GetComponent("GlobalFog") as GlobalFog).globalFogColor = new Color(219/255.0f, 206/255.0f, 133/255.0f);
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen=true;
		player.animation.Play("Standing");
		
		GameObject.Find ("BootDust").particleEmitter.emit = false;
		
		yield return new WaitForSeconds(2.0f);

		if(GameObject.Find("/FadeInOut")) Destroy(GameObject.Find("/FadeInOut"));
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 2.0f,0);
		// The player keeps Frozen set through the whole fade-in and is released only after this
		// wait.
		yield return new WaitForSeconds(2.0f);
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen=false;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).moveDirection = player.transform.TransformDirection(Vector3.forward);
		
		Destroy(this);
	}
	
}
