/*
 * Plays a one-time scene in which the player gets a robot arm. GiveArm fades out, freezes and
 * places the player, and parks the camera rig at a waypoint. While event1Active is true,
 * LateUpdate glides the rig toward a second waypoint, aimed at a third. About five seconds later
 * GiveArm fades out again and puts back the camera settings it saved in origLocationPoint and
 * origNearClip. It then removes the pickup object and the collider, switches on the arm renderers
 * under the player, unfreezes the player and sets the inventory flag and alert.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class cutsceneRobotArm : MonoBehaviour
{
    private GameObject player;
    private GameObject mcCamera;
    private GameObject camera1;
    private GameObject rotationObject;
    private GameObject scroller;
    private GameObject locationAdjustment;
    private float origNearClip;
    private Vector3 origLocationPoint;

    public Transform cameraWaypoint;
    public Transform cameraWaypoint2;
    public Transform cameraWaypoint3;
    public Transform playerWaypoint;
    public GameObject robotArmObject;
    private GameObject armAnimated;
    private Renderer[] propRenderers;

    private float event1Time;
    private bool event1Active = false;
    private bool event1Enabled = true;
    private float stage = 0;

    public void Start()
    {
        player = GameObject.Find( "/Player" );
        mcCamera = GameObject.Find( "/MasterCameraRig" );
        camera1 = GameObject.Find( "/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera" );
        rotationObject = GameObject.Find( "/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint" );
        scroller = GameObject.Find( "/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller" );
        // Without a leading slash, Find matches an object of that name anywhere in the hierarchy.
        locationAdjustment = GameObject.Find( "MC.LocationAdjustment" );

        armAnimated = GameObject.Find( "/Player/Armature_001/master/spine_base/robotArmAnimated" );
        // The renderers are collected once at Start so GiveArm can switch them all on at the end.
        // This needs the armAnimated object to exist when Start runs.
        propRenderers = armAnimated.GetComponentsInChildren< Renderer >();
    }

    public void LateUpdate()
    {
        if ( event1Active )
        {
            if ( stage == 0 )
            {
                // t = deltaTime × 0.35 takes a fixed fraction of the remaining gap each frame, so
                // the glide slows down and never quite arrives. At 60 fps t ≈ 0.0058, and over the
                // 5 s hold it covers about 83% of the distance. Vector3.Slerp treats both
                // positions as vectors from the world origin, so the path arcs around the origin.
                // The waypoint Transform itself is moved.
                cameraWaypoint.position = Vector3.Slerp( cameraWaypoint.position, cameraWaypoint2.position, Time.deltaTime*0.35f );
                mcCamera.transform.position = cameraWaypoint.position;
                mcCamera.transform.LookAt( cameraWaypoint3.position );
            }
        }
    }

    public void OnTriggerEnter( Collider other )
    {
        if ( other.gameObject.name == "Player" && event1Enabled ) StartCoroutine( GiveArm() );
    }

    public IEnumerator GiveArm()
    {
        // This is cleared before the first yield, so a second trigger entry during the fade cannot
        // start GiveArm again.
        event1Enabled = false;
        FadeInOrOut.FadeAndLoadLevel( false, Color.black, 0.5f, 0 );
        yield return new WaitForSeconds( 0.5f );

        event1Active = true;
        event1Time = Time.time;

        ((LPThirdPersonController)player.GetComponent( "LPThirdPersonController" )).Frozen = true;
        player.animation.Play( "Standing" );
        GameObject.Find( "BootDust" ).particleEmitter.emit = false;

        player.transform.position = playerWaypoint.position;
        player.transform.rotation = Quaternion.Euler(0,270,0);

        // The local position is saved before its y is zeroed, and restored at the end of the
        // scene.
        origLocationPoint = locationAdjustment.transform.localPosition;
        locationAdjustment.transform.localPosition = new Vector3( locationAdjustment.transform.localPosition.x, 0, locationAdjustment.transform.localPosition.z );
        // The near clip plane is lowered to 0.1 for the scene, and the old value is put back
        // before the controllers resume.
        origNearClip = camera1.camera.nearClipPlane;
        camera1.camera.nearClipPlane = 0.1f;

        ((Behaviour)mcCamera.GetComponent( "MasterCamera" )).enabled = false;
        ((Behaviour)mcCamera.GetComponent( "MCScroll" )).enabled = false;

        mcCamera.transform.position = cameraWaypoint.position;
        rotationObject.transform.localRotation = Quaternion.Euler( Vector3.zero );
        // The scroller goes to z 0 here but is set back to a fixed -5 at the end, not to a saved
        // value.
        scroller.transform.localPosition = new Vector3( scroller.transform.localPosition.x, scroller.transform.localPosition.y, 0 );

        if ( GameObject.Find( "/FadeInOut" ) ) Destroy( GameObject.Find( "/FadeInOut" ) );
        FadeInOrOut.FadeAndLoadLevel( true, Color.black, 1.5f, 0 );
        yield return new WaitForSeconds(5);

        FadeInOrOut.FadeAndLoadLevel( false, Color.black, 0.5f, 0 );
        yield return new WaitForSeconds( 0.5f );

        // event1Active is cleared before the rig is reset, so LateUpdate does not overwrite the
        // new position.
        event1Active = false;
        if ( GameObject.Find( "/FadeInOut" ) ) Destroy( GameObject.Find( "/FadeInOut" ) );

        mcCamera.transform.position = player.transform.position;
        // The restored rig faces yaw 199 around the player.
        mcCamera.transform.localEulerAngles = new Vector3(0,199,0);
        camera1.camera.fieldOfView = 60;
        locationAdjustment.transform.localPosition = origLocationPoint;
        camera1.camera.nearClipPlane = origNearClip;
        scroller.transform.localPosition = new Vector3( scroller.transform.localPosition.x, scroller.transform.localPosition.y, -5 );
        ((MasterCamera)mcCamera.GetComponent( "MasterCamera" )).enabled = true;
        ((MasterCamera)mcCamera.GetComponent( "MasterCamera" )).hRotation = 0;
        ((MasterCamera)mcCamera.GetComponent( "MasterCamera" )).vRotation = rotationObject.transform.eulerAngles.x;
        ((MasterCamera)mcCamera.GetComponent( "MasterCamera" )).preferredDistance = 8;
        ((Behaviour)mcCamera.GetComponent( "MCScroll" )).enabled = true;

        // The arm swap happens while the screen is dark. event1Enabled already keeps the trigger
        // from starting another run; destroying the collider removes it for good.
        Destroy( robotArmObject );
        Destroy( collider );
        // The arm carried by the player appears in the same dark frame in which robotArmObject is
        // destroyed.
        foreach ( Renderer propRenderer in propRenderers ) propRenderer.enabled = true;

        FadeInOrOut.FadeAndLoadLevel( true, Color.black, 1.5f, 0 );
        // The 1.6 s wait is just longer than the 1.5 s fade-in, so the player is unfrozen once the
        // screen is clear.
        yield return new WaitForSeconds( 1.6f );

        ((LPThirdPersonController)player.GetComponent( "LPThirdPersonController" )).Frozen = false;
        ((LPThirdPersonController)player.GetComponent( "LPThirdPersonController" )).moveDirection = player.transform.TransformDirection( Vector3.forward );
        FadeInOrOut.FadeAndLoadLevel( true, new Color( 1, 1, 1, 0.2f ), 0.5f, 0 );

        // inventory and alertMsg are set through their class names, after control has been
        // returned.
        inventory.hasArm = true;
        alertMsg.alertMessage = Language.Get( "robotarm_acquired", "alerts" );
        alertMsg.showAlert = true;
    }
}
