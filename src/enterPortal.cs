/*
 * Moves the player through a portal. It starts from Start when goAtLevelBegin is set, or when the
 * object named Player enters the trigger. goPortal freezes the player in a falling animation,
 * clears its controller's motion state, optionally moves it to playerWaypoint and turns it around,
 * then hands back control after six seconds. The stage field links the coroutine to LateUpdate,
 * which keeps targetMusic at the camera and fades its volume.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class enterPortal : MonoBehaviour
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
	
	public virtual void  Start (){
		player = GameObject.Find("/Player");
		mcCamera = GameObject.Find("/MasterCameraRig");
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		rotationObject = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint");
		scroller = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller");
		locationAdjustment = GameObject.Find("MC.LocationAdjustment");
		if (goAtLevelBegin)
		{
			StartCoroutine(goPortal());
		}
	}
	
	
	public virtual void LateUpdate (){
		// LateUpdate runs after every Update, so the music source is placed where the camera ended
		// up this frame.
		if (!(stage < 1))
		{
			targetMusic.transform.position = camera1.transform.position;
		}
		if (stage == 2)
		{
			if (targetMusic.audio.volume > 0)
			{
				// Volume drops by 0.2 per second, so a full volume of 1 reaches 0 in about 5 s.
				targetMusic.audio.volume = targetMusic.audio.volume - (Time.deltaTime/5);
			}
		}
	}
	
	
	
	
	public virtual void OnTriggerEnter (Collider other)
	{
		 if(other.gameObject.name == "Player")
		 {
			 // Disabling the collider keeps a second entry from starting another goPortal.
			 transform.gameObject.collider.enabled = false;
			 StartCoroutine(goPortal());
		}
	}
	
	
	public virtual IEnumerator goPortal ()
	{
		FadeInOrOut.FadeAndLoadLevel(false, Color.white, 1, 0);
		yield return new WaitForSeconds(2);
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = true;
		player.animation.CrossFade("AstronautFallingLoop");
		stage = 1;
		// The controller is fetched once here and reused below to record the collision flags from
		// a zero-length Move.
		CharacterController controller = player.gameObject.GetComponent(typeof(CharacterController)) as CharacterController;
		controller.SimpleMove(new Vector3(0,0,0));
		
		// Each yield return null moves the next steps into a later frame. State is cleared a frame
		// after the freeze, the teleport comes a frame later, and the rotation a frame after that.
		yield return null;
		
		// Clears buffered input and the controller's speed, slide, state and movement fields, so
		// no leftover motion carries into the frozen state.
		Input.ResetInputAxes();
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).moveSpeed = 0.0f;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).verticalSpeed = 0.0f;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).inAirVelocity = Vector3.zero;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).isSliding = false;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).slideTimeout = 0f;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen =  true;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController)._characterState = CharacterState.Idle;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).walkOnly = false;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).stumbleBackwards = false;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).walkTimeStart = Time.time;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).targetSpeed = 0;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).movement = Vector3.zero;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).collisionFlags = controller.Move(Vector3.zero);
		(player.GetComponent("characterDamage") as characterDamage).enabled = false;
		
		yield return null;
		
		if (moveToStart)
		{
			player.transform.position = playerWaypoint.transform.position;
		}
		// Stage 2 starts the music fade in LateUpdate.
		stage = 2;
		
		yield return null;
		
		// Turns the player to face 180 degrees about the world up axis.
		player.transform.rotation = Quaternion.Euler(0, 180, 0);
		// The player stays frozen for 6 s; after that, moveDirection is set from the player's
		// current forward direction.
		yield return new WaitForSeconds(6);
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = false;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).moveDirection = player.transform.TransformDirection(Vector3.forward);
		
		(player.GetComponent("characterDamage") as characterDamage).enabled = true;
		FadeInOrOut.FadeAndLoadLevel(true, Color.white, 3, 0);
		
		yield return new WaitForSeconds(10);
		// Removing the component 10 s later stops LateUpdate, so the music stays where it was left
		// and its volume stops changing.
		Destroy(this);
	}
}
