// Shared helpers of the Cutscenes tests: the standard scene with Aelita, trigger objects with their waypoints, firing as the Player.
using System.Reflection;
using UnityEngine;

public abstract class CutsceneTest : SceneTest
{
	/// <summary>STD (player, camera rig, BootDust) plus /Aelita with her AI. Call Scenes.Wake after adding the rest.</summary>
	protected static GameObject Std()
	{
		Scenes.BuildStd();
		return Scenes.Root("Aelita", typeof(CharacterController), typeof(Animation), typeof(AI));
	}

	/// <summary>
	/// A root object named after T with an AudioSource, a trigger BoxCollider and T; every unset public
	/// Transform or GameObject field of T gets a root object of the field's name at (10n, 0, 10);
	/// targetMusic gets the music box (AudioSource and playMusic).
	/// </summary>
	protected static T Trigger<T>() where T : Component
	{
		GameObject go = Scenes.Root(typeof(T).Name, typeof(AudioSource), typeof(BoxCollider));
		go.collider.isTrigger = true;
		T script = (T)go.AddComponent(typeof(T));
		int n = 0;
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if ((f.FieldType != typeof(Transform) && f.FieldType != typeof(GameObject)) || f.GetValue(script) as UnityEngine.Object != null) continue;
			GameObject point = Scenes.Root(f.Name);
			point.transform.position = new Vector3(10 * ++n, 0, 10);
			if (f.Name == "targetMusic") { point.AddComponent(typeof(AudioSource)); point.AddComponent(typeof(playMusic)); }
			f.SetValue(script, f.FieldType == typeof(Transform) ? (object)point.transform : point);
		}
		return script;
	}

	protected static GameObject Player { get { return GameObject.Find("Player"); } }
	protected static GameObject Rig { get { return GameObject.Find("/MasterCameraRig"); } }
	protected static Camera Camera1 { get { return GameObject.Find("MC.Camera").camera; } }
	protected static LPThirdPersonController Controller { get { return (LPThirdPersonController)Player.GetComponent(typeof(LPThirdPersonController)); } }
	protected static T Get<T>(string name) where T : Component { return (T)GameObject.Find(name).GetComponent(typeof(T)); }

	/// <summary>The Player walks into the trigger.</summary>
	protected static void Enter(Component trigger) { trigger.gameObject.SendMessage("OnTriggerEnter", Player.collider); }

	/// <summary>Runs frames until the given game time (seconds since the scene began).</summary>
	protected static void RunTo(float time)
	{
		while (Time.time < time - 1e-4f) Host.Step(0.02f);
	}
}
