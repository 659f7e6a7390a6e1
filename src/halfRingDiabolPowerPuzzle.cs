/*
 * Runs a code-entry panel: button values are summed, and an exact match with a target powers a
 * floating half ring and starts a physics puzzle. Update takes each press from buttonPressed and
 * buttonValue and pulses the red and green lights. It also floats the parent toward a waypoint and
 * starts the ActivateRing coroutine once robot-arm mode is off. ActivateRing is a timed sequence
 * that ends by enabling halfRingMoverSwitch and releasing the puzzle pieces to physics. Near its
 * lateral waypoint, a segment flagged as moveable runs ActivateBridge once.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class halfRingDiabolPowerPuzzle : MonoBehaviour
{
	public bool ringEnabled = true;
	public UnityEngine.GameObject dustParticles;
	public UnityEngine.GameObject dustParticlesMirror;
	public UnityEngine.Transform freakyRingParticles;
	public UnityEngine.Transform freakyRingParticlesMirror;
	public UnityEngine.GameObject fallingDust;
	public UnityEngine.GameObject powerBridge;
	public UnityEngine.GameObject powerBridgeParticles;
	public UnityEngine.AudioClip powerUpAudio;

    /// <summary>
    /// Compared against 2 in Update: on exactly 2 it turns code input back on and jumps to 3, so
    /// that branch fires only once.
    /// </summary>
    public int enableRing;
    /// <summary>
    /// Set by ActivateRingEnergy and cleared by Update when it starts ActivateRing, so the ring
    /// sequence waits while robotArmControl.robotArmMode is true.
    /// </summary>
    bool ringEnergyActivated;
	
	/// <summary>
	/// Button values must add up to exactly this sum. Presses of 10 then 13 reach 23 and succeed,
	/// while 10 then 15 reaches 25 and resets through WrongCode.
	/// </summary>
	int codeGoal = 23;
	[HideInInspector]
	public int codeNumber;
	[HideInInspector]
	public int buttonValue;
	/// <summary>
	/// Set together with buttonValue to signal one press; Update clears it in the next frame it
	/// runs, so each press is counted once.
	/// </summary>
	[HideInInspector]
	public bool buttonPressed;
	
	Transform greenLight;
	Transform redLight;
	
	[HideInInspector]
	public bool fadeInGreen;
	[HideInInspector]
	public bool fadeOutGreen;
	[HideInInspector]
	public bool fadeInRed;
	[HideInInspector]
	public bool fadeOutRed;
	
	[HideInInspector]
	public bool ringActivated;
	Transform glowingRing;
	bool rotateRing;
	
	public UnityEngine.Transform ringFloatWaypoint;
	public UnityEngine.Transform ringLateralWaypoint;
	public bool isMoveableRingSegment;
	bool floatUp;
	
	public UnityEngine.Transform floatingRingMirror;
	
	public UnityEngine.Transform ringPuzzle;
	
	public UnityEngine.Transform ringPuzzleBlock;
	public UnityEngine.Transform ringPuzzleBlock2;
	public UnityEngine.Transform ringPuzzlePieces;
	
	public bool activateOnStart;
	
	public virtual void  Start (){

		codeNumber = 0;
		
		ringActivated = false;
		// Both lights are found as children by name, and Update and WrongCode use them directly,
		// so these children must exist.
		greenLight = transform.Find("greenLight");
		redLight = transform.Find("redLight");

		
		if(activateOnStart)
			StartCoroutine("ActivateRing"); //Has to wait for particles to load, leave opaque fade to mask
				
		
	}

	public virtual void  Update (){

        if(enableRing==2)
        {
            ringEnabled = true;
            enableRing = 3;
        }
		
		//Activate code features
		if(!ringActivated && ringEnabled)
		{
			if(buttonPressed)
			{
				buttonPressed = false;
				
				// A zero or negative value counts as a wrong entry and resets the sum.
				if(buttonValue > 0)
				{
					codeNumber+=buttonValue;
					
					if(codeNumber==codeGoal)
					{
						ringActivated = true;
						
						ActivateRingEnergy();
						
						redLight.gameObject.light.intensity = 0;
						fadeInRed = false;
						fadeOutRed = false;
						
						greenLight.gameObject.light.intensity = 0;
						fadeInGreen = true;
						fadeOutGreen = false;
					}
					else
					{
						// Overshooting the goal resets; an undershoot plays a green pulse and this
						// object's audio as progress feedback.
						if(codeNumber>codeGoal)
						{
							WrongCode();
						}
						else
						{
							redLight.gameObject.light.intensity = 0;
							fadeInRed = false;
							fadeOutRed = false;
							
							greenLight.gameObject.light.intensity = 0;
							fadeInGreen = true;
							fadeOutGreen = false;
							
							audio.Play();
						}
					}
				}
				else
				{
					WrongCode();
				}
			}



		}
		
		
		// Each pulse adds Time.deltaTime to the intensity per frame until it reaches 1, then
		// subtracts it back to 0, so a full pulse lasts about two seconds. Pulses only advance
		// while the code is still being entered.
		if(!ringActivated && ringEnabled)
		{
			
			//Green lights
			if(fadeInGreen)
			{
				if(greenLight.gameObject.light.intensity < 1.0f)
				{				
					greenLight.gameObject.light.intensity = greenLight.gameObject.light.intensity + Time.deltaTime;
				}
				else if(greenLight.gameObject.light.intensity >= 1.0f)
				{
					fadeInGreen = false;
					fadeOutGreen = true;
				}
			}
			
			if(fadeOutGreen)
			{
				if(greenLight.gameObject.light.intensity > 0.0f)
				{				
					greenLight.gameObject.light.intensity = greenLight.gameObject.light.intensity - Time.deltaTime;
				}
				else if(greenLight.gameObject.light.intensity <= 0.0f)
				{
					fadeOutGreen = false;
				}
			}
			
			//Red lights
			
			if(fadeInRed)
			{
				if(redLight.gameObject.light.intensity < 1.0f)
				{				
					redLight.gameObject.light.intensity = redLight.gameObject.light.intensity + Time.deltaTime;
				}
				else if(redLight.gameObject.light.intensity >= 1.0f)
				{
					fadeInRed = false;
					fadeOutRed = true;
				}
			}
			
			if(fadeOutRed)
			{
				if(redLight.gameObject.light.intensity > 0.0f)
				{				
					redLight.gameObject.light.intensity = redLight.gameObject.light.intensity - Time.deltaTime;
				}
				else if(redLight.gameObject.light.intensity <= 0.0f)
				{
					fadeOutRed = false;
				}
			}
			
		}
		
		
		if(floatUp)
		{
			// Slerp with a t of deltaTime*0.6 covers a share of the remaining gap each frame, so
			// the parent slows as it nears the waypoint and stops within 0.05 units. The mirror
			// copies only the height.
			transform.parent.transform.position = Vector3.Slerp(transform.parent.transform.position, ringFloatWaypoint.transform.position, Time.deltaTime*0.6f);
			
			Vector3 tempPos = floatingRingMirror.position;
			tempPos.y = transform.parent.transform.position.y;
			floatingRingMirror.position = tempPos;
			
			if(Vector3.Distance(transform.parent.transform.position, ringFloatWaypoint.transform.position) < 0.05f)
			{

				floatUp = false;
			}
		}


        // Waiting for robot-arm mode to end defers the sequence; clearing the flag first keeps the
        // coroutine from starting twice.
        if(ringEnergyActivated && !robotArmControl.robotArmMode)
		{
			//Trigger puzzle
			ringEnergyActivated = false;
			StartCoroutine("ActivateRing"); //Has to wait for particles to load, leave opaque fade to mask
			
		}
		
		
		if(isMoveableRingSegment)
		{
			// Measures this object's own position; within 0.5 units the bridge activates, and
			// clearing the flag stops it from repeating.
			if(Vector3.Distance(transform.position, ringLateralWaypoint.transform.position) < 0.5f)
			{
				
				ActivateBridge();
				
				isMoveableRingSegment = false;
			}
		}
		
	}
	
	
	
	/// <summary>
	/// Resets the running sum and starts a red pulse. Then it calls ResetButton on each direct
	/// child named ringPuzzleButton; deeper descendants are not searched.
	/// </summary>
	public virtual void  WrongCode (){
		codeNumber = 0;
		
		transform.FindChild("failureSound").audio.Play();
		
		greenLight.gameObject.light.intensity = 0;
		fadeInGreen = false;
		fadeOutGreen = false;
		
		redLight.gameObject.light.intensity = 0;
		fadeInRed = true;
		fadeOutRed = false;
		


		for(int i = 0; i < transform.childCount; i++)
		{

			if(transform.GetChild(i).gameObject.name=="ringPuzzleButton")
			{
				(transform.GetChild(i).gameObject.GetComponent("ringPowerPuzzleButton") as ringPowerPuzzleButton).ResetButton();
			}
		}
		
	}
	
	
	
	/// <summary>
	/// Turning ringEnabled off stops code input and light pulses; the ring itself starts later,
	/// when Update sees ringEnergyActivated.
	/// </summary>
	public virtual void  ActivateRingEnergy (){
		
		ringEnabled = false;
			
		AudioSource.PlayClipAtPoint(powerUpAudio, transform.position);
		FadeInOrOut.FadeAndLoadLevel(true, new Color(1, 1, 1, 0.2f), 0.2f, 0); //Shorter
		
		ringEnergyActivated = true;
	}
	
	
	
	
	/// <summary>
	/// After 0.6 s: sound, a 3 s camera shake, float-up and ring particles. One second later the
	/// loop sound starts, and five seconds after that the puzzle's effects appear, about 6.6 s from
	/// the start.
	/// </summary>
	public virtual System.Collections.IEnumerator ActivateRing (){
		yield return new WaitForSeconds (0.6f);
		
		transform.parent.transform.audio.Play();
		
		cameraShake.shakeDuration = 3;
		cameraShake.doShake = true;
		
		floatUp = true;

		
		(dustParticles.GetComponent("ParticleSystem") as ParticleSystem).Play();
		(dustParticlesMirror.GetComponent("ParticleSystem") as ParticleSystem).Play();
		
		freakyRingParticles.particleSystem.Play();
		freakyRingParticlesMirror.particleSystem.Play();
		
		yield return new WaitForSeconds (1);
		
		transform.parent.transform.Find("ringLoopSound").gameObject.audio.Play();
		
		
		//Activate puzzle
		yield return new WaitForSeconds (5);
		
		(fallingDust.GetComponent("ParticleSystem") as ParticleSystem).Play();
		
		
		
		Component[]  puzzleParticles = ringPuzzle.gameObject.GetComponentsInChildren(typeof(ParticleSystem));
		
		foreach (ParticleSystem part in puzzleParticles)
		{
			(part.gameObject.GetComponent("ParticleSystem") as ParticleSystem).Play();
		}
		
		

		Component[]  puzzleLights = ringPuzzle.gameObject.GetComponentsInChildren(typeof(Light));
		
		foreach (Light aLight in puzzleLights)
		{
			aLight.gameObject.light.enabled = true;
			
		}
		
		(ringPuzzleBlock.GetComponent("halfRingMoverSwitch") as halfRingMoverSwitch).enabled = true;
		
		// Enabling halfRingMoverSwitch just before starts its per-frame link between block and
		// ring. The pieces are lifted 0.7 units before their rigidbodies turn non-kinematic and
		// their colliders are enabled, so they drop from the raised spot under physics.
		Vector3 moveTo = ringPuzzlePieces.transform.position;
		moveTo.y = ringPuzzlePieces.transform.position.y+0.7F;
		
		
		ringPuzzlePieces.transform.position = moveTo;
		
		
		Component[]  puzzleBodies = ringPuzzlePieces.gameObject.GetComponentsInChildren(typeof(Rigidbody));
		
		foreach (Rigidbody aBody in puzzleBodies)
		{
			aBody.gameObject.rigidbody.isKinematic = false;
			
		}
		
		
		Component[]  puzzleColliders = ringPuzzlePieces.gameObject.GetComponentsInChildren(typeof(Collider));
		
		
		foreach (Collider aCollider in puzzleColliders)
		{
			aCollider.gameObject.collider.enabled = true;
			
		}
	}
	
	
	
	/// <summary>
	/// Plays the bridge particles, enables the bridge collider and destroys the Rigidbody on both
	/// puzzle blocks. It then repeats the power-up sound and fade with a 1.5 s shake.
	/// </summary>
	public virtual void  ActivateBridge (){
		//Enable wall collider
		(powerBridgeParticles.GetComponent("ParticleSystem") as ParticleSystem).Play();
		
		powerBridge.collider.enabled = true;
		
		//Disable extra floater to "free" it
		
		Destroy(ringPuzzleBlock.gameObject.rigidbody);
		Destroy(ringPuzzleBlock2.gameObject.rigidbody);
		
		ringPuzzleBlock.gameObject.audio.Stop();
		ringPuzzleBlock2.gameObject.audio.Stop();
		
		AudioSource.PlayClipAtPoint(powerUpAudio, transform.position);
		transform.particleSystem.Play();
		
		FadeInOrOut.FadeAndLoadLevel(true, new Color(1, 1, 1, 0.2f), 0.2f, 0); //Shorter
		
		cameraShake.shakeDuration = 1.5F;
		cameraShake.doShake = true;
	}
}
