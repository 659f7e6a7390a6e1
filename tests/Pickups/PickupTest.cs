// Shared helpers of the Pickups tests: plain scene objects, trigger colliders and input frames.
using System;
using UnityEngine;

public abstract class PickupTest : SceneTest
{
	/// <summary>A new active object (under parent when given) with the components.</summary>
	protected static GameObject Obj(string name, GameObject parent = null, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	/// <summary>A new object holding one component of type T, which it returns.</summary>
	protected static T Add<T>(string name, GameObject parent = null) where T : Component
	{
		return (T)Obj(name, parent, typeof(T)).GetComponent(typeof(T));
	}

	/// <summary>A collider on a new object of that name (Player, pickUpArea, glowRock, ...).</summary>
	protected static Collider Touch(string name, string tag = "Untagged")
	{
		Collider c = Add<BoxCollider>(name);
		c.gameObject.tag = tag;
		return c;
	}

	protected static void Enter(Component target, Collider other) { target.gameObject.SendMessage("OnTriggerEnter", other); }

	/// <summary>Holds the button down for one frame.</summary>
	protected static void Press(string button)
	{
		Host.PressButton(button);
		Host.Step(0.02f);
	}

	/// <summary>The start program's ground (top at y = -1, so a player at y = 0 stands on it), woken at once.</summary>
	protected static void Ground()
	{
		Scenes.Ground();
		Scenes.Wake();
	}

	/// <summary>A floating glow rock that can be gripped (its trigger collider keeps it from blocking the player).</summary>
	protected static GameObject Rock()
	{
		GameObject rock = Obj("glowRock", null, typeof(BoxCollider), typeof(Rigidbody), typeof(glowRocks));
		rock.tag = "Gripable";
		rock.collider.isTrigger = true;
		rock.transform.position = new Vector3(0, 0, 2);
		return rock;
	}

	/// <summary>A ParticleEmitter that starts off (the stand-in's emitters start on).</summary>
	protected static ParticleEmitter Emitter(string name, GameObject parent = null)
	{
		ParticleEmitter e = Add<ParticleEmitter>(name, parent);
		e.emit = false;
		return e;
	}
}
