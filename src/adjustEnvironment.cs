/// <summary>
/// Applies a set of scene environment changes when an object named "Player" enters this trigger: it
/// toggles objects and sets fog, ambient light, skybox, sun lights, visor material, footstep dust
/// and the camera's GlobalFog settings. Start looks up the player, visor, camera and sun objects by
/// path. OnTriggerEnter launches the makeAdjustments coroutine, which applies instant changes. When
/// fadeTime is nonzero, the coroutine instead records starting values and sets fadeFog, and Update
/// then interpolates scene fog density and GlobalFog height toward the targets over fadeTime
/// seconds.
/// </summary>
[System.Serializable]
public class adjustEnvironment : UnityEngine.MonoBehaviour
{
	public UnityEngine.Material visorMaterial;
	public UnityEngine.Material newSky;
	private UnityEngine.Light priSun;
	private UnityEngine.Light secSun;
	private UnityEngine.GameObject player;
	private UnityEngine.GameObject mcCamera;
	private UnityEngine.GameObject camera1;
	private UnityEngine.GameObject rotationPoint;
	public float fogDensity;
	public UnityEngine.Color fogColor;
	public UnityEngine.Color ambientLight;
	public bool setSunIntensity;
	public float priSunIntensity;
	public float secSunIntensity;
	public bool setPriSunColor;
	public UnityEngine.Color priSunColor;
	public bool setSecSunColor;
	public UnityEngine.Color secSunColor;
	public bool disableFlare;
	public bool enableFootDust;
	public float cameraFogStartDistance;
	public float cameraFogDensity;
	public UnityEngine.Color cameraFogColor;
	public float cameraFogHeightScale;
	public float cameraFogHeight;
	private float oldCamFogHeight;
	private float lerpCamFogHeight;
	public float fadeTime;
	/// <summary>
	/// One flag covers both fades; makeAdjustments sets it and Update clears it once fadePercent
	/// reaches 1.
	/// </summary>
	private bool fadeFog;
	private float oldFogDensity;
	private float startTime;
	private float lerpFog;
	private UnityEngine.GameObject visor;
	private float fadePercent;
	public bool onlyTriggerOnce;
	public UnityEngine.Transform[] objectsToEnable;
	public UnityEngine.Transform[] objectsToDisable;
	/// <summary>
	/// Cleared at the start of makeAdjustments, so re-entering the trigger mid-run starts no second
	/// coroutine.
	/// </summary>
	private bool eventEnabled;
	
	
	public adjustEnvironment()
	{
		this.fogDensity = 0.004f;
		this.fogColor = new UnityEngine.Color(0.85882354f, 0.80784315f, 0.52156866f, 1f);
		this.ambientLight = new UnityEngine.Color(0.11372549f, 0.11764706f, 0f, 1f);
		this.setSunIntensity = true;
		this.priSunIntensity = 0.65f;
		this.secSunIntensity = 0.2f;
		this.enableFootDust = true;
		this.onlyTriggerOnce = true;
		this.eventEnabled = true;
	}
	
	public virtual void Start()
	{
		this.player = UnityEngine.GameObject.Find("/Player");
		this.visor = UnityEngine.GameObject.Find("basicVisor");
		this.mcCamera = UnityEngine.GameObject.Find("/MasterCameraRig");
		this.camera1 = UnityEngine.GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		this.rotationPoint = UnityEngine.GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint");
		// The sun lights stay null when these objects are absent; the intensity block in
		// makeAdjustments checks both before using them.
		if (UnityEngine.GameObject.Find("/SunPrimaryDay"))
		{
			this.priSun = UnityEngine.GameObject.Find("/SunPrimaryDay").light;
		}
		if (UnityEngine.GameObject.Find("/SunSecondaryDay"))
		{
			this.secSun = UnityEngine.GameObject.Find("/SunSecondaryDay").light;
		}
	}
	
	public virtual void Update()
	{
		if (this.fadeFog)
		{
			// Elapsed fraction of the fade: with fadeTime 2 and 1 second since startTime, this
			// gives 0.5. Mathf.Lerp clamps it, so a value past 1 on the last frame yields exactly
			// the target.
			this.fadePercent = (UnityEngine.Time.time - this.startTime) / this.fadeTime;
			// A zero fogDensity leaves scene fog density alone, matching makeAdjustments, which
			// then never records oldFogDensity.
			if (this.fogDensity != 0)
			{
				this.lerpFog = UnityEngine.Mathf.Lerp(this.oldFogDensity, this.fogDensity, this.fadePercent);
				UnityEngine.RenderSettings.fogDensity = this.lerpFog;
			}
			this.lerpCamFogHeight = UnityEngine.Mathf.Lerp(this.oldCamFogHeight, this.cameraFogHeight, this.fadePercent);
			(this.camera1.GetComponent("GlobalFog") as GlobalFog).height = this.lerpCamFogHeight;
			if (!(this.fadePercent < 1))
			{
				this.fadeFog = false;
				UnityEngine.MonoBehaviour.print("done fading");
			}
		}
	}
	
