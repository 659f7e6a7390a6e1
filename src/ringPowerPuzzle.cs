/*
 * Runs a sum-to-target code puzzle. Child buttons report a value through buttonValue and
 * buttonPressed, which Update consumes once per press and adds to codeNumber. Reaching exactly
 * codeGoal powers the ring; overshooting or a non-positive value calls WrongCode. Green and red
 * lights pulse as feedback. After success, once robotArmControl.robotArmMode is off, activateRing
 * plays a timed sequence that raises and spins the ring and enables the power bridge, and
 * aelitaBridgeFlyingTrigger is activated.
 */
using UnityEngine;
using System.Collections;

public class ringPowerPuzzle : MonoBehaviour
{
    public bool ringEnabled = true;
    [HideInInspector]
    public int enableRing;
    public GameObject floatingRing;
    public GameObject dustParticles;
    public GameObject fallingDust;
    public GameObject energyRingParticles;
    public GameObject powerBridge;
    public GameObject powerBridgeParticles;
    public AudioClip powerUpAudio;
    public GameObject aelitaBridgeFlyingTrigger;
    bool ringEnergyActivated;
    int codeGoal = 23;
    [HideInInspector]
    public int codeNumber;
    [HideInInspector]
    public int buttonValue;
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

    public void  Start()
    {
        codeNumber = 0;
        ringActivated = false;
        greenLight =  transform.Find("greenLight");
        redLight =  transform.Find("redLight");
        aelitaBridgeFlyingTrigger.active = false;
    }
    
    public void  Update()
    {
        // When enableRing reaches 2 the ring is re-enabled and the value advances to 3, so this
        // runs only once.
        if (enableRing == 2)
        {
            ringEnabled = true;
            enableRing = 3;
        }
       if (!ringActivated && ringEnabled && buttonPressed == true )
       {
        // Clearing the flag first means each press adds its value exactly once.
        buttonPressed = false;
        if (buttonValue > 0)
        {
            // Pressing 10 then 13 gives 23 and succeeds; 10 then 15 gives 25, which exceeds 23 and
            // resets.
            codeNumber += buttonValue;
            if (codeNumber == codeGoal)
            {
               ringActivated = true;
               activateRingEnergy();
               redLight.gameObject.light.intensity = 0;
               fadeInRed = false;
               fadeOutRed = false;
               greenLight.gameObject.light.intensity = 0;
               fadeInGreen = true;
               fadeOutGreen = false;
            }
            else if (codeNumber > codeGoal)
                WrongCode();
            else
            {
                // A partial sum below the goal keeps the code, starts a green pulse and plays a
                // confirmation sound.
                redLight.gameObject.light.intensity = 0;
                fadeInRed = false;
                fadeOutRed = false;
                greenLight.gameObject.light.intensity = 0;
                fadeInGreen = true;
                fadeOutGreen = false;
                  audio.Play();
            }
        }
        else
            WrongCode();
       }
       // Each fade flag steps intensity by 1 per second up to 1 and back to 0, a pulse of about 2
       // s. It runs only while the puzzle is enabled and unsolved.
       if (!ringActivated && ringEnabled)
       {
        if (fadeInGreen == true && greenLight.gameObject.light.intensity < 1)
            greenLight.gameObject.light.intensity += Time.deltaTime;
        if (fadeInGreen == true && greenLight.gameObject.light.intensity >= 1)
        {
            fadeInGreen = false;
            fadeOutGreen = true;
        }
        if (fadeOutGreen == true && greenLight.gameObject.light.intensity > 0)
            greenLight.gameObject.light.intensity -= Time.deltaTime;
        if (fadeOutGreen == true && greenLight.gameObject.light.intensity <= 0)
            fadeOutGreen = false;
        if (fadeInRed == true && redLight.gameObject.light.intensity < 1)
            redLight.gameObject.light.intensity += Time.deltaTime;
        if (fadeInRed == true && redLight.gameObject.light.intensity >= 1)
        {
            fadeInRed = false;
            fadeOutRed = true;
        }
        if (fadeOutRed == true && redLight.gameObject.light.intensity > 0)
            redLight.gameObject.light.intensity -= Time.deltaTime;
        if (fadeOutRed == true && redLight.gameObject.light.intensity <= 0)
            fadeOutRed = false;
       }
       if (rotateRing)
         floatingRing.transform.Rotate(Vector3.right * Time.deltaTime * 10);
       // Activation waits until robot arm mode ends, and clearing the flag starts the sequence
       // once.
       if (ringEnergyActivated && !robotArmControl.robotArmMode)
       {
       ringEnergyActivated = false;
       StartCoroutine(activateRing());
           aelitaBridgeFlyingTrigger.active = true;
       }
    }
    
	/// <summary>
	/// Clears the sum, plays the failure sound, starts a red pulse, and resets each child named
	/// "ringPuzzleButton" so it can be pressed again.
	/// </summary>
	public virtual void  WrongCode() 
    {
        codeNumber = 0;
        transform.FindChild("failureSound").audio.Play();
        greenLight.gameObject.light.intensity = 0;
        fadeInGreen = false;
        fadeOutGreen = false;
        redLight.gameObject.light.intensity = 0;
        fadeInRed = true;
        fadeOutRed = false;
        for (int i=0;i<transform.childCount;i++)
        {
            if (transform.GetChild(i).gameObject.name == "ringPuzzleButton")
            (transform.GetChild(i).gameObject.GetComponent("ringPowerPuzzleButton") as ringPowerPuzzleButton).ResetButton();
        }
    }

	public virtual void  activateRingEnergy() 
    {
        // Disabling the ring makes buttons ignore presses and stops further light fades.
        ringEnabled = false;
		(energyRingParticles.GetComponent("ParticleSystem") as ParticleSystem).Play();
		AudioSource.PlayClipAtPoint (powerUpAudio, transform.position);
		FadeInOrOut.FadeAndLoadLevel(true, new Color(1,1,1,0.2f), 0.2f, 0);
		ringEnergyActivated = true;
    }
    
	/// <summary>
	/// Plays the ring sound, then after 2 s shakes the camera for 3 s and starts the float-up at
	/// 0.35 speed with rising dust. Falling dust starts 5 s later. After another 7 s the animation
	/// stops, the ring starts turning at 10° per second, and the bridge particles and collider
	/// switch on, about 14 s in total.
	/// </summary>
	public virtual IEnumerator activateRing() 
    {
        floatingRing.audio.Play();
        yield return new WaitForSeconds(2);
		cameraShake.shakeDuration = 3;
		cameraShake.doShake = true;
        floatingRing.animation["hugeRingFloatUp"].speed = 0.35f;
        floatingRing.animation.Play("hugeRingFloatUp");
        (dustParticles.GetComponent("ParticleSystem") as ParticleSystem).Play();
        yield return new WaitForSeconds(5);
        (fallingDust.GetComponent("ParticleSystem") as ParticleSystem).Play();
        yield return new WaitForSeconds(7);
        floatingRing.animation.Stop();
        rotateRing = true;
        floatingRing.transform.Find("ringLoopSound").gameObject.audio.Play();
        (powerBridgeParticles.GetComponent("ParticleSystem") as ParticleSystem).Play();
        powerBridge.collider.enabled = true;       
    }
}
