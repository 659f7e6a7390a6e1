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

	public void Dispose()
	{
		Assert.Equal(0, Host.ExceptionCount);
		Host.Reset();
		if (Directory.Exists(saveDir)) Directory.Delete(saveDir, true);
	}
}
