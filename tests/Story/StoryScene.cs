// Scene helpers of the story tests: STD on a floor, /Aelita, and a cutscene trigger with an object for each of its object fields.
using System;
using System.Reflection;
using UnityEngine;

static class StoryScene
{
	/// <summary>STD on a wide floor, /Aelita if asked, and the cutscene T on a trigger named "cutscene"; Wake is left to the caller.</summary>
	public static T Build<T>(bool aelita = false) where T : Component
	{
		Scenes.BuildStd();
		Scenes.Ground();
		if (aelita)
		{
			GameObject a = Scenes.Root("Aelita", typeof(CharacterController), typeof(Animation), typeof(AI));
			Scenes.Add(a, "flyingLight", typeof(Light), typeof(AudioSource));
			Scenes.Add(a, "flyingParticles", typeof(ParticleEmitter));
		}
		GameObject holder = Scenes.Root("cutscene", typeof(BoxCollider), typeof(AudioSource));
		holder.collider.isTrigger = true;
		Component c = holder.AddComponent(typeof(T));
		Fill(c);
		return (T)c;
	}

	/// <summary>Each Transform and GameObject field gets a root object named after it, apart from the others, with sound, animation and quiet particles.</summary>
	public static void Fill(Component c)
	{
		int n = 0;
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.FieldType != typeof(Transform) && f.FieldType != typeof(GameObject)) continue;
			GameObject go = Scenes.Root(f.Name, typeof(AudioSource), typeof(Animation), typeof(ParticleSystem), typeof(ParticleEmitter));
			go.particleEmitter.emit = false;
			go.transform.position = new Vector3(10 * ++n, 0, 5);
			f.SetValue(c, f.FieldType == typeof(GameObject) ? (object)go : go.transform);
		}
	}

	/// <summary>Wakes the scene, runs a frame so every Start has run, and lets the Player enter the trigger of c.</summary>
	public static void Enter(Component c)
	{
		Scenes.Wake();
		Host.Step(0.02f);
		c.gameObject.SendMessage("OnTriggerEnter", GameObject.Find("Player").collider);
	}

	public static Vector3 At(string path) { return GameObject.Find(path).transform.position; }
}
