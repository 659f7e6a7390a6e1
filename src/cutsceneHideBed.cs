/*
 * When the object named Player enters this trigger and a floating bed is assigned, the bed's
 * renderers are switched off, the bed is destroyed and a fade is requested; half a second later
 * this component removes itself.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class cutsceneHideBed : MonoBehaviour
{
	public Transform floatingBed;

	private Renderer[] renderers;
	
	public virtual void  Start (){
	
 	}
	
	public virtual void Update (){
	}
	
	
	
	public virtual void OnTriggerEnter (Collider other)
	{
		 if(other.gameObject.name == "Player" && floatingBed)
		 {
		 	StartCoroutine(hideBed());
		}
	}
	
	
	public virtual IEnumerator hideBed ()
	{
		renderers = floatingBed.gameObject.GetComponentsInChildren<Renderer>();
		
		foreach (Renderer currentRenderer in renderers){
			currentRenderer.enabled = false;
		}
		Destroy(floatingBed.gameObject);
		FadeInOrOut.FadeAndLoadLevel(true, new Color(1, 1, 1, .2f), .5f, 0);
		yield return new WaitForSeconds(.5f);
		Destroy(this);
		
	}
}
