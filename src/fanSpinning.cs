/*
 * Spins the object about its local X axis at fanSpeed degrees per second until a "Pushable"
 * collider enters its trigger while canReceiveDamage is set. That sets shutDown, which Update
 * turns into a single doShutDown run plus a spin-down phase. During spin-down, speed and volume
 * drop until both reach zero, and then this component is removed. doShutDown makes the collider
 * solid, deactivates the deathWall and helperWall children, and after 0.3 s fires explosion
 * particles, stops the sparks and darkens the danger light.
 */
using UnityEngine;
using System.Collections;

public class fanSpinning : MonoBehaviour
{
    public float fanSpeed = 400;
    float origSpeed;
    public bool canReceiveDamage = true;
    bool shutDown;
    bool shuttingDown;
    Transform deathWall;
    Transform helperWall;
    public AudioClip fanShutdownSound;
    public Transform explosion;
    public Transform sparks;
    public Transform dangerLight;

    public void  Start()
    {
        origSpeed = fanSpeed;
        deathWall = transform.Find("deathWall");
        helperWall = transform.Find("helperWall");
    }
    
	public void  Update()
    {
        transform.Rotate(Vector3.right * fanSpeed * Time.deltaTime);
        if (shuttingDown)
        {
            // Speed falls by half its original value per second, so 400 takes about 2 s. The snap
            // to 0 below 2 gives the exact zero that the destroy check needs.
            if (fanSpeed > 2)
                fanSpeed -= origSpeed * 0.5f * Time.deltaTime;
            else
                fanSpeed = 0;
            // Volume falls by 1 per second and snaps to 0 below 0.05 for the same reason.
            if (audio.volume > 0.05f)
                audio.volume -= 1 * Time.deltaTime;
            else
                audio.volume = 0;
            if (fanSpeed == 0 && audio.volume == 0)
                Destroy(this);
        }
        if (shutDown)
        {
            StartCoroutine(doShutDown());
            // Clearing shutDown in the same frame starts the coroutine once, and shuttingDown
            // makes OnTriggerEnter ignore further pushes.
            shutDown = false;
            shuttingDown = true;
        }
    }
    
    
	public void  OnTriggerEnter(Collider other) {
    if (canReceiveDamage && other.gameObject.tag == "Pushable" && !shuttingDown)
        shutDown = true;
	}
    
	public virtual IEnumerator doShutDown() 
    {
		// Turning off isTrigger makes the stopped fan physically block objects.
		transform.collider.isTrigger = false;
		deathWall.gameObject.active = false;
		helperWall.gameObject.active = false;
        if (fanShutdownSound)
            AudioSource.PlayClipAtPoint(fanShutdownSound, transform.position);
        yield return new WaitForSeconds(0.3f);
        if (explosion)
        {
            for (int i = 0; i < explosion.childCount; i++)
                explosion.GetChild(i).particleEmitter.emit = true;     
        }
        if (sparks)
            sparks.particleSystem.Stop();
    
        if (dangerLight)
        {
            (dangerLight.GetComponent("flickerLight") as flickerLight).enabled = false;
            dangerLight.light.intensity = 0;
        }
    }
}
