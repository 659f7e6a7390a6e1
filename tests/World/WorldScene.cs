// Scene helpers of the World tests: STD on the ground with a respawn point, props for a script's fields, the Player's triggers.
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

static class World
{
	public const string Camera = "/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera";
	static int spread;

	/// <summary>
	/// The standard scene on the ground, its camera already at the rig's 5 units (so the player's mesh shows), and a
	/// respawn point at (20,0,0); call Scenes.Wake after adding to it.
	/// </summary>
	public static GameObject Std()
	{
		GameObject player = Scenes.BuildPlayer();
		Scenes.BuildCameraRig(player).transform.Find("MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller").localPosition = new Vector3(0, 0, -5);
		Scenes.Root("BootDust", typeof(ParticleEmitter));
		Scenes.Ground();
		respawnPoint respawn = Script<respawnPoint>("respawnPoint");
		respawn.initialRespawn = respawn;
		respawn.transform.position = new Vector3(20, 0, 0);
		return player;
	}

	/// <summary>A new root holding the script T and the other components.</summary>
	public static T Script<T>(string name, params Type[] more) where T : Component
	{
		return (T)Scenes.Root(name, more).AddComponent(typeof(T));
	}

	/// <summary>Gives each unset public Transform, GameObject and Light field of c a root of its own, 10 apart.</summary>
	public static void Props(Component c)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if ((f.FieldType != typeof(Transform) && f.FieldType != typeof(GameObject) && f.FieldType != typeof(Light)) || (UnityEngine.Object)f.GetValue(c)) continue;
			GameObject go = Scenes.Root(f.Name);
			go.transform.position = new Vector3(10 * ++spread % 500, 0, 10);
			if (f.FieldType == typeof(Light)) go.AddComponent(typeof(Light));
			f.SetValue(c, f.FieldType == typeof(GameObject) ? (object)go : go.GetComponent(f.FieldType));
		}
	}

	/// <summary>A child of parent with a ParticleEmitter that is not emitting.</summary>
	public static ParticleEmitter Emitter(Transform parent, string name = "emitter")
	{
		ParticleEmitter emitter = (ParticleEmitter)Scenes.Add(parent.gameObject, name, typeof(ParticleEmitter)).GetComponent(typeof(ParticleEmitter));
		emitter.emit = false;
		return emitter;
	}

	public static void Enter(Component trigger) { trigger.gameObject.SendMessage("OnTriggerEnter", GameObject.Find("Player").collider); }
	public static void Exit(Component trigger) { trigger.gameObject.SendMessage("OnTriggerExit", GameObject.Find("Player").collider); }
	public static T Get<T>(string path) where T : Component { return (T)GameObject.Find(path).GetComponent(typeof(T)); }
	public static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual); }
}
