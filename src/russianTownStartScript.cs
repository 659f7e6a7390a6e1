/*
 * Opens a level with an intro camera move, then hands control back to the player. Start turns off
 * the player controller and, on a scene start, the camera scripts. It also places the player at a
 * chapter spawn point when mainMenu.levelStart is set. The first Update starts startEvent1; Update
 * then moves the rig and changes depth of field and vignetting by elapsed time. Once the timeout
 * has passed, Update slews the rig onto the player and restores the scripts. When the scene is not
 * a scene start, the timeout is zeroed so the hand-back begins at once.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class russianTownStartScript : MonoBehaviour
{

    private GameObject mcCamera;		//Holds the main cutscene camera
    private GameObject camera1;			//Magic Camera Component Holder
    private GameObject player;			//Player
    private GameObject waypoint;		//Waypoint camera would look at during cutscene
    private object origWalkSpeed;		//To hold original walk speed during cutscene
    private object origTrotSpeed;		//To hold original trot speed during cutscene
    private object origRunSpeed;		//To hold original run speed during cutscene
    private object origRotateSpeed;		//To hold original rotate speed during cutscene
    private object origWalkMaxAnimationSpeed; //To hold original walk animation speed during cutscene
    private object origTrotMaxAnimationSpeed; //To hold original trot animation speed during cutscene
    private object origRunMaxAnimationSpeed; //To hold original run animation speed during cutscene
    private object origJetState;		//To hold original jet pack state

    /// <summary>
    /// Raised once, from 0 to 1, when 40% of the timeout has passed.
    /// </summary>
    private int stage;					//Amount of stages used for cutscene trigger

    //Speed of slewing to freture position			
    public float slewSpeed = 3;
    //Timeout for first event
    public float event1Timeout = 20;
    //Time for beginning of first event
    private float event1Time;
    //Is the first event active
    private bool event1Active;
    //Is the first event enabled
    private bool event1Enabled = true;
    //Is the scene an actual scene start
    private bool startScene;

    public Texture2D theTexture;

    public Transform undergroundSpawnPoint;
    public Transform chasmSpawnPoint;
    public Transform powerSpawnPoint;

    /// <summary>
    /// Runs before the first Update, so the player cannot move until startEvent1 re-enables the
    /// controller.
    /// </summary>
    public void Start()
    {
        Screen.lockCursor = false;

        mcCamera = GameObject.Find("/MasterCameraRig");
        camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
        player = GameObject.Find("/Player");
        waypoint = GameObject.Find("/cameraWaypoint0");

        ((player.GetComponent("LPThirdPersonController")) as LPThirdPersonController).enabled = false;

        if (mainMenu.sceneStart == true)
        {
            ((mcCamera.GetComponent("MasterCamera")) as MasterCamera).enabled = false;
            ((mcCamera.GetComponent("MCScroll")) as MCScroll).enabled = false;
        }

        // Chapters 4, 5 and 6 each have their own spawn point; any other chapter keeps the player
        // where the scene placed it.
        if (mainMenu.levelStart && logTracker.curChap == 4)
        {
            player.transform.position = undergroundSpawnPoint.position;
        }
        if (mainMenu.levelStart && logTracker.curChap == 5)
        {
            player.transform.position = chasmSpawnPoint.position;
        }
        if (mainMenu.levelStart && logTracker.curChap == 6)
        {
            player.transform.position = powerSpawnPoint.position;
        }

        inventory.hasArm = false;
    }

    public void Update()
    {
        // Both flags are false only before startEvent1 runs, and it clears event1Enabled at once,
        // so the coroutine starts exactly once.
        if ((event1Active == false) && (event1Enabled == true))
        {
            StartCoroutine(startEvent1());
        }

        if (event1Active == true)
        {


            // Before the timeout: keeps the camera aimed at the player and lowers it by 1 unit per
            // second while it is above height 505.
            if (!(Time.time >= event1Time + event1Timeout))
            {
                mcCamera.transform.LookAt(player.transform.position);

                if (mcCamera.transform.position.y > 505)
                {
                    Vector3 pos = mcCamera.transform.position;
                    mcCamera.transform.position = new Vector3(pos.x, (mcCamera.transform.position.y) - 1 * Time.deltaTime, pos.z);
                }
            }

            // From 40% of the timeout (8 s with the default 20), focal size grows by 5 and focal
            // point by 2 per second. Vignetting falls by 1 per second from the 4.5 set in
            // startEvent1 until it reaches 1.25 or below, which takes about 3.25 s.
            if (Time.time > event1Time + event1Timeout * 0.4f)
            {

                ((camera1.GetComponent("DepthOfField34")) as DepthOfField34).focalSize = ((camera1.GetComponent("DepthOfField34")) as DepthOfField34).focalSize + 5 * Time.deltaTime;
                ((camera1.GetComponent("DepthOfField34")) as DepthOfField34).focalPoint = ((camera1.GetComponent("DepthOfField34")) as DepthOfField34).focalPoint + 2 * Time.deltaTime;

                if (((camera1.GetComponent("Vignetting")) as Vignetting).intensity > 1.25f)
                {
                    ((camera1.GetComponent("Vignetting")) as Vignetting).intensity = ((camera1.GetComponent("Vignetting")) as Vignetting).intensity - 1 * Time.deltaTime;
                }

                if (stage == 0)
                {
                    stage ++;
                }
            }

            if (Time.time > event1Time + event1Timeout)
            {
                // Within 4 units the rig snaps onto the player, keeps only its yaw, and gets back
                // its camera and movement scripts, the PDA and a 0.5 s white flash. Clearing
                // event1Active ends this work.
                if (Vector3.Distance(mcCamera.transform.position, player.transform.position) <= 4)
                {
                    mcCamera.transform.position = player.transform.position;

                    mcCamera.transform.localEulerAngles = new Vector3(0, mcCamera.transform.localEulerAngles.y, 0);


                    ((mcCamera.GetComponent("MasterCamera")) as MasterCamera).enabled = true;

                    ((mcCamera.GetComponent("MCScroll")) as MCScroll).enabled = true;

                    ((player.GetComponent("LPThirdPersonController")) as LPThirdPersonController).walkOnly = false;

                    FadeInOrOut.FadeAndLoadLevel(true, new Color(1, 1, 1, 0.2f), 0.5f, 0);

                    ((camera1.GetComponent("DepthOfField34")) as DepthOfField34).enabled = false;

                    showHidePDA.disablePDA = false;

                    inventory.hasArm = false;

                    event1Active = false;
                    
                }
                else
                {
                    // Lerp by Time.deltaTime * slewSpeed closes a share of the gap each frame:
                    // with slewSpeed 3 at 60 fps that is 5% per frame, so the rig slows as it
                    // nears the player.
                    mcCamera.transform.position = Vector3.Lerp(mcCamera.transform.position, player.transform.position, Time.deltaTime * slewSpeed);
                    Vector3 angle = new Vector3(0, mcCamera.transform.localEulerAngles.y, 0);
                    mcCamera.transform.localEulerAngles = Vector3.Lerp(mcCamera.transform.localEulerAngles, angle, Time.deltaTime * slewSpeed);
                }
            }
        }
    }

    //Startcutscene stuff starts here
    public IEnumerator startEvent1()
    {
        // Flags are set before the first yield, so the rest of this Update and later ones do not
        // start the coroutine again.
        event1Active = true;
        event1Time = Time.time;
        event1Enabled = false;

        Screen.lockCursor = true;


        (player.GetComponent("LPThirdPersonController") as LPThirdPersonController).enabled = true;


        ((camera1.GetComponent("DepthOfField34")) as DepthOfField34).enabled = true;

        ((camera1.GetComponent("Vignetting")) as Vignetting).intensity = 4.5f;

        // On a scene start the rig begins at cameraWaypoint0. Otherwise a zero timeout makes
        // Update skip the descent and start slewing to the player on the next frame.
        if (mainMenu.sceneStart == true)
        {
            mcCamera.transform.position = new Vector3(waypoint.transform.position.x, waypoint.transform.position.y, waypoint.transform.position.z);
            mcCamera.transform.LookAt(player.transform.position);
        }

        else
        {
            event1Timeout = 0f;
        }

        yield return new WaitForSeconds(1);

        // After 1 s, the leftover fade and blackout objects are removed and a 1 s fade-in from
        // black starts.
        if (GameObject.Find("/FadeInOut"))
        {
            Destroy(GameObject.Find("/FadeInOut"));
        }
        Destroy(GameObject.Find("/BlackOut"));

        FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1, 0);
    }
}
