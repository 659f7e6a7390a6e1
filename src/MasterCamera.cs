/*
 * Drives an orbit camera rig. Each LateUpdate the rig's root eases toward the player, or toward
 * the ragdoll body while dead, and then the yaw and pitch of the rotation point are rebuilt from
 * mouse and right-stick input. Awake locates the rig's parts by object name and exposes them,
 * together with preferredDistance and collisionLayerMask, for the distance component that moves
 * the scroller along the same rig. The small serializable classes hold inspector settings for
 * smoothing, per-axis sensitivity and angle limits. Death and respawn are one-shot public flags
 * that LateUpdate consumes; while dead, horizontal input is ignored and pitch is pushed downward.
 */
using System;
using UnityEngine;

/// <summary>
/// Slots for four cast points, one per side.
/// </summary>
[Serializable]
public class CameraColliders
{
    public GameObject castUpLocation;
    public GameObject castDownLocation;
    public GameObject castLeftLocation;
    public GameObject castRightLocation;
}

[Serializable]
public class Smooth
{
    /// <summary>
    /// Location scales the follow lerp by Time.deltaTime; Rotation scales the auto-centering turn
    /// once per frame.
    /// </summary>
    public float Location = 15f;
    public float Rotation = 15f;
}

[Serializable]
public class MouseHorizontal
{
    public float sensitivity = 15f;
    /// <summary>
    /// Yaw limits in degrees passed to AngleClamp; at ±360 they only come into play after a single
    /// wrap.
    /// </summary>
    public float minimum = -360f;
    public float maximum = 360f;
}

[Serializable]
public class MouseVertical
{
    public float sensitivity = 15f;
    /// <summary>
    /// Pitch limits; the lower one is raised at run time after death and restored on respawn.
    /// </summary>
    public float minimum = -60f;
    public float maximum = 60f;
}

[Serializable]
public class Buttons
{
    public string ButtonLook = "Fire1";
}

[Serializable]
public class MasterCamera : MonoBehaviour
{
    public GameObject player;
    public GameObject playerMesh;
    [HideInInspector]
    public GameObject locationAdjustment;
    [HideInInspector]
    public GameObject scroller;
    [HideInInspector]
    public GameObject cam;
    [HideInInspector]
    public GameObject rotationObject;
    [HideInInspector]
    public GameObject straferObject;
    /// <summary>
    /// Filled in Awake with four points, which MCScroll casts toward.
    /// </summary>
    [HideInInspector]
    public GameObject[] cameraColliders;
    [HideInInspector]
    public CameraColliders camColliders = new CameraColliders();
    private GameObject masterC;
    private GameObject heatHazePlane;
    public static bool heatHaze;
    /// <summary>
    /// Roll in whole degrees, reapplied after each auto-centering turn.
    /// </summary>
    private int localRotationZ;
    public bool playerDied;
    public bool playerRespawned;
    private bool playerIsDead;
    public GameObject ragdollBody;
    [HideInInspector]
    public bool toggleArm;
    private bool robotArm;
    public float fpsSensitivity = 2f;
    private bool doShake;
    private float shakeAmountX;
    private float shakeAmountY;
    private float shakeAmountZ;
    private float origMouseHorizSpeed;
    private float origMouseVertSpeed;
    /// <summary>
    /// Holds mouseVertical.minimum from the moment of death so a respawn can restore it.
    /// </summary>
    private float origMouseVerticalRange;
    public LayerMask collisionLayerMask;
    public CameraRotation cameraRotationMode = CameraRotation.Follow;
    public Buttons buttons = new Buttons();
    public Smooth smooth = new Smooth();
    public MouseHorizontal mouseHorizontal = new MouseHorizontal();
    public MouseVertical mouseVertical = new MouseVertical();
    /// <summary>
    /// Target camera distance, changed by MCScroll from input and the death zoom.
    /// </summary>
    public float preferredDistance = 5f;
    private float h;
    private Vector3 velocityPref;
    private float velocityPrefRotation;
    /// <summary>
    /// Pitch from the mouse (vRotation) and from the stick (vjRotation) is kept apart and summed
    /// when applied.
    /// </summary>
    [HideInInspector]
    public float vRotation;
    [HideInInspector]
    public float hRotation;
    [HideInInspector]
    public float vjRotation;
    [HideInInspector]
    public float hjRotation;
    private float lasthjR;
    private float lasthR;
    [HideInInspector]
    public bool inCorner;
    private bool cameraCollisionCheck;
    private bool activateFPS;
    private Vector3 origLocationPoint;
    private float prevJoy;
    /// <summary>
    /// Last frame's pitch values, used to tell which input source moved.
    /// </summary>
    private float prevMouse;
    private bool autoRotating;
    private float rOffset;
    private float lastLook;