	public virtual void OnTriggerEnter( UnityEngine.Collider other )
	{
		if (other.gameObject.name == "Player" && this.eventEnabled)
		{
			this.StartCoroutine_Auto(this.makeAdjustments());
		}
	}
	
	public virtual System.Collections.IEnumerator makeAdjustments()
	{
		this.eventEnabled = false;
		foreach (UnityEngine.Transform i in this.objectsToEnable)
		{
			i.gameObject.SetActiveRecursively(true);
		}
		foreach (UnityEngine.Transform j in this.objectsToDisable)
		{
			j.gameObject.SetActiveRecursively(false);
		}
		if (this.visorMaterial != null)
		{
			this.visor.renderer.material = this.visorMaterial;
		}
		// Fog density either snaps at once when fadeTime is zero or is handed to Update, which
		// lerps from the current value.
		if (this.fogDensity != 0)
		{
			if (this.fadeTime == 0)
			{
				UnityEngine.RenderSettings.fogDensity = this.fogDensity;
			}
			else
			{
				this.oldFogDensity = UnityEngine.RenderSettings.fogDensity;
				this.fadeFog = true;
			}
		}
		UnityEngine.RenderSettings.fogColor = this.fogColor;
		UnityEngine.RenderSettings.ambientLight = this.ambientLight;
		if (this.newSky)
		{
			UnityEngine.RenderSettings.skybox = this.newSky;
		}
		if (this.setSunIntensity && this.priSun && this.secSun)
		{
			this.priSun.light.enabled = true;
			this.secSun.light.enabled = true;
			this.priSun.light.intensity = this.priSunIntensity;
			// With brightenDark set, each sun gets 0.1 extra, so 0.65 becomes 0.75; isBright
			// records that the brightening was applied.
			if (userPrefs.brightenDark)
			{
				this.priSun.light.intensity += 0.1f;
				userPrefs.isBright = true;
			}
			this.secSun.light.intensity = this.secSunIntensity;
			if (userPrefs.brightenDark)
			{
				this.secSun.light.intensity += 0.1f;
				userPrefs.isBright = true;
			}
		}
		if (this.setPriSunColor)
		{
			this.priSun.light.color = this.priSunColor;
		}
		if (this.setSecSunColor)
		{
			this.secSun.light.color = this.secSunColor;
		}
		if (this.disableFlare)
		{
			this.priSun.light.flare = null;
		}
		(this.player.GetComponent("LPThirdPersonController") as LPThirdPersonController).dustEnabled = this.enableFootDust;
		(this.camera1.GetComponent("GlobalFog") as GlobalFog).startDistance = this.cameraFogStartDistance;
		(this.camera1.GetComponent("GlobalFog") as GlobalFog).globalDensity = this.cameraFogDensity;
		(this.camera1.GetComponent("GlobalFog") as GlobalFog).heightScale = this.cameraFogHeightScale;
		// Same split as for fog density: instant when fadeTime is zero, otherwise Update lerps
		// from the current height.
		if (this.fadeTime == 0)
		{
			(this.camera1.GetComponent("GlobalFog") as GlobalFog).height = this.cameraFogHeight;
		}
		else
		{
			this.oldCamFogHeight = (this.camera1.GetComponent("GlobalFog") as GlobalFog).height;
			this.fadeFog = true;
		}
		if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.cameraFogColor, null))
		{
			(this.camera1.GetComponent("GlobalFog") as GlobalFog).globalFogColor = this.cameraFogColor;
		}
		else
		{
			(this.camera1.GetComponent("GlobalFog") as GlobalFog).globalFogColor = this.fogColor;
		}
		// The fade clock starts only after every setting is applied; Update reads it from the next
		// frame on.
		this.startTime = UnityEngine.Time.time;
		// Waits out the fade before removing this component so Update can run it. Otherwise no
		// yield occurs: the whole coroutine runs inside StartCoroutine and the trigger is re-armed
		// at once.
		if (this.onlyTriggerOnce)
		{
			yield return new UnityEngine.WaitForSeconds(this.fadeTime);
			UnityEngine.Object.Destroy(this);
		}
		this.eventEnabled = true;
	}
	
}
