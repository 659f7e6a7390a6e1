// The start program's scene code: builds the menu scene and each level's few objects, as the engine's scene files would.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	/// <summary>The start script that each level gets; wasteland has none, startOver returns to the menu.</summary>
	public static readonly Dictionary<string, Type> StartScripts = new Dictionary<string, Type>
	{
		{ "landingSite", typeof(landingSiteStartScript) }, { "russianTown", typeof(russianTownStartScript) },
		{ "nightfall", typeof(nightFallStartScript) }, { "deadForest", typeof(deadForestStartScript) },
		{ "cliffs", typeof(cliffsStartScript) }, { "crater", typeof(craterStartScript) },
		{ "greenland", typeof(greenlandStartScript) }, { "startOver", typeof(startOverStartScript) },
	};

	/// <summary>/masterController/mainMenuGUI/Camera, the parent of the chapter buttons.</summary>
	public static GameObject MenuCamera;

	/// <summary>The Doc, Log and Sci tables of the PDA, as the menu scene built them.</summary>
	public static GameObject[] Tables = new GameObject[3];

	/// <summary>Every root object built here (destroyed ones compare equal to null).</summary>
	public static readonly List<GameObject> Roots = new List<GameObject>();

	static readonly List<GameObject> building = new List<GameObject>();

	/// <summary>A new root object, kept inactive until Wake so that every Awake sees the finished scene.</summary>
	public static GameObject Root(string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.active = false;
		building.Add(go);
		Roots.Add(go);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	/// <summary>A new child of parent with the given components.</summary>
	public static GameObject Add(GameObject parent, string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	/// <summary>A chain of plain children, "a/b/c" under parent; returns the last.</summary>
	public static GameObject Chain(GameObject parent, string path)
	{
		foreach (string name in path.Split('/')) parent = Add(parent, name);
		return parent;
	}

	/// <summary>Activates the roots built since the last Wake, in order; their Awake messages run now.</summary>
	public static void Wake()
	{
		foreach (GameObject go in building) go.active = true;
		building.Clear();
	}

	static GameObject At(GameObject go, float x, float y, float z)
	{
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	/// <summary>An NGUI button: gameButtons (and the extra components) plus a Label child.</summary>
	public static GameObject Button(GameObject parent, string name, params Type[] extra)
	{
		GameObject button = Add(parent, name, extra);
		button.AddComponent(typeof(gameButtons));
		((UILabel)Add(button, "Label", typeof(UILabel)).GetComponent(typeof(UILabel))).text = name;
		return button;
	}

	/// <summary>The suns that the level scripts and the brightenDark option look up.</summary>
	public static void Suns()
	{
		((Light)Root("SunPrimaryDay", typeof(Light)).GetComponent(typeof(Light))).intensity = 0.5f;
		((Light)Root("SunSecondaryDay", typeof(Light)).GetComponent(typeof(Light))).intensity = 0.3f;
	}

	/// <summary>A wide solid box under y = -1 for the player to stand on, where a level's terrain would be.</summary>
	public static GameObject Ground()
	{
		GameObject ground = At(Root("ground", typeof(BoxCollider)), 0, -1.5f, 0);
		((BoxCollider)ground.collider).size = new Vector3(10000, 1, 10000);
		return ground;
	}

	/// <summary>
	/// The menu scene: /masterController with the menus, the PDA and the loading camera (placed far above
	/// the levels, so that the colliders NGUI gives the buttons are out of the player's way), the log entry
	/// prefab and the suns.
	/// </summary>
	public static GameObject BuildMenu()
	{
		GameObject master = At(Root("masterController"), 0, 10000, 0);
		GameObject camera = MenuCamera = Chain(master, "mainMenuGUI/Camera");
		GameObject anchor = Add(camera, "Anchor");
		Button(anchor, "newGame");
		GameObject resume = Button(anchor, "resumeGame");
		resume.active = false;
		GameObject last = Button(anchor, "lastCheckpoint");
		Button(anchor, "quit");
		foreach (string code in new[] { "EN", "FR", "ES", "DE", "RU" }) Button(anchor, code);
		GameObject options = Add(anchor, "optionsPanel");
		foreach (string box in new[] { "invertLook", "cameraAutoCenter", "highQuality", "brightenDark" })
			((UICheckbox)Button(options, box, typeof(UICheckbox)).GetComponent(typeof(UICheckbox))).isChecked = box == "cameraAutoCenter" || box == "highQuality";
		UIButtonKeys[] keys = new UIButtonKeys[20];
		for (int n = 1; n <= 20; n++)
		{
			GameObject chapter = Add(camera, n.ToString(), typeof(gameButtons));
			Add(chapter, "Label", typeof(UILabel));
			Add(chapter, "LabelShadow", typeof(UILabel));
			keys[n - 1] = (UIButtonKeys)Add(chapter, "Backing", typeof(UILabel), typeof(UIButtonKeys)).GetComponent(typeof(UIButtonKeys));
			keys[n - 1].enabled = false;
		}
		GameObject pdaCamera = Chain(master, "pdaGUI/Camera");
		pdaCamera.AddComponent(typeof(Camera));
		pdaCamera.camera.enabled = false;
		GameObject pda = Add(pdaCamera, "Anchor");
		string[] kinds = { "Doc", "Log", "Sci" };
		GameObject[] panels = new GameObject[3];
		for (int k = 0; k < 3; k++)
		{
			panels[k] = Add(pda, kinds[k] + "Panel");
			GameObject list = Add(panels[k], kinds[k] + "List");
			Tables[k] = Add(Add(list, "SubPanel", typeof(UIPanel), typeof(UIDraggablePanel)), "Table");
			Button(pda, kinds[k] + "Button");
		}
		GameObject hud = Add(Chain(master, "hudGUI/Camera"), "Anchor", typeof(alertMsg), typeof(chapterMsg), typeof(subtitlesMsg), typeof(AudioSource));
		alertMsg alert = (alertMsg)hud.GetComponent(typeof(alertMsg));
		alert.tween = Add(hud, "alertTween", typeof(TweenPosition));
		alert.alertLabel = Add(alert.tween, "alertLabel", typeof(UILabel));
		chapterMsg banner = (chapterMsg)hud.GetComponent(typeof(chapterMsg));
		banner.tween = Add(hud, "chapterTween", typeof(TweenPosition));
		banner.chapterLabel = Add(banner.tween, "chapterLabel", typeof(UILabel));
		((subtitlesMsg)hud.GetComponent(typeof(subtitlesMsg))).subtitleLabel = Add(hud, "subtitleLabel", typeof(UILabel));
		GameObject loading = Add(master, "loadingCamera", typeof(Camera), typeof(Animation), typeof(AudioSource));
		loading.camera.enabled = false;

		mainMenu menu = (mainMenu)master.AddComponent(typeof(mainMenu));
		master.AddComponent(typeof(userPrefs));
		master.AddComponent(typeof(logTracker));
		((pauseMenu)master.AddComponent(typeof(pauseMenu))).menuGUI = camera;
		showHidePDA handheld = (showHidePDA)master.AddComponent(typeof(showHidePDA));
		handheld.pdaCamera = pdaCamera;
		handheld.docPanel = panels[0];
		handheld.logPanel = panels[1];
		handheld.sciPanel = panels[2];
		handheld.docTable = Tables[0];
		handheld.logTable = Tables[1];
		handheld.sciTable = Tables[2];
		menu.resumeBtn = resume;
		menu.lastCheckpointBtn = last;
		menu.loadingCamera = loading;
		menu.chapBtnKeys = keys;
		menu.logEntryPrefab = BuildLogEntryPrefab().transform;
		Suns();
		Wake();
		return master;
	}

	/// <summary>The PDA entry prefab that mainMenu and logEntry clone: Title, Tween/Description and ExpandBtn. Kept across loads.</summary>
	public static GameObject BuildLogEntryPrefab()
	{
		GameObject entry = Root("logEntryPrefab");
		Add(entry, "Title", typeof(UILabel));
		Add(Add(entry, "Tween"), "Description", typeof(UILabel));
		Add(entry, "ExpandBtn", typeof(UIButtonKeys));
		UnityEngine.Object.DontDestroyOnLoad(entry);
		return entry;
	}

	/// <summary>
	/// The camera rig: MasterCamera and MCScroll on /MasterCameraRig, the chain down to MC.Camera (Camera and
	/// the image effects) and the four MC.Collider points.
	/// </summary>
	public static GameObject BuildCameraRig(GameObject player)
	{
		GameObject rig = Root("MasterCameraRig", typeof(AudioSource));
		GameObject camera = Chain(rig, "MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		foreach (Type t in new[] { typeof(Camera), typeof(DepthOfField34), typeof(Vignetting), typeof(GlobalFog), typeof(SunShafts), typeof(BloomAndLensFlares), typeof(NoiseEffect), typeof(SSAOEffect), typeof(cameraShake) })
			camera.AddComponent(t);
		for (int i = 0; i < 4; i++) Add(camera, "MC.Collider" + i);
		camera.transform.parent.localPosition = new Vector3(0, 0, -5);	// the scroller starts at MasterCamera's preferredDistance
		MasterCamera master = (MasterCamera)rig.AddComponent(typeof(MasterCamera));
		MCScroll scroll = (MCScroll)rig.AddComponent(typeof(MCScroll));
		master.player = player;
		scroll.targetMesh = player.transform.Find("AstronautMesh").gameObject;
		return rig;
	}

	/// <summary>
	/// /Player (tag Player) with CharacterController, LPThirdPersonController, characterDamage and Animation,
	/// the children the scripts look up (the robot arm's tip robotArmTarget with its gripper armPickUpArea),
	/// and the ragdoll prefab that characterDamage clones on a death.
	/// </summary>
	public static GameObject BuildPlayer()
	{
		GameObject player = Root("Player");
		player.tag = "Player";
		GameObject spine = Chain(player, "Armature_001/master/spine_base");
		Add(spine, "holdPoint");
		Add(spine, "robotArmAnimated");
		Add(player, "pickUpArea");
		Add(player, "Footsteps", typeof(AudioSource));
		Add(player, "FootstepsWalk", typeof(AudioSource));
		GameObject tip = Add(Add(player, "robotArm", typeof(robotArmControl)), "robotArmTarget", typeof(CharacterController), typeof(makeArmPushStuff), typeof(deployCollider));
		tip.transform.localPosition = new Vector3(0, 0.5f, 1);	// the arm's tip rests in front of the player's chest
		Add(tip, "armPickUpArea", typeof(BoxCollider), typeof(gripItem)).collider.isTrigger = true;
		Add(player, "AstronautMesh", typeof(SkinnedMeshRenderer));
		Add(player, "JetLight", typeof(Light));
		Add(player, "Jet1", typeof(ParticleRenderer));
		Add(player, "Jet2", typeof(ParticleRenderer));
		Add(player, "landingDust", typeof(ParticleEmitter));
		foreach (Type t in new[] { typeof(CharacterController), typeof(Animation), typeof(LPThirdPersonController), typeof(characterDamage) })
			player.AddComponent(t);
		LPThirdPersonController control = (LPThirdPersonController)player.GetComponent(typeof(LPThirdPersonController));
		control.walkAnimation = "SimpleWalk";	// the prefab's clips (idle keeps "Standing") and its jet, off until the jetpack lifts
		control.runAnimation = "Jog1";
		control.jumpAnimation = "AstronautFallingLoop";
		player.transform.Find("JetLight").light.enabled = false;
		player.transform.Find("Jet1").renderer.enabled = player.transform.Find("Jet2").renderer.enabled = false;
		GameObject ragdoll = At(Root("PlayerRagdollFly"), 0, -1000, 0);
		Add(Chain(ragdoll, "Armature_001/master/spine_base"), "robotArmAnimated");
		ragdoll.transform.Find("Armature_001/master/spine_base").gameObject.AddComponent(typeof(Rigidbody));
		((characterDamage)player.GetComponent(typeof(characterDamage))).deadReplacementAboveGround = ragdoll.transform;
		return player;
	}

	/// <summary>The standard scene ("STD"): the player, the camera rig and BootDust. Call Wake after adding to it.</summary>
	public static GameObject BuildStd()
	{
		GameObject player = BuildPlayer();
		BuildCameraRig(player);
		Root("BootDust", typeof(ParticleEmitter));
		return player;
	}

	/// <summary>
	/// Builds a loaded level (hook it to Host.LevelLoaded): STD on the ground, /Aelita, /triggers with one environment zone,
	/// the suns, /cameraWaypoint0, /BlackOut, a respawn point, and the level's start script with an object for
	/// each of its Transform, GameObject and Light fields (the spawn points and the intro's props).
	/// </summary>
	public static void BuildLevel(string level)
	{
		Type script;
		StartScripts.TryGetValue(level, out script);
		if (level != "startOver")
		{
			BuildStd();
			Ground();
			Root("Aelita");
			Add(Root("triggers"), "defaultEnvironment");
			Suns();
			At(Root("cameraWaypoint0"), 0, 40, -60);
			Root("BlackOut");
			respawnPoint respawn = (respawnPoint)At(Root("respawnPoint", typeof(respawnPoint)), 20, 0, 5).GetComponent(typeof(respawnPoint));
			respawn.initialRespawn = respawn;
		}
		if (script != null)
		{
			GameObject holder = Root(level + "Start", typeof(AudioSource));
			Component start = holder.AddComponent(script);
			int n = 0;
			foreach (FieldInfo f in script.GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (f.FieldType != typeof(Transform) && f.FieldType != typeof(GameObject) && f.FieldType != typeof(Light)) continue;
				n++;
				GameObject go = At(Root(f.Name), 100 * n, 0, 0);
				if (f.FieldType == typeof(Light)) go.AddComponent(typeof(Light));
				f.SetValue(start, f.FieldType == typeof(GameObject) ? (object)go : go.GetComponent(f.FieldType));
			}
		}
		Wake();
	}
}