    public virtual void Awake()
    {
        this.masterC = GameObject.Find("/triggers/masterController");
        this.heatHazePlane = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera/heatHaze/heatPlane");
        this.straferObject = GameObject.Find("MC.StraferPoint");
        this.locationAdjustment = GameObject.Find("MC.LocationAdjustment");
        this.scroller = GameObject.Find("MC.Scroller");
        this.cam = GameObject.Find("MC.Camera");
        this.rotationObject = GameObject.Find("MC.RotationPoint");
        // An object not found by name leaves a null entry in this array.
        this.cameraColliders = new GameObject[4]
        {
            GameObject.Find("MC.Collider0"),
            GameObject.Find("MC.Collider1"),
            GameObject.Find("MC.Collider2"),
            GameObject.Find("MC.Collider3")
        };
        // Both input accumulators start from the rig's current world angles, read before the pitch
        // is reset below.
        this.vRotation = this.rotationObject.transform.eulerAngles.x;
        this.hRotation = this.rotationObject.transform.eulerAngles.y;
        this.vjRotation = this.rotationObject.transform.eulerAngles.x;
        this.hjRotation = this.rotationObject.transform.eulerAngles.y;
        var rot = this.rotationObject.transform.localEulerAngles;
        // Pitch starts midway between the vertical limits; with -60 and 60 that is 0.
        rot.x = (this.mouseVertical.minimum + this.mouseVertical.maximum) / 2f;
        this.rotationObject.transform.localEulerAngles = rot;
        this.origLocationPoint = this.locationAdjustment.transform.localPosition;
    }

    // Use this for initialization
    public virtual void Start()
    {
        // Locks the cursor so the mouse drives the camera from the first frame.
        Screen.lockCursor = true;
    }

    // Each frame the rig follows the player (the ragdoll while dead) and the orbit reads the input.
    // A death or respawn reported by characterDamage switches the post-death tilt on or off.
    public virtual void LateUpdate()
    {
        if (this.playerDied)
        {
            // The limit is saved before AdjustVertical starts raising it later in this same call.
            this.playerIsDead = true;
            this.origMouseVerticalRange = this.mouseVertical.minimum;
            this.playerDied = false;
        }
        if (this.playerRespawned)
        {
            this.playerIsDead = false;
            this.mouseVertical.minimum = this.origMouseVerticalRange;
            this.playerRespawned = false;
        }
        // Falls back to the player when no ragdoll body is assigned.
        GameObject target = this.playerIsDead && this.ragdollBody ? this.ragdollBody : this.player;
        // Closes a fixed share of the gap each frame: with Location 15 at 50 frames per second, 15
        // × 0.02 = 0.3 of the remaining distance.
        this.transform.position = Vector3.Lerp(this.transform.position, target.transform.position, this.smooth.Location * Time.deltaTime);
        this.AdjustHorizontal();
        this.AdjustVertical();
    }

    public virtual void AdjustHorizontal()
    {
        if (this.playerIsDead)
            return;
        // Stick and mouse both add to a single yaw value, scaled by sensitivity.
        if (Input.GetAxis("Right Horizontal") != 0f || Input.GetAxis("Mouse X") != 0f)
        {
            this.hRotation += Input.GetAxis("Right Horizontal") * this.mouseHorizontal.sensitivity;
            this.hRotation += Input.GetAxis("Mouse X") * this.mouseHorizontal.sensitivity;
            // AngleClamp wraps once and then clamps: at 350 with Mouse X 1 and sensitivity 15 the
            // sum 365 becomes 5.
            this.hRotation = this.AngleClamp(this.hRotation, this.mouseHorizontal.minimum, this.mouseHorizontal.maximum);
            var rot = this.rotationObject.transform.localEulerAngles;
            rot.y = this.hRotation;
            this.rotationObject.transform.localEulerAngles = rot;
        }
        else
        {
            // With no look input, the camera turns with the Horizontal axis only while the
            // controller's speed exceeds 0.3 and auto-centering is enabled in userPrefs.
            if (LPThirdPersonController.curSpeed <= 0.3f || !userPrefs.camAutoCenter)
                return;
            this.h = Input.GetAxis("Horizontal");
            this.rotationObject.transform.Rotate(0, this.h * this.smooth.Rotation, this.rotationObject.transform.localEulerAngles.x);
            var rot = this.rotationObject.transform.localEulerAngles;
            // Roll is forced back to localRotationZ after the turn, and hRotation takes the new
            // yaw so later mouse input continues from it.
            rot.z = this.localRotationZ;
            this.rotationObject.transform.localEulerAngles = rot;
            this.hRotation = this.rotationObject.transform.localEulerAngles.y;
        }
    }

