// Stand-in of the engine's static services: time, input, application, screen, render settings, logging, GUI and ray casts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		internal static int frameCount;
	}

	public static class Input
	{
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly HashSet<string> keys = new HashSet<string>();
		internal static HashSet<string> pressed = new HashSet<string>(), down = new HashSet<string>();

		/// <summary>
		/// An axis that was never set reads 0 here, unlike Unity, which throws for an axis name
		/// missing from its input settings.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
		public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }
		public static bool GetKey(string name) { return keys.Contains(name); }
		public static void ResetInputAxes() { axes.Clear(); down.Clear(); }
	}

	public static class Application
	{
		internal static string pendingLevel;
		internal static AsyncOperation pendingOperation;

		public static string persistentDataPath { get; set; } = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game-saves");
		public static string loadedLevelName { get; internal set; } = "";

		public static void LoadLevel(string name) { pendingLevel = name; }

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			pendingLevel = levelName;
			return pendingOperation = new AsyncOperation();
		}

		public static void Quit() { Host.QuitRequested = true; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 in this stub; Unity reports the real screen or window size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static bool lockCursor { get; set; }
	}

	public static class RenderSettings
	{
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static bool fog { get; set; }
		public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static float fogDensity { get; set; } = 0.01f;
		public static Material skybox { get; set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		internal static void LogError(object message) { Console.Error.WriteLine(message); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class GUI
	{
		public static GUISkin skin { get; set; }
		public static void Label(Rect position, string text) { }
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, distance, layerMask);
		}

		// Casts against the enabled solid box colliders on the layers in the mask.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = float.MaxValue;
			foreach (GameObject g in Host.objects)
			{
				if (!g.activeInHierarchy || (layerMask & (1 << g.layer)) == 0) continue;
				foreach (Component c in g.components)
				{
					Collider col = c as Collider;
					Vector3 min, max;
					if (col == null || !col.enabled || col.isTrigger || !col.Bounds(out min, out max)) continue;
					float t;
					if (Slab(origin, d, min, max, out t) && t <= distance && t < best) best = t;
				}
			}
			if (best == float.MaxValue) return false;
			// Only the distance is filled in here; Unity's hit also carries the point, normal and
			// collider.
			hitInfo.m_Distance = best;
			return true;
		}

		static bool Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t)
		{
			// Starting tmin at 0 reports a hit at distance 0 when the origin lies inside a box;
			// Unity ignores colliders that the ray starts inside.
			float tmin = 0f, tmax = float.MaxValue;
			float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, mn = { min.x, min.y, min.z }, mx = { max.x, max.y, max.z };
			t = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dd[i]) < 1e-8f)
				{
					if (oo[i] < mn[i] || oo[i] > mx[i]) return false;
					continue;
				}
				float t1 = (mn[i] - oo[i]) / dd[i], t2 = (mx[i] - oo[i]) / dd[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				tmin = Math.Max(tmin, t1);
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			t = tmin;
			return true;
		}
	}
}
