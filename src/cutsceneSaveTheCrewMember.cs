/*
 * A cutscene that starts when an object named "Player" enters this trigger. startEvent1 freezes
 * the player, turns off the rig's MasterCamera and MCScroll, poses both characters, stamps
 * event1Time, sets event1Active and then shows timed subtitles. While event1Active is set,
 * LateUpdate steps the camera through stages 0 to 5, keyed to seconds since event1Time, by moving,
 * jittering or shaking the waypoint transforms and aiming the rig at them. At 31 seconds
 * LateUpdate starts endEvent1 once; it hands control back to the player and camera scripts,
 * activates the exit objects, fades and destroys this component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class cutsceneSaveTheCrewMember : MonoBehaviour
{
    /// <summary>
    /// Set active by endEvent1, together with exitMusic and logFile, once control is back with the
    /// player.
    /// </summary>
    public GameObject lowOxygen;
    public GameObject exitMusic;

    /// <summary>
    /// LateUpdate moves these scene transforms at runtime and never restores them, so their placed
    /// positions hold only for the first run.
    /// </summary>
    public Transform cameraWaypoint;
    public Transform cameraWaypoint2;
    public Transform cameraWaypoint3;
    public Transform cameraWaypoint4;
    public Transform cameraWaypoint5;
    public Transform cameraWaypoint6;

    public Transform playerWaypoint;

    /// <summary>
    /// The three emitters are switched on at the 24 s and 25 s stage changes; BigDustParticles2
    /// starts 0.3 s after BigDustParticles via fastDust.
    /// </summary>
    public Transform DustParticles;
    public Transform BigDustParticles;
    public Transform BigDustParticles2;

    public GameObject logFile;

    public AudioClip dragUnderSound;
    public GameObject cutsceneMusic;

    /// <summary>
    /// Looked up by absolute path in Start; if any is missing, the later member access throws.
    /// </summary>
    private GameObject mcCamera;
    private GameObject camera1;
    private GameObject rotationObject;
    private GameObject scroller;
    private GameObject player;
    private GameObject astronautTwo;
    private GameObject robotArm;
    private GameObject dustDevil;

    private float slewSpeed;
    /// <summary>
    /// Time.time when startEvent1 set event1Active; every stage threshold in LateUpdate is measured
    /// from it.
    /// </summary>
    private float event1Time;
    /// <summary>
    /// Gates all of LateUpdate; startEvent1 sets it and endEvent1 clears it.
    /// </summary>
    private bool event1Active;
    /// <summary>
    /// Cleared as soon as startEvent1 runs, so entering the trigger again cannot restart the
    /// cutscene.
    /// </summary>
    private bool event1Enabled;

    /// <summary>
    /// Used as a discrete state holding only whole values 0 to 5, so the exact == tests are
    /// reliable.
    /// </summary>
    private float stage;
    /// <summary>
    /// Makes sure endEvent1 is started only once.
    /// </summary>
    private bool endingNow;
    /// <summary>
    /// Centre that the shake stages jitter around, so the offsets do not build up frame after
    /// frame.
    /// </summary>
    private float camPosx;
    private float camPosy;
    private float camPosz;
    /// <summary>
    /// Throttles the shakes; it starts at 0, so the first shake fires right away.
    /// </summary>
    public float lastShakeTime;
    private UnityScript.Lang.Array subtitleSegments;

    public cutsceneSaveTheCrewMember()
    {
        slewSpeed = 1f;
        event1Enabled = true;
        subtitleSegments = new UnityScript.Lang.Array();
    }

    public virtual void Start()
    {
        mcCamera = GameObject.Find("/MasterCameraRig");
        camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
        rotationObject = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint");
        scroller = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller");
        player = GameObject.Find("/Player");
        astronautTwo = GameObject.Find("/astronautTwo");
        robotArm = GameObject.Find("/Player/robotArm");
        dustDevil = GameObject.Find("/dustDevil");

        string soundName = audio.clip.ToString();
        // Drops the last 24 characters of the clip's string form and uses the rest as the subtitle
        // key; a string shorter than 24 characters would make Remove throw.
        soundName = soundName.Remove(soundName.Length - 24);

        string subtitleTxt = Language.Get(soundName, "subtitles");
        // Splits on the two literal characters backslash and n, not on a newline; startEvent1
        // reads segments 0 to 6, so the text needs at least seven.
        subtitleSegments = subtitleTxt.Split(new string[] { "\\n" }, StringSplitOptions.None);
    }

    public virtual void LateUpdate()
    {
        // Each stage block is followed by its time check, so the frame that advances the stage
        // also runs the next stage's block.
        if (event1Active)
        {
            /***************camera1 START DOWN HILL*****************/
            if (stage == 0f)
            {
                Vector3 wpPos = cameraWaypoint.transform.position;
                // Drifts the start waypoint forward along z at 0.1 units per second, about 1.2
                // units over the 12 s stage.
                wpPos.z = cameraWaypoint.transform.position.z + 0.1f * Time.deltaTime;
                cameraWaypoint.transform.position = wpPos;
                mcCamera.transform.position = cameraWaypoint.transform.position;
                mcCamera.transform.LookAt(cameraWaypoint2);
            }
            // With event1Time = 100, this fires on the first frame after Time.time 112.
            if (!(Time.time <= event1Time + 12f) && stage == 0f)
            {
                mcCamera.transform.position = cameraWaypoint5.transform.position;
                camera1.camera.fieldOfView = 20f;
                stage = 1f;
            }

            /***************camera2 LOOK AROUND*****************/
            if (stage == 1f)
            {
                mcCamera.transform.position = cameraWaypoint5.transform.position;
                Vector3 lookPos = cameraWaypoint6.transform.position;
                // Random walk of the look target: each axis moves at most 0.2·deltaTime per frame,
                // about 0.0033 units at 60 fps.
                lookPos.x = cameraWaypoint6.transform.position.x + UnityEngine.Random.Range(-0.2f, 0.2f) * Time.deltaTime;
                cameraWaypoint6.transform.position = lookPos;
                lookPos = cameraWaypoint6.transform.position;
                lookPos.y = cameraWaypoint6.transform.position.y + UnityEngine.Random.Range(-0.2f, 0.2f) * Time.deltaTime;
                cameraWaypoint6.transform.position = lookPos;
                lookPos = cameraWaypoint6.transform.position;
                lookPos.z = cameraWaypoint6.transform.position.z + UnityEngine.Random.Range(-0.2f, 0.2f) * Time.deltaTime;
                cameraWaypoint6.transform.position = lookPos;
                mcCamera.transform.LookAt(cameraWaypoint6.transform.position);
            }
            // At 21.5 s the camera cuts to waypoint 3, the two characters' animations start, and
            // the sound plays once at that spot.
            if (!(Time.time <= event1Time + 21.5f) && stage == 1f)
            {
                mcCamera.transform.position = cameraWaypoint3.transform.position;
                camera1.camera.fieldOfView = 60f;

                // ClampForever keeps the clip on its last frame after it finishes, instead of
                // looping or stopping.
                astronautTwo.animation["lyingThenKilled"].wrapMode = WrapMode.ClampForever;
                astronautTwo.animation["lyingThenKilled"].speed = 0.9f;
                astronautTwo.animation.CrossFade("lyingThenKilled");

                player.animation["KneelReactToDanger"].wrapMode = WrapMode.ClampForever;
                player.animation["KneelReactToDanger"].speed = 0.85f;
                player.animation.CrossFade("KneelReactToDanger");

                AudioSource.PlayClipAtPoint(dragUnderSound, cameraWaypoint3.transform.position, 1f);

                stage = 2f;
            }

            /***************camera3 DRAG DOWN*****************/
            if (stage == 2f)
            {
                mcCamera.transform.position = cameraWaypoint3.transform.position;
                mcCamera.transform.LookAt(cameraWaypoint4);
            }
            // At 24 s the dust starts and waypoint 4's position is saved as the centre for the
            // stage-3 shake.
            if (!(Time.time <= event1Time + 24f) && stage == 2f)
            {
                DustParticles.particleEmitter.emit = true;
                camPosx = cameraWaypoint4.transform.position.x;
                camPosy = cameraWaypoint4.transform.position.y;
                camPosz = cameraWaypoint4.transform.position.z;
                stage = 3f;
            }
            if (stage == 3f)
            {
                mcCamera.transform.position = cameraWaypoint3.transform.position;
                // Re-rolls the look target at most every 0.04 s, within ±0.1 of the saved centre
                // on each axis.
                if (!(Time.time <= lastShakeTime + 0.04f))
                {
                    Vector3 shakePos = cameraWaypoint4.transform.position;
                    shakePos.x = camPosx + UnityEngine.Random.Range(-0.1f, 0.1f);
                    cameraWaypoint4.transform.position = shakePos;
                    shakePos = cameraWaypoint4.transform.position;
                    shakePos.y = camPosy + UnityEngine.Random.Range(-0.1f, 0.1f);
                    cameraWaypoint4.transform.position = shakePos;
                    shakePos = cameraWaypoint4.transform.position;
                    shakePos.z = camPosz + UnityEngine.Random.Range(-0.1f, 0.1f);
                    cameraWaypoint4.transform.position = shakePos;
                    lastShakeTime = Time.time;
                }
                mcCamera.transform.LookAt(cameraWaypoint4);
            }

            /***************camera4 JERK UP & POP UP*****************/
            if (!(Time.time <= event1Time + 25f) && stage == 3f)
            {
                // The image-effect components are found by type name and changed through dynamic
                // property setters; startEvent1 had set them to true and 1.
                RuntimeServices.SetProperty(camera1.GetComponent("SunShafts"), "enabled", false);
                RuntimeServices.SetProperty(camera1.GetComponent("BloomAndLensFlares"),
                                            "bloomIntensity", 0.5f);
                camera1.camera.fieldOfView = 30f;
                BigDustParticles.particleEmitter.emit = true;

                // Runs at the same time as this frame; it turns on the second big-dust emitter 0.3
                // s later.
                StartCoroutine(fastDust());
                // One-time offset of 0.3 back in z and 0.2 down in y; stage 4 never moves the rig,
                // so the camera stays here until 27 s.
                Vector3 wpPos = cameraWaypoint.transform.position;
                wpPos.z = cameraWaypoint.transform.position.z - 0.3f;
                cameraWaypoint.transform.position = wpPos;
                wpPos = cameraWaypoint.transform.position;
                wpPos.y = cameraWaypoint.transform.position.y - 0.2f;
                cameraWaypoint.transform.position = wpPos;
                mcCamera.transform.position = cameraWaypoint.transform.position;

                // Centre for the stage-4 shake, which is wider (±0.3) and faster (every 0.03 s)
                // than stage 3's.
                camPosx = cameraWaypoint2.transform.position.x;
                camPosy = cameraWaypoint2.transform.position.y;
                camPosz = cameraWaypoint2.transform.position.z;
                stage = 4f;
            }

            /***************camera5 PROPOSED CAM POS*****************/
            if (stage == 4f)
            {
                if (!(Time.time <= lastShakeTime + 0.03f))
                {
                    Vector3 shakePos = cameraWaypoint2.transform.position;
                    shakePos.x = camPosx + UnityEngine.Random.Range(-0.3f, 0.3f);
                    cameraWaypoint2.transform.position = shakePos;
                    shakePos = cameraWaypoint2.transform.position;
                    shakePos.y = camPosy + UnityEngine.Random.Range(-0.3f, 0.3f);
                    cameraWaypoint2.transform.position = shakePos;
                    shakePos = cameraWaypoint2.transform.position;
                    shakePos.z = camPosz + UnityEngine.Random.Range(-0.3f, 0.3f);
                    cameraWaypoint2.transform.position = shakePos;
                    lastShakeTime = Time.time;
                }
                mcCamera.transform.LookAt(cameraWaypoint2);
            }

            // At 27 s waypoint 3 shifts by (+1, +2, −1.5) and waypoint 4 by (+1, 0, −1.5), keeping
            // the same x and z offset between them.
            if (!(Time.time <= event1Time + 27f) && stage == 4f)
            {
                camera1.camera.fieldOfView = 60f;
                Vector3 wp3Pos = cameraWaypoint3.transform.position;
                wp3Pos.y = cameraWaypoint3.transform.position.y + 2f;
                cameraWaypoint3.transform.position = wp3Pos;
                wp3Pos = cameraWaypoint3.transform.position;
                wp3Pos.z = cameraWaypoint3.transform.position.z - 1.5f;
                cameraWaypoint3.transform.position = wp3Pos;
                Vector3 wp4Pos = cameraWaypoint4.transform.position;
                wp4Pos.z = cameraWaypoint4.transform.position.z - 1.5f;
                cameraWaypoint4.transform.position = wp4Pos;
                wp3Pos = cameraWaypoint3.transform.position;
                wp3Pos.x = cameraWaypoint3.transform.position.x + 1f;
                cameraWaypoint3.transform.position = wp3Pos;
                wp4Pos = cameraWaypoint4.transform.position;
                wp4Pos.x = cameraWaypoint4.transform.position.x + 1f;
                cameraWaypoint4.transform.position = wp4Pos;

                stage = 5f;
            }

            if (stage == 5f)
            {
                Vector3 wp3Pos = cameraWaypoint3.transform.position;
                // Climbs at 0.7 units per second, about 2.8 units between 27 s and the 31 s end.
                wp3Pos.y = cameraWaypoint3.transform.position.y + 0.7f * Time.deltaTime;
                cameraWaypoint3.transform.position = wp3Pos;
                mcCamera.transform.position = cameraWaypoint3.transform.position;
                mcCamera.transform.LookAt(cameraWaypoint4);
            }

            // Checked whatever the stage is; endEvent1 sets endingNow before its first yield, so
            // only one copy starts.
            if (!(Time.time <= event1Time + 31f) && !endingNow)
            {
                StartCoroutine(endEvent1());
            }
        }
    }

    private string GetSubtitle(int index)
    {
        object segment = subtitleSegments[index];
        // subtitleSegments is an untyped array, so a non-string entry is converted through the
        // UnityScript runtime before the cast.
        if (!(segment is string))
        {
            segment = RuntimeServices.Coerce(segment, typeof(string));
        }
        return (string)segment;
    }

    public virtual IEnumerator startEvent1()
    {
        (dustDevil.GetComponent("dustDevilActions") as dustDevilActions).killDevil = true;

        event1Enabled = false;
        // The first call passes false with 0.5 s; the call with true and 1.5 s comes after the
        // half-second wait, once the scene is posed.
        FadeInOrOut.FadeAndLoadLevel(false, Color.black, 0.5f, 0f);
        audio.Play();
        subtitlesMsg.subTitle = GetSubtitle(0);
        subtitlesMsg.showSubtitle = true;
        cutsceneMusic.audio.Play();
        yield return new WaitForSeconds(0.5f);
        RuntimeServices.SetProperty(player.GetComponent("LPThirdPersonController"), "Frozen", true);

        player.animation.Play("Standing");
        GameObject.Find("BootDust").particleEmitter.emit = false;

        FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.5f, 0f);
        // The LateUpdate timeline starts here, 0.5 s after trigger entry, not at the moment of
        // entry.
        event1Active = true;
        event1Time = Time.time;

        RuntimeServices.SetProperty(camera1.GetComponent("SunShafts"), "enabled", true);
        RuntimeServices.SetProperty(camera1.GetComponent("BloomAndLensFlares"),
                                    "bloomIntensity", 1);

        // Turned off so only this script places the rig during the cutscene; endEvent1 turns both
        // back on.
        RuntimeServices.SetProperty(mcCamera.GetComponent("MasterCamera"), "enabled", false);
        RuntimeServices.SetProperty(mcCamera.GetComponent("MCScroll"), "enabled", false);

        mcCamera.transform.position = cameraWaypoint.transform.position;
        // The rotation point is zeroed and the scroller set to z −5, so LateUpdate's LookAt on the
        // rig root alone sets the view.
        rotationObject.transform.localRotation = Quaternion.Euler(Vector3.zero);

        Vector3 scrollerPos = scroller.transform.localPosition;
        scrollerPos.z = -5f;
        scroller.transform.localPosition = scrollerPos;

        player.transform.position = playerWaypoint.transform.position;
        // Faces the player at a fixed 78° yaw at the waypoint.
        player.transform.rotation = Quaternion.Euler(0, 78, 0);
        player.animation["KneelAndHelp"].wrapMode = WrapMode.ClampForever;
        player.animation["KneelAndHelp"].speed = 1.15f;
        player.animation.Play("KneelAndHelp");

        astronautTwo.animation["lyingInPain"].wrapMode = WrapMode.ClampForever;
        astronautTwo.animation["lyingInPain"].speed = 1.15f;
        astronautTwo.animation.Play("lyingInPain");

        camera1.camera.fieldOfView = 40f;

        // Relative to event1Time, segments 1 to 6 show at 3, 5.5, 12, 17.5, 21 and 23.25 s, and
        // the subtitle hides at 25.75 s.
        yield return new WaitForSeconds(3f);
        subtitlesMsg.subTitle = GetSubtitle(1);
        subtitlesMsg.showSubtitle = true;

        yield return new WaitForSeconds(2.5f);
        subtitlesMsg.subTitle = GetSubtitle(2);
        subtitlesMsg.showSubtitle = true;

        yield return new WaitForSeconds(6.5f);
        subtitlesMsg.subTitle = GetSubtitle(3);
        subtitlesMsg.showSubtitle = true;

        yield return new WaitForSeconds(5.5f);
        subtitlesMsg.subTitle = GetSubtitle(4);
        subtitlesMsg.showSubtitle = true;

        yield return new WaitForSeconds(3.5f);
        subtitlesMsg.subTitle = GetSubtitle(5);
        subtitlesMsg.showSubtitle = true;

        yield return new WaitForSeconds(2.25f);
        subtitlesMsg.subTitle = GetSubtitle(6);
        subtitlesMsg.showSubtitle = true;

        yield return new WaitForSeconds(2.5f);
        subtitlesMsg.showSubtitle = false;
    }

    public virtual IEnumerator endEvent1()
    {
        endingNow = true;
        event1Active = false;
        FadeInOrOut.FadeAndLoadLevel(false, Color.black, 1f, 0f);
        // Waits out the one-second fade before moving anything, so the switch back happens behind
        // it.
        yield return new WaitForSeconds(1f);

        RuntimeServices.SetProperty(player.GetComponent("LPThirdPersonController"), "Frozen", false);
        // Gives the unfrozen controller a move direction along the player's world-space forward.
        RuntimeServices.SetProperty(player.GetComponent("LPThirdPersonController"), "moveDirection",
            player.transform.TransformDirection(Vector3.forward));
        mcCamera.transform.position = player.transform.position;
        // Puts the rig on the player and keeps only its yaw, removing the pitch and roll left by
        // the LookAt calls.
        mcCamera.transform.localEulerAngles = new Vector3(0, mcCamera.transform.localEulerAngles.y, 0f);

        Vector3 scrollerPos = scroller.transform.localPosition;
        scrollerPos.z = -5f;
        scroller.transform.localPosition = scrollerPos;

        RuntimeServices.SetProperty(mcCamera.GetComponent("MasterCamera"), "enabled", true);
        // The camera is re-seeded with zero horizontal rotation, the rotation point's current
        // pitch and a distance of 8.
        RuntimeServices.SetProperty(mcCamera.GetComponent("MasterCamera"), "hRotation", 0);
        RuntimeServices.SetProperty(mcCamera.GetComponent("MasterCamera"), "vRotation",
            rotationObject.transform.eulerAngles.x);
        RuntimeServices.SetProperty(mcCamera.GetComponent("MasterCamera"), "preferredDistance", 8f);
        RuntimeServices.SetProperty(mcCamera.GetComponent("MCScroll"), "enabled", true);

        logFile.SetActiveRecursively(true);
        exitMusic.active = true;
        lowOxygen.active = true;
        yield return new WaitForSeconds(1.5f);
        FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.5f, 0f);
        yield return new WaitForSeconds(2f);
        // Removes only this component, so the trigger and the game object stay in the scene.
        UnityEngine.Object.Destroy(this);
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        // Exact name match; event1Enabled blocks a second start after the first entry.
        if (other.gameObject.name == "Player" && event1Enabled)
        {
            StartCoroutine(startEvent1());
        }
    }

    public virtual IEnumerator fastDust()
    {
        // Delay after the first big-dust burst before the second emitter turns on.
        yield return new WaitForSeconds(0.3f);
        BigDustParticles2.particleEmitter.emit = true;
    }
}
