// Stand-in for part of Unity's UnityEngine: built-in components and assets that only hold state
// (physics bodies and colliders, renderers, materials, meshes, text, camera, audio, animation, particles).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal virtual Bounds LocalBox { get { return new Bounds(Vector3.zero, Vector3.one); } }
		public Bounds bounds
		{
			get
			{
				Bounds b = LocalBox;
				Vector3 s = transform.lossyScale;
				s = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
				return new Bounds(transform.TransformPoint(b.center), Vector3.Scale(b.size, s));
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;
		internal override Bounds LocalBox { get { return new Bounds(center, size); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		/// <summary>
		/// Collider.bounds scales this box per axis, so under uneven scale it differs from Unity's
		/// sphere, whose radius takes the largest axis scale.
		/// </summary>
		internal override Bounds LocalBox { get { return new Bounds(center, Vector3.one * radius * 2f); } }
	}

	public class Collision
	{
		public Collider collider;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1f;
		public bool isKinematic, useGravity = true;
		static Vector3 Change(Vector3 f, ForceMode mode, float mass)
		{
			float step = 0.02f;	// a force acts over one physics step: Unity's default Time.fixedDeltaTime
			switch (mode) {
				case ForceMode.Impulse: return f / mass;
				case ForceMode.VelocityChange: return f;
				case ForceMode.Acceleration: return f * step;
				default: return f / mass * step;
			}
		}
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode) { if (!isKinematic) velocity += Change(force, mode, mass); }
		public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }
		public void AddTorque(Vector3 torque, ForceMode mode) { if (!isKinematic) angularVelocity += Change(torque, mode, mass); }
		public void WakeUp() { }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		/// <summary>
		/// Always misses here and leaves hitInfo empty, while Unity tests the ray against the
		/// scene's colliders.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			return false;
		}
	}

	public class Texture : Object { internal Texture() { } }
	public class Texture2D : Texture { internal Texture2D() { } }

	public class Material : Object
	{
		internal Material() { }
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		internal override Object CloneObject() { Material m = (Material)base.CloneObject(); m.colors = new Dictionary<string, Color>(colors); return m; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat;
		[System.NonSerialized] bool own;
		// as Unity's renderer.material: this renderer's own copy of its material
		public Material material
		{
			get { if (!own) { mat = mat ? (Material)mat.CloneObject() : new Material { name = name }; own = true; } return mat; }
			set { mat = value; own = true; }
		}
		/// <summary>
		/// A box of the transform's scale at its position that ignores the mesh, where Unity gives
		/// the mesh's world bounds.
		/// </summary>
		public Bounds bounds { get { Vector3 s = transform.lossyScale; return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z))); } }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class Mesh : Object
	{
		internal Mesh() { }
		public Vector2[] uv2 = new Vector2[0];
	}

	public class MeshFilter : Component
	{
		Mesh mesh;
		public Mesh sharedMesh { get { return mesh ?? (mesh = new Mesh { name = name }); } set { mesh = value; } }
	}

	public class Font : Object
	{
		internal Font() { }
		public Material material;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Font font;
		public Color color = Color.white;
		public float characterSize = 1f;
		public TextAnchor anchor;
		public TextAlignment alignment;
	}

	public class Shader : Object
	{
		internal Shader() { }
		static Dictionary<string, int> ids = new Dictionary<string, int>();
		internal static Dictionary<int, Vector4> globals = new Dictionary<int, Vector4>();
		public static int PropertyToID(string name) { int id; if (!ids.TryGetValue(name, out id)) ids[name] = id = ids.Count + 1; return id; }
		public static void SetGlobalVector(int nameID, Vector4 vec) { globals[nameID] = vec; }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public static Camera main
		{
			get
			{
				foreach (GameObject g in Engine.Scene())
					if (g.activeInHierarchy && g.tag == "MainCamera") { Camera c = g.GetComponent<Camera>(); if (c != null && c.enabled) return c; }
				return null;
			}
		}
	}

	public class AudioClip : Object
	{
		internal AudioClip() { }
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, mute;
		bool playing;
		double end = -1;
		public bool isPlaying { get { return playing && (end < 0 || Engine.time < end); } }
		public void Play()
		{
			playing = true;
			end = clip != null && clip.length > 0 && !loop ? Engine.time + clip.length : -1;
		}
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
		/// <summary>
		/// Plays nothing here, while Unity plays the clip once on this source.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class AnimationClip : Object
	{
		internal AnimationClip() { }
		public float length = 1f;
	}

	public class AnimationState
	{
		internal AnimationClip clip;
		internal double end = -1;
		public float speed = 1f;
		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s)) {
					// An unknown name gets a new state with a clip of length 1, where Unity's
					// indexer returns null.
					AnimationClip c = clip != null && clip.name == name ? clip : new AnimationClip { name = name };
					states[name] = s = new AnimationState { clip = c };
				}
				return s;
			}
		}

		string DefaultName { get { if (clip == null) clip = new AnimationClip { name = name }; return clip.name; } }

		public bool Play() { return Play(DefaultName); }
		public bool Play(string animation)
		{
			foreach (AnimationState o in states.Values) o.end = -1;
			AnimationState s = this[animation];
			s.end = Engine.time + s.length / Mathf.Max(Mathf.Abs(s.speed), 0.0001f);
			return true;
		}
		/// <summary>
		/// No blending here: CrossFade just plays the animation like Play.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }
		public void Stop() { foreach (AnimationState s in states.Values) s.end = -1; }
		public bool IsPlaying(string name) { AnimationState s; return states.TryGetValue(name, out s) && Engine.time < s.end; }
		public bool isPlaying { get { foreach (AnimationState s in states.Values) if (Engine.time < s.end) return true; return false; } }
	}

	public class ParticleSystem : Component
	{
		public float emissionRate = 10f, startLifetime = 5f, startSpeed = 5f;
		public bool playOnAwake = true;
		public Color startColor = Color.white;
		bool playing;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Play(bool withChildren) { playing = true; if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.playing = true; }
		public void Stop() { playing = false; }
		public void Stop(bool withChildren) { playing = false; if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.playing = false; }
		public void Clear() { }
	}
}
