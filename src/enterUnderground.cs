/*
 * Switches the scene to a dark underground look behind a fade, either when the object named
 * "Player" enters this trigger or at start when goAtLevelBegin is set. goUnderground fades out for
 * 1 s, then sets black fog, ambient light and skybox, dims both lights, sets Frozen and places the
 * player. After 2 s it plays audio and dust, after 2 more it starts a 2 s fade-in, and 2 s later
 * it clears Frozen and destroys this component.
 */
using UnityEngine;
using System.Collections;

public class enterUnderground : MonoBehaviour {

	public Material pitchBlackSky;
	public Light priSun;
	public Light secSun;
	private GameObject player;
	
	
	public Transform playerWaypoint;
	public Transform BigDustParticlesUnderground;
	
	public bool goAtLevelBegin;
	public bool moveToStart = true;
	
	void Start () {
		player = GameObject.Find("/Player");
		if(goAtLevelBegin == true) StartCoroutine(goUnderground());
		// The coroutine reads moveToStart only after its 1 s wait, so this assignment, though made
		// after the coroutine starts, sets the value it sees.
		moveToStart = true;
	}

	
	void Update () {
	
	}
	
	public void OnTriggerEnter (Collider other){
		if (other.gameObject.name == "Player") StartCoroutine(goUnderground());
	}
	
	public IEnumerator goUnderground(){
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 1.0f,0);
		yield return new WaitForSeconds(1.0f);
		
		RenderSettings.fogDensity = 0.025f;
		RenderSettings.fogColor = Color.black;
		RenderSettings.ambientLight = Color.black;
		
		RenderSettings.skybox = pitchBlackSky;
		priSun.light.intensity = 0.08f;
		secSun.light.intensity = 0.04f;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).dustEnabled = false;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen=true;
		player.animation.Play("Standing");
		
		GameObject.Find ("BootDust").particleEmitter.emit = false;
		
		if(moveToStart==true) player.transform.position = playerWaypoint.transform.position;
		player.transform.rotation = Quaternion.Euler(0, 20, 0);
		
		yield return new WaitForSeconds(2.0f);
		
		audio.Play();
		BigDustParticlesUnderground.particleEmitter.emit = true;
		
		yield return new WaitForSeconds(2.0f);

		if(GameObject.Find("/FadeInOut")) Destroy(GameObject.Find("/FadeInOut"));
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 2.0f,0);
		
		yield return new WaitForSeconds(2.0f);
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen=false;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).moveDirection = player.transform.TransformDirection(Vector3.forward);
		Destroy(this);
	}
	
	
}
