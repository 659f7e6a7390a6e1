/*
 * When an object named glowRock enters the trigger, this forces the robot arm to drop it and
 * starts power effects. It then enables each target turned on by its flags and unlocks an
 * achievement. Start finds the arm's pickup area, and finds the crane switch and rock slide by
 * path when they are enabled but unassigned.
 */
using UnityEngine;


[System.Serializable]
public class monolithPowerUp : MonoBehaviour
{
	GameObject robotArmPickUp;
	
	public bool enableCrane = true;
	public UnityEngine.GameObject craneSwitch;
	
	
	public bool enableRockSlide = true;
	public UnityEngine.GameObject rockSlide;
	
	public bool enablePlatform;
	public UnityEngine.GameObject platformSwitch;
	
	public bool enableDoor;
	public UnityEngine.GameObject doorButtons;
	
	public bool enableRing;
	public UnityEngine.GameObject ringCutsceneWaypoint;
	
	
	// Use this for initialization
	public virtual void  Start (){
		
		
		// The absolute path ties this to the player's robot arm hierarchy; OnTriggerEnter reads
		// its gripItem.
		robotArmPickUp = GameObject.Find("/Player/robotArm/robotArmTarget/armPickUpArea");
		
		
		
		
		// Only fills in references left empty in the Inspector; assigned ones are kept.
		if(enableCrane && craneSwitch == null)
		{
			craneSwitch = GameObject.Find("/triggers/craneSwitch");
		}
		
		if(enableRockSlide && rockSlide == null)
		{
			rockSlide = GameObject.Find("/triggers/RockSlide");
		}
		
		
	}
	
	// Update is called once per frame
	public virtual void  Update (){


	}
	
	public virtual void  OnTriggerEnter ( Collider other  ){

		if(other.gameObject.name=="glowRock")
		{
			
		
			(robotArmPickUp.GetComponent("gripItem") as gripItem).forceDrop = true;
			// Clearing the tag takes the rock out of tag-based lookups once it is placed.
			other.gameObject.tag = "Untagged";

			// Every object tagged wireSparks1 emits particles and plays its audio.
			GameObject[] available = GameObject.FindGameObjectsWithTag("wireSparks1");


			
			for(var i=0; i<available.Length; i++)
			{

			var groupItems = available[i].GetComponent(typeof(ParticleEmitter));
                ((ParticleEmitter)groupItems).emit = true;
                
                available[i].audio.Play();
			}



            ((ParticleEmitter)transform.parent.transform.Find("powerParticles").GetComponent(typeof(ParticleEmitter))).emit = true;
            // The second particle set only starts when the door is among the enabled targets.
            if (enableDoor)
                ((ParticleEmitter)transform.parent.transform.Find("powerParticles2").GetComponent(typeof(ParticleEmitter))).emit = true;
            transform.parent.transform.Find("powerParticles").audio.Play();
			
			
			transform.parent.transform.audio.volume = 0.8f;
			
			FadeInOrOut.FadeAndLoadLevel(true, new Color(0, 0.5f, 0, 0.5f), 0.25f, 0); //Shorter
			
			 
			// Each flag unlocks its own target independently, so several can fire from one rock.
			if(enablePlatform)
				(platformSwitch.GetComponent("movingPlatformSwitch") as movingPlatformSwitch).controlActive = true;
			
			if(enableCrane)
				(craneSwitch.GetComponent("craneControl") as craneControl).controlActive = true;
			if(enableRockSlide)
				rockSlide.collider.enabled = true;
				
			if(enableDoor)
				(doorButtons.GetComponent("doorRelicPuzzle") as doorRelicPuzzle).enableDoor = true;
				
			if(enableRing)
				(ringCutsceneWaypoint.GetComponent("cutsceneActivateRing") as cutsceneActivateRing).ringActivated = true;
			


			SteamworksInterface.SetAchievementToUnlocked("ambidextrous");

            // Destroying only this component makes the power-up happen once, while the object
            // stays.
            Destroy(this);
		}
	}
}
