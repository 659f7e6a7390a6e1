// Stand-in of the engine's built-in components: they keep the state the scripts set and read; nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
		public Color color { get; set; } = Color.white;
		public Flare flare { get; set; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public DepthTextureMode depthTextureMode { get; set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { isPlaying = true; }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			var go = new GameObject("One shot audio");
			go.transform.position = position;
			var source = (AudioSource)go.AddComponent(typeof(AudioSource));
			source.clip = clip;
			source.volume = volume;
			source.Play();
			// The object is removed after one second whatever the clip's length, unlike Unity,
			// which keeps it until the clip ends.
			Destroy(go, 1f);
		}
	}

	public class AnimationState : TrackedReference
	{
		public float speed { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string playing;

		public WrapMode wrapMode { get; set; }
		public AnimationClip clip { get; set; }
		public bool isPlaying { get { return playing != null; } }
		public bool IsPlaying(string name) { return playing == name; }

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				// Any name gets a state here, made on first use, unlike Unity, which gives null
				// for an unknown name.
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState();
				return s;
			}
		}

		/// <summary>
		/// Play always returns true and the animation counts as playing until Stop, unlike Unity,
		/// where a clip ends on its own.
		/// </summary>
		public bool Play() { playing = clip != null ? clip.name : ""; return true; }
		public bool Play(string animation) { playing = animation; return true; }
		public void CrossFade(string animation) { playing = animation; }
		public void Stop() { playing = null; }

		internal override Component Copy()
		{
			Animation a = (Animation)base.Copy();
			a.states = new Dictionary<string, AnimationState>();
			return a;
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.gameObject.rigidbody != null) return t.gameObject.rigidbody;
				return null;
			}
		}

		internal virtual bool Bounds(out Vector3 min, out Vector3 max) { min = max = Vector3.zero; return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override bool Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 s = transform.lossyScale;
			Vector3 c = transform.position + transform.rotation * Vector3.Scale(s, center);
			Vector3 h = Vector3.Scale(s, size) * 0.5f;
			h = new Vector3(Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z));
			min = c - h; max = c + h;
			return true;
		}
	}

	/// <summary>
	/// A mesh collider reports no bounds, so a CharacterController passes through it here; in Unity
	/// it blocks.
	/// </summary>
	public class MeshCollider : Collider { }

	public class ControllerColliderHit
	{
		internal Collider m_Collider;
		internal Vector3 m_Move;
		public Collider collider { get { return m_Collider; } }
		public GameObject gameObject { get { return m_Collider.gameObject; } }
		public Transform transform { get { return m_Collider.transform; } }
		public Vector3 moveDirection { get { return m_Move; } }
	}

	public class CharacterController : Collider
	{
		internal float radius = 0.5f, height = 2f;
		Vector3 m_Velocity;

		public Vector3 velocity { get { return m_Velocity; } }

		// Moves axis by axis and stops at the solid box colliders in the way; a touch sends OnControllerColliderHit.
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 half = new Vector3(radius, height * 0.5f, radius);
			Vector3 start = transform.position, p = start;
			CollisionFlags flags = CollisionFlags.None;
			var hits = new List<Collider>();
			for (int axis = 0; axis < 3; axis++)
			{
				// Moves vertically first, then x, then z, as a box, unlike Unity's capsule, which
				// also climbs steps and slopes.
				int a = axis == 0 ? 1 : (axis == 1 ? 0 : 2);
				float d = Get(motion, a);
				if (d == 0f) continue;
				Vector3 q = p;
				Set(ref q, a, Get(p, a) + d);
				foreach (GameObject g in Host.objects.ToArray())
				{
					if (g == gameObject || !g.activeInHierarchy) continue;
					foreach (Component c in g.components)
					{
						Collider col = c as Collider;
						Vector3 min, max;
						if (col == null || !col.enabled || col.isTrigger || col.destroyed || !col.Bounds(out min, out max)) continue;
						if (!Overlaps(q - half, q + half, min, max)) continue;
						if (Overlaps(p - half, p + half, min, max))
						{
							// Already inside the box: out of it the shortest way, not across it along the motion.
							int b = 0;
							float push = float.MaxValue;
							for (int i = 0; i < 3; i++)
								foreach (float s in new[] { Get(max, i) + Get(half, i) - Get(p, i), Get(min, i) - Get(half, i) - Get(p, i) })
									if (Math.Abs(s) < Math.Abs(push)) { b = i; push = s; }
							Set(ref p, b, Get(p, b) + push);
							Set(ref q, b, Get(q, b) + push);
							if (!Overlaps(q - half, q + half, min, max)) continue;
						}
						Set(ref q, a, d > 0 ? Get(min, a) - Get(half, a) : Get(max, a) + Get(half, a));
						flags |= a == 1 ? (d < 0 ? CollisionFlags.Below : CollisionFlags.Above) : CollisionFlags.Sides;
						if (!hits.Contains(col)) hits.Add(col);
					}
				}
				p = q;
			}
			transform.position = p;
			m_Velocity = Time.deltaTime > 0 ? (p - start) / Time.deltaTime : Vector3.zero;
			foreach (Collider col in hits)
				gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit { m_Collider = col, m_Move = motion.normalized }, SendMessageOptions.DontRequireReceiver);
			return flags;
		}

		public bool SimpleMove(Vector3 speed)
		{
			// No gravity is added here, unlike Unity's SimpleMove.
			return (Move(new Vector3(speed.x, 0, speed.z) * Time.deltaTime) & CollisionFlags.Below) != 0;
		}

		static bool Overlaps(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax)
		{
			return amin.x < bmax.x && amax.x > bmin.x && amin.y < bmax.y && amax.y > bmin.y && amin.z < bmax.z && amax.z > bmin.z;
		}

		static float Get(Vector3 v, int a) { return a == 0 ? v.x : (a == 1 ? v.y : v.z); }
		static void Set(ref Vector3 v, int a, float f) { if (a == 0) v.x = f; else if (a == 1) v.y = f; else v.z = f; }
	}

	public class Rigidbody : Component
	{
		public RigidbodyConstraints constraints { get; set; }
		public float drag { get; set; }
		public bool isKinematic { get; set; }
		public float mass { get; set; } = 1f;
		public bool useGravity { get; set; } = true;
		public Vector3 velocity { get; set; }
		internal Vector3 angularVelocity;
		internal bool sleeping;

		public void AddForce(Vector3 force) { if (!isKinematic) velocity = velocity + force / mass * 0.02f; }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }

		public void AddForce(float x, float y, float z, ForceMode mode)
		{
			// Only Impulse is handled apart; Unity's other modes act as a plain force here.
			if (mode == ForceMode.Impulse && !isKinematic) velocity = velocity + new Vector3(x, y, z) / mass;
			else AddForce(x, y, z);
		}

		public void AddTorque(float x, float y, float z) { angularVelocity = angularVelocity + new Vector3(x, y, z) / mass * 0.02f; }

		public void AddTorque(float x, float y, float z, ForceMode mode)
		{
			if (mode == ForceMode.Impulse) angularVelocity = angularVelocity + new Vector3(x, y, z) / mass;
			else AddTorque(x, y, z);
		}

		public void Sleep() { sleeping = true; }
		public void WakeUp() { sleeping = false; }
	}

	public class Material : Object
	{
		internal readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public Vector2 mainTextureOffset { get; set; }
		public void SetColor(string propertyName, Color color) { values[propertyName] = color; }
		public void SetFloat(string propertyName, float value) { values[propertyName] = value; }
		public Color GetColor(string propertyName) { object v; return values.TryGetValue(propertyName, out v) ? (Color)v : new Color(0, 0, 0, 0); }
		public float GetFloat(string propertyName) { object v; return values.TryGetValue(propertyName, out v) ? (float)v : 0f; }
	}

	public class Renderer : Component
	{
		Material m_Material;
		public bool enabled { get; set; } = true;
		/// <summary>
		/// Without a material, a new empty one is made, where Unity copies the shared material.
		/// </summary>
		public Material material { get { return m_Material ?? (m_Material = new Material { name = name }); } set { m_Material = value; } }
	}

	public class SkinnedMeshRenderer : Renderer { }
	public class ParticleRenderer : Renderer { }

	public class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}
