/*
 * Arms the bomb once it has a Rigidbody and its blastRadius child reports a target. After ten
 * seconds it explodes: it hides itself, emits particles, kills the player if inside, and tells the
 * blast radius to blow the target apart. It shares state with bombBlastRadius, which sets
 * playerInBlast and blastTarget, while this component sets that one's blastObjects.
 */
using UnityEngine;
using System.Collections;

public class bomb : MonoBehaviour
{
    Transform redLight;
    Transform redLightGlow;
    Transform explosionParticles;
    Transform blastRadius;
    bool exploding;
    GameObject player;
    [HideInInspector]
    public bool playerInBlast;
    public AudioClip explosionSound;
	public float explosiveBlastPower = 10;

    public void  Start()
    {
        player =  GameObject.Find("/Player");
        explosionParticles =  transform.Find("bombBlast");
        redLight =  transform.Find("redLight");
        redLightGlow =  transform.Find("redLightGlow");
        blastRadius =  transform.Find("blastRadius");
    }
    
	public void  Update()
    {
        // The exploding flag is set right after the coroutine starts, so Update launches the
        // countdown only once.
        if (transform.rigidbody && !exploding && (blastRadius.GetComponent("bombBlastRadius") as bombBlastRadius).blastTarget != null)
        {
            StartCoroutine(doExplosion());
            exploding = true;
        }
    }
    
	public virtual IEnumerator doExplosion() 
	{	
	    audio.Play();
	    redLight.light.enabled = true;
	    redLightGlow.light.enabled = true;
	    yield return new WaitForSeconds(10);
	    transform.renderer.enabled = false;
	    Destroy(transform.rigidbody);
		Destroy(transform.collider);
	    redLight.gameObject.active = false;
	    redLightGlow.gameObject.active = false;
	    if (explosionParticles != null)
	    	for (int i=0;i<explosionParticles.childCount;i++)
				explosionParticles.GetChild(i).particleEmitter.emit = true;

	    // playerInBlast is read after the 10 s wait, so it reflects where the player stands at
	    // detonation rather than when the bomb was armed.
	    if (playerInBlast)
	    {
	        (player.GetComponent("characterDamage") as characterDamage).explosiveBlast = explosiveBlastPower;
	        (player.GetComponent("characterDamage") as characterDamage).hitPoints = 0;
	        logTracker.deathByBomb = true;
	    }
	    (blastRadius.GetComponent("bombBlastRadius") as bombBlastRadius).blastObjects = true;
	}
}
