/*
 * Starts a pillar collapse once, when Player enters the trigger. collapse plays the tipping
 * animation and audio and records the start time. Update then switches on every particle emitter
 * under pillarSplash 1.25 seconds later.
 */
using UnityEngine;

[System.Serializable]
public class pillarCollapse : MonoBehaviour
{

//this script is the entry point to start the collapse by trigger volume

 private GameObject player;
 private GameObject mcCamera;
 private GameObject robotArm;
 public Transform pillar;
 private float eventDuration = 5f;
 private GameObject splash;
 private float event1Time;
 private bool event1Active;
 /// <summary>
 /// Cleared by collapse, so later entries are ignored.
 /// </summary>
 private bool event1Enabled = true;
 
 /// <summary>
 /// Goes from 0 to 1 when the splash starts, so the emitters are switched on only once.
 /// </summary>
 private int stage = 0;
 
public void Start () {
    mcCamera = GameObject.Find("/MasterCameraRig");
    robotArm = GameObject.Find("/Player/robotArm");
    player = GameObject.Find("/Player");
    splash = GameObject.Find("pillarSplash");
 
 }
 
 
 public void Update () {
 
    if (event1Active) {
        if (event1Active && Time.time > event1Time + 1.25f && stage == 0) {
        foreach (Transform present in splash.transform) {
        present.particleEmitter.emit = true;
        }
        stage = 1;
        }
    }
    

    
}

     public void collapse ()  {
    // key pillar to collapse
     pillar.animation.Play("columnCollapse"); //tipping
     audio.Play();
      //trigger the big event
    event1Time = Time.time;
 	event1Active = true;
  	event1Enabled = false;
}

     public void OnTriggerEnter (Collider other) {
    if (other.gameObject.name == "Player" && event1Enabled) collapse ();

	}
}
