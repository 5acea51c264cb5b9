// A stand-in for the Unity engine, which can't be had here: only the members that the game's scripts call,
// as plain state that they set and read (no rendering, physics or sound), and the engine's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 one => new Vector3(1, 1, 1);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => a + b * -1;
		public static Vector3 operator * (Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1, 1);
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public static float Clamp (float v, float min, float max) => Math.Clamp(v, min, max);
		public static float Clamp01 (float v) => Clamp(v, 0, 1);
		public static float Lerp (float a, float b, float t) => a + (b - a) * Clamp01(t);
		public static float Sin (float f) => (float)Math.Sin(f);
		public static float Abs (float f) => Math.Abs(f);
		public static int CeilToInt (float f) => (int)Math.Ceiling(f);
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static float value => (float)random.NextDouble();
		public static float Range (float min, float max) => min + value * (max - min);
	}

	public static class Time {
		/// <summary>
		/// Fixed at one sixtieth of a second; in Unity it is the measured time of the last frame.
		/// </summary>
		public static float deltaTime = 1 / 60f;
	}

	// Keys as time, value pairs; linear between them, held at the ends.
	public class AnimationCurve {
		float[] keys;
		public AnimationCurve (params float[] keys) { this.keys = keys; }
		public float Evaluate (float t) {
			int i = 2;
			while (i < keys.Length - 2 && t > keys[i]) i += 2;
			return Mathf.Lerp(keys[i - 1], keys[i + 1], (t - keys[i - 2]) / (keys[i] - keys[i - 2]));
		}
	}

	public class Object {
		public string name;
		/// <summary>
		/// Casts to GameObject, so destroying a component throws here, where Unity removes just the
		/// component.
		/// </summary>
		public static void Destroy (Object o, float delay = 0) => Engine.Routines.Add(Engine.After(delay, () => Engine.Remove((GameObject)o)));
		/// <summary>
		/// Copies only the object's own components, shallowly, and not its children, unlike Unity,
		/// which clones the whole hierarchy.
		/// </summary>
		public static Object Instantiate (Object original) {
			GameObject prefab = (GameObject)original, copy = new GameObject(prefab.name);
			copy.transform.localPosition = prefab.transform.localPosition;
			copy.transform.localScale = prefab.transform.localScale;
			foreach (Component c in prefab.components) copy.Add((Component)c.MemberwiseClone());
			return copy;
		}
	}

	public class GameObject : Object {
		public Transform transform;
		public bool active = true;
		internal List<Component> components = new List<Component>();
		public GameObject (string name) { this.name = name; transform = new Transform { gameObject = this }; Engine.Scene.Add(this); }
		public T AddComponent<T> () where T : Component, new() => Add(new T());
		internal T Add<T> (T c) where T : Component { c.gameObject = this; components.Add(c); return c; }
		public T GetComponent<T> () where T : Component => components.OfType<T>().FirstOrDefault();
		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Collider collider => GetComponent<Collider>();
		public void SetActiveRecursively (bool state) => active = state;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public Renderer renderer => gameObject.renderer;
		public AudioSource audio => gameObject.audio;
		public Collider collider => gameObject.collider;
		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T>();
	}

	public class Transform : Component {
		public Vector3 localPosition, localScale = Vector3.one;
		public Transform parent;
		public Vector3 position {
			// Adds the parent's position only, ignoring its scale and rotation, unlike Unity.
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}
	}

	public class MonoBehaviour : Component {
		internal int state;
		internal void Call (string method) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
		public void StartCoroutine (IEnumerator routine) { if (routine.MoveNext()) Engine.Routines.Add(routine); }
		public void Invoke (string method, float delay) => StartCoroutine(Engine.After(delay, () => Call(method)));
	}

	public class Material {
		public Color color = Color.white;
		/// <summary>
		/// Ignores the property name and always sets color, unlike Unity's named shader property.
		/// </summary>
		public void SetColor (string property, Color c) => color = c;
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material = new Material();
	}

	public class TrailRenderer : Renderer { }
	public class ParticleRenderer : Component { }

	public struct Particle {
		public Vector3 position;
		public float energy, angularVelocity, size, rotation;
		public Color color;
	}

	public class ParticleEmitter : Component {
		public Particle[] particles;
	}

	public class AudioSource : Component {
		public int Plays;
		/// <summary>
		/// Only counts calls, where Unity plays the clip.
		/// </summary>
		public void Play () => Plays++;
	}

	public class TextMesh : Component {
		public string text;
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit { }

	// A box of the given size around its object.
	public class Collider : Component {
		public Vector3 size = Vector3.one;
		/// <summary>
		/// Ignores distance and leaves hit empty, where Unity limits the ray to distance and fills
		/// in the hit.
		/// </summary>
		public bool Raycast (Ray ray, out RaycastHit hit, float distance) {
			hit = new RaycastHit();
			Vector3 p = ray.origin + ray.direction * (transform.position.z - ray.origin.z) - transform.position;
			return Mathf.Abs(p.x) <= size.x / 2 && Mathf.Abs(p.y) <= size.y / 2;
		}
	}

	// Orthographic, looking along z.
	public class Camera : Component {
		public float orthographicSize = 1;
		/// <summary>
		/// A fixed 800 by 600 screen; Unity takes these from the display.
		/// </summary>
		public int pixelWidth = 800, pixelHeight = 600;
		Vector3 view => new Vector3(orthographicSize * 2 * pixelWidth / pixelHeight, orthographicSize * 2, 1);
		public Vector3 WorldToViewportPoint (Vector3 p) {
			p = p - transform.position;
			return new Vector3(p.x / view.x + 0.5f, p.y / view.y + 0.5f, p.z);
		}
		public Vector3 ViewportToWorldPoint (Vector3 v) => transform.position + new Vector3((v.x - 0.5f) * view.x, (v.y - 0.5f) * view.y, v.z);
		public Vector3 ScreenToViewportPoint (Vector3 s) => new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z);
		public Vector3 WorldToScreenPoint (Vector3 p) {
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}
		public Ray ScreenPointToRay (Vector3 s) => new Ray(ViewportToWorldPoint(ScreenToViewportPoint(s)), new Vector3(0, 0, 1));
	}

	public static class Gizmos {
		public static void DrawLine (Vector3 from, Vector3 to) { }
	}

	public class ContextMenu : Attribute {
		public ContextMenu (string name) { }
	}

	public class HideInInspector : Attribute { }

	public enum KeyCode { Escape }

	// The host sets what happened in the coming frame.
	public static class Input {
		public static Vector3 mousePosition;
		public static bool Pressed, Released;
		public static KeyCode? KeyReleased;
		/// <summary>
		/// The button number is ignored, unlike Unity, where each button is tracked apart.
		/// </summary>
		public static bool GetMouseButtonDown (int button) => Pressed;
		public static bool GetMouseButtonUp (int button) => Released;
		public static bool GetKeyUp (KeyCode key) => KeyReleased == key;
	}

	public static class Application {
		public static void LoadLevel (string name) => Engine.Level = name;
	}

	// The frame loop: Awake and OnEnable for new scripts, Start before the first Update, Update for active ones, then coroutines.
	public static class Engine {
		public static List<GameObject> Scene = new List<GameObject>();
		public static Action<string> Load;
		internal static List<IEnumerator> Routines = new List<IEnumerator>();
		internal static string Level;

		static MonoBehaviour[] Scripts () => Scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();

		public static void Frame () {
			foreach (MonoBehaviour b in Scripts().Where(b => b.state == 0)) { b.state = 1; b.Call("Awake"); b.Call("OnEnable"); }
			foreach (MonoBehaviour b in Scripts().Where(b => b.state == 1 && b.gameObject.activeInHierarchy)) { b.state = 2; b.Call("Start"); }
			foreach (MonoBehaviour b in Scripts()) if (b.state == 2 && b.gameObject.activeInHierarchy && Scene.Contains(b.gameObject)) b.Call("Update");
			foreach (IEnumerator r in Routines.ToArray()) if (!r.MoveNext()) Routines.Remove(r);
			Input.Pressed = Input.Released = false;
			Input.KeyReleased = null;
			if (Level == null) return;
			string level = Level;
			Level = null;
			foreach (GameObject g in Scene.ToArray()) Remove(g);
			Routines.Clear();
			Load(level);
		}

		internal static IEnumerator After (float delay, Action action) {
			while ((delay -= Time.deltaTime) > 0) yield return null;
			action();
		}

		internal static void Remove (GameObject g) {
			if (Scene.Remove(g))
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().Where(b => b.state > 0)) b.Call("OnDisable");
		}
	}
}
