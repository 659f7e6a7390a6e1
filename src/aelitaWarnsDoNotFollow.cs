/*
 * Plays a scripted scene when the player enters the trigger, or at Start when testOnStart is set.
 * It fades to black, freezes the player, takes the camera rig away from its usual controllers and
 * hands it back after a timed run. The aelitaWarning coroutine drives the timeline with waits.
 * LateUpdate moves the rig each frame during the opening stage. The two share event1Active,
 * event1Time and stage, and LateUpdate does nothing until the coroutine sets event1Active.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class aelitaWarnsDoNotFollow : MonoBehaviour
{
    private GameObject player;
    private GameObject mcCamera;
    private GameObject camera1;
    private GameObject rotationObject;
    private GameObject scroller;
    private GameObject aelita;

    public Transform targetMusic;
    public Transform cameraWaypoint;
    public Transform cameraWaypoint2;
    public Transform cameraWaypoint3;
    public Transform playerWaypoint;

    private float slewSpeed = 1.0f;
    private float event1Time;
    private bool event1Active = false;
    private bool event1Enabled = true;
    private int stage = 0;
    private bool endingNow;
    public bool testOnStart;

    public void Start()
    {
        player = GameObject.Find( "/Player" );
        mcCamera = GameObject.Find( "/MasterCameraRig" );
        camera1 = GameObject.Find( "/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera" );
        rotationObject = GameObject.Find( "/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint" );
        scroller = GameObject.Find( "/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller" );
        aelita = GameObject.Find( "/Aelita" );

        // With testOnStart set, the coroutine also skips moving the player to playerWaypoint, so
        // the scene plays from where the player already stands.
        if ( testOnStart ) StartCoroutine( aelitaWarning() );
    }

    public void LateUpdate()
    {
        if ( event1Active )
        {
            if ( stage == 0 )
            {
                // MoveTowards with a step of Time.deltaTime moves the waypoint at most one unit
                // per second toward the player. At 60 fps that is about 0.017 units a frame. It
                // moves the waypoint Transform itself, so its scene position stays changed
                // afterwards.
                cameraWaypoint.position = Vector3.MoveTowards( cameraWaypoint.position, player.transform.position, Time.deltaTime );
                mcCamera.transform.position = cameraWaypoint.position;
                mcCamera.transform.LookAt( player.transform.position );
            }

            // Six seconds after event1Time the rig cuts once to the second waypoint, aimed at the
            // third. Setting stage to 1 stops both the glide above and this cut from running
            // again.
            if ( Time.time > (event1Time + 6) && stage == 0 )
            {
                mcCamera.transform.position = cameraWaypoint2.position;
                mcCamera.transform.LookAt( cameraWaypoint3.position );
                camera1.camera.fieldOfView = 70;
                stage = 1;
            }

            // Stage 1 has no per-frame movement, so at 20 seconds this only clears the flag. The
            // coroutine already restores the camera about 12 seconds after event1Time (7 + 2 + 2.5
            // + 0.5).
            if ( Time.time > (event1Time + 20) && stage == 1 ) event1Active = false;
        }
    }

    public void OnTriggerEnter( Collider other )
    {
        // A second run is blocked only because aelitaWarning destroys the collider as its first
        // step.
        if ( other.gameObject.name == "Player" ) StartCoroutine( aelitaWarning() );
    }

    public IEnumerator aelitaWarning()
    {
        Destroy( collider );
        // The 0.5 s wait matches the 0.5 passed to this fade, so the camera and player jumps below
        // happen while the screen is dark.
        FadeInOrOut.FadeAndLoadLevel( false, Color.black, 0.5f, 0 );
        yield return new WaitForSeconds( 0.5f );

        ((LPThirdPersonController)player.GetComponent( "LPThirdPersonController" )).Frozen = true;
        player.animation.Play( "Standing" );
        GameObject.Find( "BootDust" ).particleEmitter.emit = false;

        // Removes any /FadeInOut object left over before another fade is started.
        if ( GameObject.Find( "/FadeInOut" ) ) Destroy( GameObject.Find( "/FadeInOut" ) );

        ((Behaviour)mcCamera.GetComponent( "MasterCamera" )).enabled = false;
        ((Behaviour)mcCamera.GetComponent( "MCScroll" )).enabled = false;

        // These are the rig's starting values for the scene: the first waypoint, rotation point
        // zeroed, scroller at local z -5 and FOV 50. LateUpdate takes over from here.
        mcCamera.transform.position = cameraWaypoint.position;
        rotationObject.transform.localRotation = Quaternion.Euler( Vector3.zero );
        scroller.transform.localPosition = new Vector3( scroller.transform.localPosition.x, scroller.transform.localPosition.y, -5 );
        camera1.camera.fieldOfView = 50;

        if ( !testOnStart ) player.transform.position = playerWaypoint.position;
        player.transform.rotation = Quaternion.Euler(0,338,0);

        event1Active = true;
        event1Enabled = false;
        // event1Time is set before the 7 s wait, so the camera cut at 6 s lands just before
        // Aelita's AI coroutine starts at 7 s.
        event1Time = Time.time;

        FadeInOrOut.FadeAndLoadLevel( true, Color.black, 1.5f, 0 );
        yield return new WaitForSeconds( 7 );

        AI aelitaAI = (AI)aelita.GetComponent( "AI" );
        // The coroutine is started on the AI component, so it runs on Aelita's object alongside
        // this one.
        aelitaAI.StartCoroutine( aelitaAI.TellPlayerDontFollow( 5f, "Run" ) );
        yield return new WaitForSeconds( 2 );

        // targetMusic is optional; without it the music step is skipped.
        if ( targetMusic ) ((playMusic)targetMusic.GetComponent( "playMusic" )).playFromRemote = true;
        yield return new WaitForSeconds( 2.5f );

        FadeInOrOut.FadeAndLoadLevel( false, Color.black, 0.5f, 0 );
        yield return new WaitForSeconds( 0.5f );

        if ( GameObject.Find( "/FadeInOut" ) ) Destroy( GameObject.Find( "/FadeInOut" ) );

        ((LPThirdPersonController)player.GetComponent( "LPThirdPersonController" )).Frozen = false;
        ((LPThirdPersonController)player.GetComponent( "LPThirdPersonController" )).moveDirection = player.transform.TransformDirection( Vector3.forward );

        // This restores the follow camera behind the player: yaw zeroed, FOV 60, scroller back at
        // z -5 and preferredDistance 8, with vRotation copied from the rotation point's current x
        // angle.
        mcCamera.transform.position = player.transform.position;
        mcCamera.transform.localEulerAngles = new Vector3(0,0,0);
        camera1.camera.fieldOfView = 60;
        scroller.transform.localPosition = new Vector3( scroller.transform.localPosition.x, scroller.transform.localPosition.y, -5 );
        ((MasterCamera)mcCamera.GetComponent( "MasterCamera" )).enabled = true;
        ((MasterCamera)mcCamera.GetComponent( "MasterCamera" )).hRotation = 0;
        ((MasterCamera)mcCamera.GetComponent( "MasterCamera" )).vRotation = rotationObject.transform.eulerAngles.x;
        ((MasterCamera)mcCamera.GetComponent( "MasterCamera" )).preferredDistance = 8;
        ((Behaviour)mcCamera.GetComponent( "MCScroll" )).enabled = true;

        FadeInOrOut.FadeAndLoadLevel( true, Color.black, 1.5f, 0 );
        yield return new WaitForSeconds( 2 );

        // A second, faint white fade (alpha 0.2) follows the black fade-in.
        FadeInOrOut.FadeAndLoadLevel( true, new Color( 1, 1, 1, 0.2f ), 0.5f, 0 );
        yield return new WaitForSeconds( 8 );

        // This object's own AudioSource plays about 8 s after control is handed back.
        audio.Play();
    }
}
