/*
 * Plays an escape cutscene when the object named Player enters this trigger. The startCutscene
 * coroutine freezes the player, poses both characters and turns off the camera rig's usual
 * controller scripts. It then steps a shared stage value through a timed series of shots, fades
 * and music. While event1Active is set, LateUpdate reads stage each frame and moves the rig for
 * the current shot. The coroutine clears event1Active before its last wait, then loads the
 * nightfall or startOver level depending on returnToMenu.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class cutsceneAelitaEscapes : MonoBehaviour
{

    private GameObject player;			//Player
    private GameObject mcCamera;        //Camera Rig
    private GameObject camera1;			//Image Effects Holder Thingymajig
    private GameObject rotationObject;			//Camera rotation point
    private GameObject scroller;			//Camera scroller
    private GameObject locationAdjustment;			//Camera location adjustment
    /// <summary>
    /// Saved in startCutscene just before the near clip plane is set to 0.1 for close shots.
    /// </summary>
    private float origNearClip;         //Obj to hold the original camera1 near clip point
    /// <summary>
    /// Saved in startCutscene before the rig's height offset is zeroed.
    /// </summary>
    private Vector3 origLocationPoint;	//Holds the orig height of location adjust item
    private GameObject aelita;          //Aelita

    public AudioClip targetMusic;       //The music for the cutscene

    /// <summary>
    /// cameraWaypoint and cameraWaypoint6 are themselves moved while their shots run, so the camera
    /// follows the markers. cameraWaypoint3, 5 and 7 serve as look or move targets.
    /// </summary>
    public Transform cameraWaypoint;
    public Transform cameraWaypoint2;
    public Transform cameraWaypoint3;
    public Transform cameraWaypoint4;
    public Transform cameraWaypoint5;
    public Transform cameraWaypoint6;
    public Transform cameraWaypoint7;

    public Transform playerWaypoint;
    public Transform aelitaWaypoint;

    public Transform sun;

    //Speed of cam slewing to prop location			
    private float slewSpeed = 1;
    //Time for beginning of first event
    private float event1Time;
    //Is the first event active
    private bool event1Active;
    //Is the first event enabled
    private bool event1Enabled = true;

    /// <summary>
    /// Set only by startCutscene (0, then 1, 2, 3) and read by LateUpdate. It is a float but only
    /// ever holds whole numbers, so the == tests match.
    /// </summary>
    private float stage;

    private bool endingNow;

    private Transform lookTarget;

    public bool returnToMenu;


    /// <summary>
    /// Resolves the rig parts by absolute hierarchy path once, before the trigger can fire;
    /// locationAdjustment is found by bare name.
    /// </summary>
    public void Start()
    {
        player = GameObject.Find("/Player");
        mcCamera = GameObject.Find("/MasterCameraRig");
        camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
        rotationObject = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint");
        scroller = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller");
        aelita = GameObject.Find("/Aelita");
        locationAdjustment = GameObject.Find("MC.LocationAdjustment");
    }

    /// <summary>
    /// Runs after every Update, so the positions written here are the ones the camera renders with
    /// for that frame.
    /// </summary>
    public void LateUpdate()
    {
        if (event1Active == true)
        {
            if (stage == 0)
            {
                // Moves the marker down its own up axis at 0.25 units per second and drags the rig
                // with it, giving a slow descending shot aimed at cameraWaypoint3.
                cameraWaypoint.transform.Translate(Vector3.up * Time.deltaTime * -0.25f);
                mcCamera.transform.position = cameraWaypoint.transform.position;
                mcCamera.transform.LookAt(cameraWaypoint3.transform.position);
            }

            if (stage == 1)
            {

            }

            if (stage == 2)
            {

                // Adds a small random shake on each axis, at most 0.08 times the frame time: about
                // 0.0013 units at 60 frames per second.
                mcCamera.transform.position = new Vector3(mcCamera.transform.position.x + UnityEngine.Random.Range(-0.08f, 0.08f) * Time.deltaTime, mcCamera.transform.position.y, mcCamera.transform.position.z);
                mcCamera.transform.position = new Vector3(mcCamera.transform.position.x, mcCamera.transform.position.y + UnityEngine.Random.Range(-0.08f, 0.08f) * Time.deltaTime, mcCamera.transform.position.z);
                mcCamera.transform.position = new Vector3(mcCamera.transform.position.x, mcCamera.transform.position.y, mcCamera.transform.position.z + UnityEngine.Random.Range(-0.08f, 0.08f) * Time.deltaTime);
            }

            if (stage == 3)
            {
                // Slerp by Time.deltaTime * 0.35 moves the marker a fraction of the remaining way
                // each frame (about 0.6% at 60 fps), so the camera eases toward cameraWaypoint7
                // and slows as it nears it.
                cameraWaypoint6.transform.position = Vector3.Slerp(cameraWaypoint6.transform.position, cameraWaypoint7.transform.position, Time.deltaTime * 0.35f);
                mcCamera.transform.position = cameraWaypoint6.transform.position;
            }
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        // event1Enabled is cleared at the start of the coroutine, so the cutscene starts at most
        // once per loaded level.
        if (other.gameObject.name == "Player" && event1Enabled)
        {
            StartCoroutine(startCutscene());
        }
    }

    public IEnumerator startCutscene()
    {
        event1Enabled = false;
        // Fades to black over 0.5 s; the matching wait lets the screen go dark before the player
        // and camera are moved.
        FadeInOrOut.FadeAndLoadLevel(false, Color.black, 0.5f, 0);

        yield return new WaitForSeconds(0.5f);

        event1Active = true;
        event1Time = Time.time;

        (player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = true;

        player.animation.Play("Standing");

        GameObject.Find("BootDust").particleEmitter.emit = false;

        player.transform.position = playerWaypoint.transform.position;
        player.transform.rotation = Quaternion.Euler(0, 202, 0);

        aelita.transform.position = aelitaWaypoint.transform.position;
        aelita.transform.rotation = Quaternion.Euler(0, 199, 0);
        (aelita.GetComponent("AI") as AI).standPlain = true;

        origLocationPoint = locationAdjustment.transform.localPosition;

        Vector3 pos = locationAdjustment.transform.localPosition;
        pos.y = 0;
        locationAdjustment.transform.localPosition = pos;

        origNearClip = camera1.camera.nearClipPlane;
        camera1.camera.nearClipPlane = 0.1f;

        (mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = false;
        (mcCamera.GetComponent("MCScroll") as MCScroll).enabled = false;

        // The rig is placed while its controller scripts are off, so nothing overwrites the shot.
        // The rotation point and scroller are zeroed so the camera sits on the rig origin.
        mcCamera.transform.position = cameraWaypoint.transform.position;
        rotationObject.transform.localRotation = Quaternion.Euler(Vector3.zero);

        Vector3 scrollerPos = scroller.transform.localPosition;
        scrollerPos.z = 0;
        scroller.transform.localPosition = scrollerPos;

        // Removes the fade object left from the fade-out before the 1.5 s fade-in starts.
        if (GameObject.Find("/FadeInOut"))
        {
            Destroy(GameObject.Find("/FadeInOut"));
        }

        FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.5f, 0);

        yield return new WaitForSeconds(0.5f);

        // ClampForever holds the last frame of the leap instead of looping or snapping back.
        aelita.animation["AelitaLeapingOff"].wrapMode = WrapMode.ClampForever;

        aelita.animation.Play("AelitaLeapingOff");

        yield return new WaitForSeconds(0.5f);

        if (targetMusic)
        {
            AudioSource.PlayClipAtPoint(targetMusic, transform.position);
        }

        yield return new WaitForSeconds(2.5f);

        // About 4 s after the trigger (0.5 s fade, then waits of 0.5, 0.5 and 2.5 s), the camera
        // cuts to a fixed shot; stage 2 follows 2.35 s later.
        stage = 1;

        mcCamera.transform.position = cameraWaypoint4.transform.position;
        mcCamera.transform.LookAt(cameraWaypoint5.transform.position);

        yield return new WaitForSeconds(2.35f);

        stage = 2;
        mcCamera.transform.position = cameraWaypoint6.transform.position;
        mcCamera.transform.LookAt(aelita.transform.position);

        yield return new WaitForSeconds(1.6f);

        // Three 0.07 s white fades at 0.2 alpha, spaced 0.1 s apart, give a flashing effect before
        // the final shot.
        FadeInOrOut.FadeAndLoadLevel(true, new Color(1, 1, 1, 0.2f), 0.07f, 0);

        yield return new WaitForSeconds(0.1f);

        FadeInOrOut.FadeAndLoadLevel(true, new Color(1, 1, 1, 0.2f), 0.07f, 0);

        yield return new WaitForSeconds(0.1f);

        FadeInOrOut.FadeAndLoadLevel(true, new Color(1, 1, 1, 0.2f), 0.07f, 0);

        yield return new WaitForSeconds(0.1f);

        stage = 3;

        mcCamera.transform.LookAt(cameraWaypoint7.transform.position);

        yield return new WaitForSeconds(2);

        FadeInOrOut.FadeAndLoadLevel(false, Color.black, 1, 0);

        yield return new WaitForSeconds(1);

        // Clearing event1Active stops LateUpdate from moving the camera during the 4 s black hold.
        // The level change comes about 15.25 s after the trigger.
        event1Active = false;

        yield return new WaitForSeconds(4);

        if (returnToMenu == false)
        {
            Application.LoadLevel("nightfall");
        }

        else
        {
            Application.LoadLevel("startOver");
        }


    }

}
