/*
 * Runs a timed camera and lighting event, once, when the object named "Player" enters this
 * trigger. startEvent1 turns on sun shafts, raises bloom and glow, freezes the player and takes
 * the camera rig. LateUpdate then drives the rig from event1Time while stage rises from 0 to 1 to
 * 2: it watches Aelita, starts her walk, then turns back to the player. After event1Timeout the
 * effects dim each frame until glowLight1 reaches zero, then the rig and player are restored and
 * the component destroys itself. Most component properties are read and written by name through
 * the UnityScript and Boo runtime services.
 */
using System;
public class flashSunShafts : UnityEngine.MonoBehaviour
{
	private UnityEngine.GameObject mcCamera;
	private UnityEngine.GameObject camera1;
	private UnityEngine.GameObject rotationObject;
	private UnityEngine.GameObject scroller;
	private UnityEngine.GameObject glowLight1;
	private UnityEngine.GameObject glowLight2;
	private UnityEngine.GameObject player;
	private UnityEngine.GameObject aelita;
	public UnityEngine.Transform cameraWaypoint;
	private float slewSpeed = 1;
	/// <summary>
	/// Sets every phase boundary: Aelita starts walking at 7/3 ≈ 2.33 s, the camera turns to the
	/// player at 7/1.5 ≈ 4.67 s, and dimming starts at 7 s.
	/// </summary>
	private float event1Timeout = 7.0f;
	private float event1Time;
	private bool event1Active;
	private bool event1Enabled = true;
	private int stage;
	private UnityEngine.Vector3 lookTarget;
	public AutoWayPoint newWayPoint;
	public virtual void Start()
	{
		mcCamera = UnityEngine.GameObject.Find("/MasterCameraRig");
		camera1 = UnityEngine.GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		rotationObject = UnityEngine.GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint");
		scroller = UnityEngine.GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller");
		glowLight1 = UnityEngine.GameObject.Find("/GlowLight1");
		glowLight2 = UnityEngine.GameObject.Find("/GlowLight2");
		player = UnityEngine.GameObject.Find("/Player");
		aelita = UnityEngine.GameObject.Find("/Aelita");
	}
	public virtual void LateUpdate()
	{
		if (event1Active)
		{
			// Until stage 2, the rig keeps Aelita in view while creeping toward the player with t
			// = (elapsed / 16) * deltaTime; 3.2 s in at 60 fps that is 0.2 × 0.0167 ≈ 0.0033, so
			// the drift speeds up with time.
			if (UnityEngine.Time.time < event1Time + event1Timeout && stage < 2)
			{
				mcCamera.transform.LookAt(aelita.transform.position);
				mcCamera.transform.position = UnityEngine.Vector3.Lerp(mcCamera.transform.position, player.transform.position, (((UnityEngine.Time.time - event1Time) / 16) * UnityEngine.Time.deltaTime));
			}
			// Runs on one frame only, because stage becomes 1 at once.
			if (UnityEngine.Time.time > event1Time + (event1Timeout / 3) && stage == 0)
			{
				// AI.curWayPoint is a static field, shared rather than held per AI instance.
				AI.curWayPoint = ((AutoWayPoint)newWayPoint.gameObject.GetComponent("AutoWayPoint"));
				((AI)aelita.GetComponent("AI")).stopped = false;
				((AI)aelita.GetComponent("AI")).StartCoroutine(((AI)aelita.GetComponent("AI")).Walk());
				stage = 1;
			}
			if (UnityEngine.Time.time > event1Time + (event1Timeout / 1.5f))
			{
				// Aelita's position is captured only on the first frame of this phase; after that
				// lookTarget slides toward the player.
				if (stage == 1)
				{
					lookTarget = aelita.transform.position;
					stage = 2;
				}
				mcCamera.transform.LookAt(lookTarget);
				// With slewSpeed 1, each frame the look point and the rig close deltaTime of their
				// remaining gap, about 1.7% at 60 fps.
				lookTarget = UnityEngine.Vector3.Lerp(lookTarget, player.transform.position, (UnityEngine.Time.deltaTime * slewSpeed));
				mcCamera.transform.position = UnityEngine.Vector3.Lerp(mcCamera.transform.position, player.transform.position, (UnityEngine.Time.deltaTime * slewSpeed));
			}
			if (UnityEngine.Time.time > event1Time + event1Timeout)
			{
				// Compares glowLight1's intensity with 0 through runtime operator dispatch; all
				// four values drop by deltaTime per frame, so from the 0.3 set in startEvent1 this
				// branch lasts about 0.3 s and bloom falls from 5.0 to about 4.7.
				if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityScript.Lang.UnityRuntimeServices.GetProperty(glowLight1.GetComponent("Light"), "intensity"), 0)))
				{
					Boo.Lang.Runtime.RuntimeServices.SetProperty(camera1.GetComponent("SunShafts"), "sunShaftIntensity", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityScript.Lang.UnityRuntimeServices.GetProperty(camera1.GetComponent("SunShafts"), "sunShaftIntensity"), UnityEngine.Time.deltaTime));
					Boo.Lang.Runtime.RuntimeServices.SetProperty(camera1.GetComponent("BloomAndLensFlares"), "bloomIntensity", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityScript.Lang.UnityRuntimeServices.GetProperty(camera1.GetComponent("BloomAndLensFlares"), "bloomIntensity"), UnityEngine.Time.deltaTime));
					Boo.Lang.Runtime.RuntimeServices.SetProperty(glowLight1.GetComponent("Light"), "intensity", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityScript.Lang.UnityRuntimeServices.GetProperty(glowLight1.GetComponent("Light"), "intensity"), UnityEngine.Time.deltaTime));
					Boo.Lang.Runtime.RuntimeServices.SetProperty(glowLight2.GetComponent("Light"), "intensity", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityScript.Lang.UnityRuntimeServices.GetProperty(glowLight2.GetComponent("Light"), "intensity"), UnityEngine.Time.deltaTime));
				}
				else
				{
					// Once the light is at zero, each effect is snapped to its final value: shafts
					// off at 0, bloom at 1.5, both lights at 0.
					Boo.Lang.Runtime.RuntimeServices.SetProperty(camera1.GetComponent("SunShafts"), "sunShaftIntensity", 0);
					Boo.Lang.Runtime.RuntimeServices.SetProperty(camera1.GetComponent("SunShafts"), "enabled", false);
					Boo.Lang.Runtime.RuntimeServices.SetProperty(camera1.GetComponent("BloomAndLensFlares"), "bloomIntensity", 1.5f);
					Boo.Lang.Runtime.RuntimeServices.SetProperty(glowLight1.GetComponent("Light"), "intensity", 0);
					Boo.Lang.Runtime.RuntimeServices.SetProperty(glowLight2.GetComponent("Light"), "intensity", 0);
					Boo.Lang.Runtime.RuntimeServices.SetProperty(glowLight2.GetComponent("flickerLight"), "lightActive", false);
					Boo.Lang.Runtime.RuntimeServices.SetProperty(player.GetComponent("LPThirdPersonController"), "Frozen", false);
					Boo.Lang.Runtime.RuntimeServices.SetProperty(player.GetComponent("LPThirdPersonController"), "moveDirection", player.transform.TransformDirection(UnityEngine.Vector3.forward));
					// The rig is placed on the player and only its yaw is kept, so no pitch or
					// roll carries into normal play.
					mcCamera.transform.position = player.transform.position;
					mcCamera.transform.localEulerAngles = new UnityEngine.Vector3(0, mcCamera.transform.localEulerAngles.y, 0);
					UnityEngine.Vector3 scrollerPosition = scroller.transform.localPosition;
					scrollerPosition.z = -5;
					scroller.transform.localPosition = scrollerPosition;
					Boo.Lang.Runtime.RuntimeServices.SetProperty(mcCamera.GetComponent("MasterCamera"), "enabled", true);
					Boo.Lang.Runtime.RuntimeServices.SetProperty(mcCamera.GetComponent("MasterCamera"), "hRotation", 0);
					Boo.Lang.Runtime.RuntimeServices.SetProperty(mcCamera.GetComponent("MasterCamera"), "vRotation", rotationObject.transform.eulerAngles.x);
					Boo.Lang.Runtime.RuntimeServices.SetProperty(mcCamera.GetComponent("MasterCamera"), "preferredDistance", 8.0f);
					Boo.Lang.Runtime.RuntimeServices.SetProperty(mcCamera.GetComponent("MCScroll"), "enabled", true);
					FadeInOrOut.FadeAndLoadLevel(true, new UnityEngine.Color(1, 1, 1, 0.2f), 0.5f, 0);
					event1Active = false;
					// Destroying this component stops its LateUpdate and OnTriggerEnter, so the
					// event cannot run again.
					UnityEngine.Object.Destroy(this);
				}
			}
		}
	}
	/// <summary>
	/// event1Time set here is the zero point for every time check in LateUpdate.
	/// </summary>
	public virtual void startEvent1()
	{
		event1Active = true;
		event1Time = UnityEngine.Time.time;
		// Cleared at once so later trigger entries during the event are ignored.
		event1Enabled = false;
		Boo.Lang.Runtime.RuntimeServices.SetProperty(camera1.GetComponent("SunShafts"), "enabled", true);
		Boo.Lang.Runtime.RuntimeServices.SetProperty(camera1.GetComponent("BloomAndLensFlares"), "bloomIntensity", 5.0f);
		Boo.Lang.Runtime.RuntimeServices.SetProperty(glowLight1.GetComponent("Light"), "intensity", 0.3f);
		Boo.Lang.Runtime.RuntimeServices.SetProperty(glowLight2.GetComponent("flickerLight"), "lightActive", true);
		Boo.Lang.Runtime.RuntimeServices.SetProperty(player.GetComponent("LPThirdPersonController"), "Frozen", true);
		player.animation.Play("Standing");
		UnityEngine.GameObject.Find("BootDust").particleEmitter.emit = false;
		Boo.Lang.Runtime.RuntimeServices.SetProperty(mcCamera.GetComponent("MasterCamera"), "enabled", false);
		Boo.Lang.Runtime.RuntimeServices.SetProperty(mcCamera.GetComponent("MCScroll"), "enabled", false);
		mcCamera.transform.position = cameraWaypoint.transform.position;
		rotationObject.transform.localRotation = UnityEngine.Quaternion.Euler(UnityEngine.Vector3.zero);
		UnityEngine.Vector3 scrollerPosition = scroller.transform.localPosition;
		// The scroller is pulled to z = -8 for the event; the restore sets -5.
		scrollerPosition.z = -8;
		scroller.transform.localPosition = scrollerPosition;
		audio.Play();
	}
	public virtual void OnTriggerEnter(UnityEngine.Collider other)
	{
		if (other.gameObject.name == "Player" && event1Enabled)
		{
			startEvent1();
		}
	}
}
