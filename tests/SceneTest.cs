// Base of the tests: a fresh engine scene, fresh game statics and a fresh save folder for each test, run one at a time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest : IDisposable
{
	static Dictionary<FieldInfo, object> initialStatics;
	protected readonly string saveDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected SceneTest()
	{
		Host.Reset();
		Application.persistentDataPath = saveDir;
		RestoreStatics();
	}

	// The game's static fields go back to the values they had before the first test, so no test sees another's.
	static void RestoreStatics()
	{
		bool first = initialStatics == null;
		if (first)
		{
			initialStatics = new Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(logTracker).Assembly.GetTypes())
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsLiteral && !f.IsInitOnly && !t.IsGenericTypeDefinition) initialStatics[f] = Copy(f.GetValue(null));
		}
		else
			foreach (KeyValuePair<FieldInfo, object> pair in initialStatics) pair.Key.SetValue(null, Copy(pair.Value));
		SteamworksInterface.Unlocked.Clear();
	}

	static object Copy(object value)
	{
		if (value is UnityScript.Lang.Array) return new UnityScript.Lang.Array((object[])((UnityScript.Lang.Array)value).ToBuiltin(typeof(object)));
		if (value is System.Array) return ((System.Array)value).Clone();
		return value;
	}

	/// <summary>No fade-out overlay is left covering the screen: at most a fade-in that clears itself stands.</summary>
	protected static void AssertScreenUncovered()
	{
		GameObject fade = GameObject.Find("/FadeInOut");
		Assert.True(fade == null || ((FadeInOrOut)fade.GetComponent(typeof(FadeInOrOut))).fadeIn);
	}

	/// <summary>A trigger box of 0.3 for the i-th button of a row 2 in front of a player at the origin, at the arm's height.</summary>
	protected static void ButtonBox(GameObject button, int i)
	{
		BoxCollider box = (BoxCollider)button.AddComponent(typeof(BoxCollider));
		box.isTrigger = true;
		box.size = new Vector3(0.3f, 0.3f, 0.3f);
		button.transform.position = new Vector3(0.4f * i - 0.6f, 0.5f, 2);
	}

	/// <summary>
	/// Steers the robot arm's tip by input (arm mode on, the player facing +z) until its place is inside the box;
	/// returns the tip's collider for the trigger message that physics would then send.
	/// </summary>
	protected static Collider ArmReach(Collider target)
	{
		BoxCollider box = (BoxCollider)target;
		Transform tip = GameObject.Find("/Player/robotArm/robotArmTarget").transform;
		string[] axes = { "Horizontal", "Mouse Y", "Vertical" };
		for (int frame = 0; frame < 300; frame++)
		{
			Vector3 d = box.transform.position + box.center - tip.position;
			float[] off = { d.x, d.y, d.z }, half = { box.size.x / 2, box.size.y / 2, box.size.z / 2 };
			bool inside = true;
			for (int a = 0; a < 3; a++)
			{
				float steer = Math.Abs(off[a]) < half[a] ? 0 : Math.Sign(off[a]);
				inside &= steer == 0;
				Host.SetAxis(axes[a], steer);
			}
			if (inside) return tip.collider;
			Host.Step(0.02f);
		}
		Assert.Fail("the arm's tip cannot reach " + box.name);
		return null;
	}

	public void Dispose()
	{
		Assert.Equal(0, Host.ExceptionCount);
		Host.Reset();
		if (Directory.Exists(saveDir)) Directory.Delete(saveDir, true);
	}
}