    public virtual void AdjustVertical()
    {
        if (!this.playerIsDead)
        {
            // With invertY off, the stick term is axis × sensitivity × -0.5 subtracted, so it adds
            // half the sensitivity; invertY flips the sign for both stick and mouse.
            if (userPrefs.invertY)
                this.vjRotation -= Input.GetAxis("Right Vertical") * (this.mouseVertical.sensitivity * 0.5f);
            else
                this.vjRotation -= Input.GetAxis("Right Vertical") * this.mouseVertical.sensitivity * -0.5f;
            if (userPrefs.invertY)
                this.vRotation -= Input.GetAxis("Mouse Y") * this.mouseVertical.sensitivity * -1f;
            else
                this.vRotation -= Input.GetAxis("Mouse Y") * this.mouseVertical.sensitivity;
            this.vjRotation = this.AngleClamp(this.vjRotation, this.mouseVertical.minimum, this.mouseVertical.maximum);
            this.vRotation = this.AngleClamp(this.vRotation, this.mouseVertical.minimum, this.mouseVertical.maximum);
            // When the stick pitch changed since last frame the mouse pitch is zeroed, and when
            // the mouse pitch then differs from its stored value the stick pitch is zeroed; both
            // stored values are taken after these resets.
            if (this.vjRotation != this.prevJoy)
                this.vRotation = 0f;
            if (this.vRotation != this.prevMouse)
                this.vjRotation = 0f;
            this.prevJoy = this.vjRotation;
            this.prevMouse = this.vRotation;
            // Near a corner the pitch is held at 45 degrees regardless of input.
            if (this.inCorner && !this.playerIsDead)
            {
                var rot = this.rotationObject.transform.localEulerAngles;
                rot.x = 45f;
                this.rotationObject.transform.localEulerAngles = rot;
            }
            else
            {
                var rot = this.rotationObject.transform.localEulerAngles;
                rot.x = this.vRotation + this.vjRotation;
                this.rotationObject.transform.localEulerAngles = rot;
            }
        }
        else
        {
            // After death the lower pitch limit rises by 10 per second until 60, which tilts the
            // view down onto the body. From -60 this takes 12 s. A respawn restores the limit.
            if (this.mouseVertical.minimum < 60f)
                this.mouseVertical.minimum += 10f * Time.deltaTime;
            // Clamping against the rising minimum drags the pitch up with it: once the minimum
            // passes 10, a pitch of 0 becomes 10.
            this.vRotation = this.AngleClamp(this.vRotation, this.mouseVertical.minimum, this.mouseVertical.maximum);
            var rot = this.rotationObject.transform.localEulerAngles;
            rot.x = this.vRotation;
            this.rotationObject.transform.localEulerAngles = rot;
        }
    }

    /// <summary>
    /// Wraps by 360 only once, so -370 becomes -10, but -800 becomes -440 and then clamps to min.
    /// </summary>
    public virtual float AngleClamp(float rotation, float min, float max)
    {
        if (rotation < -360f)
            rotation = rotation + 360f;
        if (rotation > 360f)
            rotation = rotation - 360f;
        rotation = Mathf.Clamp(rotation, min, max);
        return rotation;
    }

    public virtual bool TestLOS(LayerMask LOSLayer)
    {
        // The ray runs from the camera to the pivot and is exactly as long as the gap, so it
        // reports whether anything on LOSLayer lies between them.
        Vector3 direction = this.rotationObject.transform.position - this.cam.transform.position;
        return Physics.Raycast(this.cam.transform.position, direction, direction.magnitude, LOSLayer);
    }

    public virtual int GetLocalRotationZ()
    {
        return this.localRotationZ;
    }

    public virtual void SetLocalRotationZ(float rotation)
    {
        // The cast truncates toward zero: 12.7 stores 12 and -3.9 stores -3.
        this.localRotationZ = (int) rotation;
    }
}
