/*
 * When glowRock enters, this raises enableRing by one on the ringPowerPuzzle component of the
 * assigned panel, plays feedback effects and lights the optional panel light.
 */
using UnityEngine;


[System.Serializable]
public class ringGlowRockTrigger : MonoBehaviour
{	
	public UnityEngine.GameObject panelToActivate;
	public UnityEngine.GameObject panelLight;
	
	public virtual void  OnTriggerEnter ( Collider other  )
    {
        if (other.gameObject.name == "glowRock")
        {
            (panelToActivate.GetComponent("ringPowerPuzzle") as ringPowerPuzzle).enableRing = (panelToActivate.GetComponent("ringPowerPuzzle") as ringPowerPuzzle).enableRing + 1;

            audio.Play();

            Transform trans = transform.parent.transform.Find("powerParticles");
            (trans.GetComponent("ParticleEmitter") as ParticleEmitter).emit = true;
            
            if(panelLight != null)
            {
            	panelLight.light.intensity = 1.25F;
            }
            // Removing the component keeps one trigger from adding to the count twice.
            Destroy(this);
        }
    }
}
