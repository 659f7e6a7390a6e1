/*
 * Runs a one-time scene when the player enters the trigger. startEvent1 plays sound and music,
 * freezes and places the player, turns on camera post effects and takes the camera rig off its
 * controllers. LateUpdate then counts time from event1Time and at 31 seconds starts endEvent1,
 * which gives back control and removes this component. event1Enabled blocks a second start.
 * endingNow blocks a second end, because LateUpdate runs every frame past 31 s while the first
 * endEvent1 is still waiting on its fade.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class cutsceneDiscoverSkeleton : MonoBehaviour
{
    private GameObject mcCamera;
    private GameObject camera2;
    private GameObject player;

    public Transform cameraWaypoint;
    public Transform cameraWaypoint2;
    public Transform cameraWaypoint3;
    public Transform cameraWaypoint4;
    public Transform cameraWaypoint5;
    public Transform cameraWaypoint6;
    public Transform playerWaypoint;
    public GameObject logFile;
    public GameObject cutsceneMusic;

    private float slewSpeed = 1.0f;
    private float event1Time;
    private bool event1Active = false;
    private bool event1Enabled = true;
    private int stage = 0;
    private Vector3 lookTarget;
    private bool endingNow;

    public void Start()
    {
        mcCamera = GameObject.Find( "/MasterCameraRig" );
        camera2 = GameObject.Find( "/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera" );
        player = GameObject.Find( "/Player" );
    }

    public void LateUpdate()
    {
        if ( event1Active )
        {
            // Stages advance at 12, 22, 24, 25 and 27 seconds, each only from the one before. The
            // checks run in order within one call, so a frame that crosses several thresholds
            // passes through all of them at once.
            if ( Time.time > (event1Time + 12) )
            {
                if ( stage == 0 ) stage = 1;
            }

            if ( Time.time > (event1Time + 22) )
            {
                if ( stage == 1 ) stage = 2;
            }

            if ( Time.time > (event1Time + 24) )
            {
                if ( stage == 2 ) stage = 3;
            }

            if ( Time.time > (event1Time + 25) )
            {
                if ( stage == 3 ) stage = 4;
            }

            if ( Time.time > (event1Time + 27) )
            {
                if ( stage == 4 ) stage = 5;
            }

            if ( Time.time > (event1Time + 31) )
            {
                // Without endingNow, every frame after 31 s would start another endEvent1
                // coroutine.
                if ( !endingNow ) StartCoroutine( endEvent1() );
            }
        }
    }

    public IEnumerator startEvent1()
    {
        audio.Play();
        cutsceneMusic.audio.Play();

        // This is cleared before the first yield, so entering the trigger again during the fade
        // cannot restart the scene.
        event1Enabled = false;

        ((LPThirdPersonController)player.GetComponent( "LPThirdPersonController" )).Frozen = true;
        player.animation.Play( "Standing" );
        GameObject.Find( "BootDust" ).particleEmitter.emit = false;

        FadeInOrOut.FadeAndLoadLevel( false, Color.black, 0.5f, 0 );
        yield return new WaitForSeconds( 0.5f );
        if ( GameObject.Find( "/FadeInOut" ) ) Destroy( GameObject.Find( "/FadeInOut" ) );

        FadeInOrOut.FadeAndLoadLevel( true, Color.black, 1.5f, 0 );

        // The 31-second timeline is measured from here, after the 0.5 s fade-out, not from the
        // trigger entry.
        event1Active = true;
        event1Time = Time.time;

        ((Behaviour)camera2.GetComponent( "SunShafts" )).enabled = true;
        ((Behaviour)camera2.GetComponent( "SSAOEffect" )).enabled = true;
        ((BloomAndLensFlares)camera2.GetComponent( "BloomAndLensFlares" )).bloomIntensity = 3.0f;

        ((Behaviour)mcCamera.GetComponent( "MasterCamera" )).enabled = false;
        ((Behaviour)mcCamera.GetComponent( "MCScroll" )).enabled = false;

        // The player is repositioned while the screen is still black from the fade-out.
        player.transform.position = playerWaypoint.position;
        player.transform.rotation = Quaternion.Euler(0,78,0);

        camera2.camera.fieldOfView = 40;
    }

    public IEnumerator endEvent1()
    {
        // This is set before the first yield so LateUpdate's next frames see it at once.
        endingNow = true;
        FadeInOrOut.FadeAndLoadLevel( false, Color.black, 0.5f, 0 );
        yield return new WaitForSeconds( 0.5f );
        if ( GameObject.Find( "/FadeInOut" ) ) Destroy( GameObject.Find( "/FadeInOut" ) );

        // Control is returned as soon as the fade-in starts, without waiting for it to finish.
        FadeInOrOut.FadeAndLoadLevel( true, Color.black, 1.5f, 0 );
        ((LPThirdPersonController)player.GetComponent( "LPThirdPersonController" )).Frozen = false;
        ((LPThirdPersonController)player.GetComponent( "LPThirdPersonController" )).moveDirection = player.transform.TransformDirection( Vector3.forward );
        ((Behaviour)mcCamera.GetComponent( "MasterCamera" )).enabled = true;
        ((Behaviour)mcCamera.GetComponent( "MCScroll" )).enabled = true;
        event1Active = false;
        // Only this component is destroyed; with it gone, its OnTriggerEnter and LateUpdate no
        // longer run.
        Destroy( this );
    }

    public void OnTriggerEnter( Collider other )
    {
        if ( other.gameObject.name == "Player" && event1Enabled ) StartCoroutine( startEvent1() );
    }
}
