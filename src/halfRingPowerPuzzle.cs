/*
 * Runs the same code-entry panel and ring sequence as halfRingDiabolPowerPuzzle, plus a flying
 * trigger object that is switched on with the ring. Update sums presses given through
 * buttonPressed and buttonValue toward codeGoal. An exact match stops input and, once robot-arm
 * mode is off, starts ActivateRing, which floats the parent, plays effects and releases the puzzle
 * pieces to physics. aelitaBridgeFlyingTrigger is off after Start and on whenever ActivateRing is
 * started. ActivateBridge runs once when the parent nears its lateral waypoint.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class halfRingPowerPuzzle : MonoBehaviour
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
	public UnityEngine.GameObject aelitaBridgeFlyingTrigger;

    /// <summary>
    /// On reaching exactly 2 it re-enables code input and moves to 3, so the check runs once.
    /// </summary>
    public int enableRing;
    /// <summary>
    /// Raised by ActivateRingEnergy and consumed by Update, which holds the ring sequence back
    /// while robotArmControl.robotArmMode is true.
    /// </summary>
    bool ringEnergyActivated;
	
	/// <summary>
	/// Exact sum the button values must reach: 10 plus 13 succeeds, while 10 plus 15 gives 25 and
	/// calls WrongCode.
	/// </summary>
	int codeGoal = 23;
	[HideInInspector]
	public int codeNumber;
	[HideInInspector]
	public int buttonValue;
	/// <summary>
	/// Signals one press together with buttonValue; Update clears it, so each press adds its value
	/// once.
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
	public UnityEngine.Transform ringPuzzlePieces;
	
	public bool activateOnStart;
	
	public virtual void  Start (){

		codeNumber = 0;
		
		ringActivated = false;
		greenLight = transform.Find("greenLight");
		redLight = transform.Find("redLight");
		
		// Kept inactive until the ring sequence begins, whether at start or after a correct code.
		aelitaBridgeFlyingTrigger.active = false;
		
		if(activateOnStart)
		{
			// Marking the ring activated skips code entry and light pulses, since both need
			// ringActivated to be false.
			ringActivated = true;
			StartCoroutine("ActivateRing"); //Has to wait for particles to load, leave opaque fade to mask
			aelitaBridgeFlyingTrigger.active = true;
		}
				
		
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
				
				// Zero or negative values reset the entry just as an overshoot does.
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
		
		
		// A pulse climbs by Time.deltaTime per frame to intensity 1 and falls back to 0, about a
		// second each way.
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
			// Each frame closes a share of the gap set by deltaTime*0.6 and stops within 0.05
			// units; the mirror follows only in height.
			transform.parent.transform.position = Vector3.Slerp(transform.parent.transform.position, ringFloatWaypoint.transform.position, Time.deltaTime*0.6f);
			
			Vector3 tempPos = floatingRingMirror.position;
			tempPos.y = transform.parent.transform.position.y;
			floatingRingMirror.position = tempPos;
			
			if(Vector3.Distance(transform.parent.transform.position, ringFloatWaypoint.transform.position) < 0.05f)
			{

				floatUp = false;
			}
		}


        // Clearing the flag before starting the coroutine keeps it from being started on later
        // frames.
        if(ringEnergyActivated && !robotArmControl.robotArmMode)
		{
			//Trigger puzzle
			ringEnergyActivated = false;
			StartCoroutine("ActivateRing"); //Has to wait for particles to load, leave opaque fade to mask
			
			aelitaBridgeFlyingTrigger.active = true;
		}
		
		
		if(isMoveableRingSegment)
		{
			// Unlike the other puzzle, this measures the parent's position, so the check follows
			// the floating ring rather than this object.
			if(Vector3.Distance(transform.parent.transform.position, ringLateralWaypoint.transform.position) < 0.5f)
			{
				
				ActivateBridge();
				
				isMoveableRingSegment = false;
			}
		}
		
	}
	
	
	
	/// <summary>
	/// Clears the sum, pulses red and resets each direct child named ringPuzzleButton through
	/// ResetButton.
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
	/// Stopping ringEnabled ends code input at once; Update starts the ring when robot-arm mode
	/// allows.
	/// </summary>
	public virtual void  ActivateRingEnergy (){
		
		ringEnabled = false;
			
		AudioSource.PlayClipAtPoint(powerUpAudio, transform.position);
		FadeInOrOut.FadeAndLoadLevel(true, new Color(1, 1, 1, 0.2f), 0.2f, 0); //Shorter
		
		ringEnergyActivated = true;
	}
	
	
	
	
	/// <summary>
	/// About 0.6 s to float-up and effects, 1 s more to the loop sound, then 5 s to the puzzle's
	/// particles, lights and physics.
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
		
		// The mover switch is enabled just before; the pieces rise 0.7 units, then gain
		// non-kinematic bodies and active colliders, so they fall into place.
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
	/// Enables the bridge collider and particles and removes the single block's Rigidbody. It swaps
	/// the block's sound for the pieces' sound and plays the block and parent particles. A fade and
	/// a 1.5 s shake follow.
	/// </summary>
	public virtual void  ActivateBridge (){
		//Enable wall collider
		(powerBridgeParticles.GetComponent("ParticleSystem") as ParticleSystem).Play();
		
		powerBridge.collider.enabled = true;
		
		//Disable extra floater to "free" it
		
		Destroy(ringPuzzleBlock.gameObject.rigidbody);
		
		ringPuzzleBlock.gameObject.audio.Stop();
		ringPuzzlePieces.gameObject.audio.Play();
		
		ringPuzzleBlock.gameObject.particleSystem.Play();
		transform.parent.transform.particleSystem.Play();
		
		
		FadeInOrOut.FadeAndLoadLevel(true, new Color(1, 1, 1, 0.2f), 0.2f, 0); //Shorter 

	
		cameraShake.shakeDuration = 1.5F;
		cameraShake.doShake = true;
	}
}
