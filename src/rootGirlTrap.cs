/*
 * Springs a trap when the player enters. Start speeds up the assemble clip by 10% and makes two
 * other clips loop. The first trigger entry destroys the collider so the trap cannot re-fire,
 * plays the sound and the assemble clip, and switches on the dust emitter 3.8 s later.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class rootGirlTrap : MonoBehaviour
{
    private Transform dustParticles;

    public void Start()
    {
        dustParticles = gameObject.transform.Find( "DustParticles" );
        gameObject.transform.gameObject.animation[ "RootGirlAssembleFast" ].speed = 1.1f;
        gameObject.transform.gameObject.animation[ "RootGirlComeSlowly" ].wrapMode = WrapMode.Loop;
        gameObject.transform.gameObject.animation[ "RootGirlStanding" ].wrapMode = WrapMode.Loop;
    }

    public void Update(){}

    public void OnTriggerEnter( Collider other )
    {
        if ( other.gameObject.name == "Player" ) StartCoroutine( rootGirlTransform() );
    }

    public IEnumerator rootGirlTransform()
    {
        Destroy( collider );
        audio.Play();
        gameObject.animation.Play( "RootGirlAssembleFast" );

        yield return new WaitForSeconds( 3.8f );
        dustParticles.gameObject.particleEmitter.emit = true;
    }
}
