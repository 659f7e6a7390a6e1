/*
 * Plays a cutscene that sets Aelita down and sends her on, then takes away the player's jetpack.
 * takeAction runs on Start when goOnLoad is set, or when an object named Player first enters the
 * trigger. reactivate re-arms the trigger. takeAction fades to black and detaches Aelita from
 * whatever carries her. It can then move, re-point and rotate her and start her AI walking or
 * running, before fading back in and showing the jetpack-depleted alert.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class cutSceneTopOfInferno : MonoBehaviour
{
	GameObject aelita;
	GameObject player;
	
	public bool relocateAelita = false;
	public Transform destination;
	public bool startWalking = true;
	public bool startRunning = false;
	public Transform newWayPoint;
	
	public bool rotateAelita;
	public float rotationDirection;
	
	public bool goOnLoad = false;
	
	[HideInInspector()]
	public bool event1Enabled = true;
	
	
	public virtual void Start ()
	{
		aelita = GameObject.Find("/Aelita");
		player = GameObject.Find("/Player");
		// Aelita and the player are found before this so that takeAction can use them even when it
		// is started straight from Start.
		if (goOnLoad)
		{
			StartCoroutine(takeAction());
		}
	}
	
	public virtual void Update ()
	{
	}
	
	public virtual void OnTriggerEnter ( Collider other  )
	{
		if (other.gameObject.name == "Player" && event1Enabled)
		{
			StartCoroutine(takeAction());
			event1Enabled = false;
		}
	}
	
	public virtual IEnumerator takeAction ()
	{
		FadeInOrOut.FadeAndLoadLevel(false,Color.black,0.5f,0);
		// The half-second wait matches the fade-out, so Aelita's changes happen while the screen
		// is black.
		yield return new WaitForSeconds (0.5f);
		
		(aelita.GetComponent(typeof(Collider)) as Collider).enabled = true;
		// Clearing the parent and carryAelita ends the carried state, and her collider has just
		// been switched back on.
		aelita.transform.parent = null;
		inventory.carryAelita = false;
		if (relocateAelita)
		{
			aelita.transform.position = destination.transform.position;
		}
		if (newWayPoint)
		{
			// The waypoint is set through the AI class before either movement coroutine starts, so
			// the new route is in place when she moves.
			AI.curWayPoint = (AutoWayPoint)newWayPoint.gameObject.GetComponent("AutoWayPoint");
		}
		if (startWalking)
		{
			(aelita.GetComponent("AI") as AI).stopped = false;
			(aelita.GetComponent("AI") as AI).StartCoroutine((aelita.GetComponent("AI") as AI).Walk());
		}
		// If both flags are set, Run is started after Walk and both loops then run together.
		if (startRunning)
		{
			(aelita.GetComponent("AI") as AI).stopped = false;
			(aelita.GetComponent("AI") as AI).StartCoroutine((aelita.GetComponent("AI") as AI).Run());
		}
		if (rotateAelita)
		{
			aelita.transform.eulerAngles = new Vector3(0, rotationDirection, 0);
		}
		(aelita.GetComponent("AI") as AI).spawnTrackLights = true;
		
		// The screen stays black for one second, then fades in over 1.5 s. The jetpack is removed
		// only after that fade completes.
		yield return new WaitForSeconds (1f);
		FadeInOrOut.FadeAndLoadLevel(true,Color.black,1.5f,0);
		yield return new WaitForSeconds (1.5f);
		
		// apply jetpack removal
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).canJet = false;
		alertMsg.alertMessage = Language.Get("jetpack_depleted", "alerts");
		alertMsg.showAlert = true;
		
		yield break;
	}
	
	public virtual void reactivate ()
	{
		event1Enabled = true;
	}
}
