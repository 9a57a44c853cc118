// Stand-in for the Unity engine, a host that is not rebuilt: the members that src/ calls, and
// Engine, Input.Press and Input.Release for the host to step frames and press keys. An object is
// active by its own activeSelf; its parents' state is not looked at.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		public static GameObject Instantiate(GameObject original) {
			// Unity names a copy after its original with (Clone) appended; this stub keeps the
			// original's name.
			var copy = new GameObject(original.name) { activeSelf = false };
			copy.components.Clear();
			foreach (var c in original.components)
				copy.Attach(c.Copy());
			foreach (var child in original.transform.children)
				Instantiate(child.gameObject).transform.SetParent(copy.transform);
			copy.SetActive(original.activeSelf);
			return copy;
		}

		/// <summary>
		/// Unity's FindObjectsOfType skips components on inactive objects; this stub returns every
		/// registered MonoBehaviour, including those on inactive objects such as a prefab.
		/// </summary>
		public static T[] FindObjectsOfType<T>() { return MonoBehaviour.all.OfType<T>().ToArray(); }

		/// <summary>
		/// Unity destroys the object and its children at the end of the frame, after which
		/// references to it compare equal to null. This stub deactivates only this object and
		/// unregisters its behaviours at once, and references go on working.
		/// </summary>
		public static void Destroy(GameObject obj) {
			obj.SetActive(false);
			foreach (var b in obj.components.OfType<MonoBehaviour>()) {
				if (b.awoken)
					b.Send("OnDestroy");
				MonoBehaviour.all.Remove(b);
			}
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		public bool activeSelf { get; internal set; }

		public GameObject() : this("New Game Object") {}
		public GameObject(string name) {
			this.name = name;
			activeSelf = true;
			Attach(new Transform());
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		// A RectTransform takes the place of the object's transform.
		public T AddComponent<T>() where T : Component, new() {
			var c = new T();
			if (c is Transform)
				components.RemoveAt(0);
			Attach(c);
			return c;
		}

		internal void Attach(Component c) {
			c.gameObject = this;
			components.Insert(c is Transform ? 0 : components.Count, c);
			var b = c as MonoBehaviour;
			if (b != null) {
				MonoBehaviour.all.Add(b);
				if (activeSelf)
					b.Enable();
			}
		}

		public void SetActive(bool value) {
			if (value == activeSelf)
				return;
			activeSelf = value;
			foreach (var b in components.OfType<MonoBehaviour>().ToList()) {
				if (value)
					b.Enable();
				else
					b.Disable();
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		internal virtual Component Copy() { return (Component)MemberwiseClone(); }
	}

	public class MonoBehaviour : Component {
		internal static readonly List<MonoBehaviour> all = new List<MonoBehaviour>();
		internal bool awoken;
		bool started;
		List<Coroutine> routines = new List<Coroutine>();

		public static void print(object message) { Console.WriteLine(message); }

		public Coroutine StartCoroutine(IEnumerator routine) {
			var c = new Coroutine { routine = routine };
			if (Step(c))
				routines.Add(c);
			return c;
		}

		bool Step(Coroutine c) {
			if (!c.routine.MoveNext())
				return false;
			var wait = c.routine.Current as WaitForSeconds;
			c.frame = Time.frameCount;
			c.wake = Time.time + (wait == null ? 0 : wait.seconds);
			return true;
		}

		internal void Send(string message) {
			var m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null)
				m.Invoke(this, null);
		}

		internal void Enable() {
			if (!awoken) {
				awoken = true;
				Send("Awake");
			}
			Send("OnEnable");
		}

		internal void Disable() {
			routines.Clear();
			Send("OnDisable");
		}

		internal void Tick() {
			if (!started) {
				started = true;
				Send("Start");
			}
			Send("Update");
		}

		internal void Resume() {
			foreach (var c in routines.ToList())
				if (Time.frameCount > c.frame && Time.time >= c.wake && !Step(c))
					routines.Remove(c);
		}

		internal override Component Copy() {
			var b = (MonoBehaviour)base.Copy();
			b.awoken = b.started = false;
			b.routines = new List<Coroutine>();
			return b;
		}
	}

	/// <summary>The host's part: steps frames and clears the scene.</summary>
	public static class Engine {
		public static void Frame(float deltaTime) {
			Time.time += deltaTime;
			Time.unscaledTime += deltaTime;
			Time.frameCount++;
			foreach (var b in MonoBehaviour.all.ToList())
				if (b.gameObject.activeSelf)
					b.Tick();
			foreach (var b in MonoBehaviour.all.ToList())
				if (b.gameObject.activeSelf)
					b.Resume();
			Input.EndFrame();
		}

		public static void Clear() {
			foreach (var b in MonoBehaviour.all.ToList())
				Object.Destroy(b.gameObject);
		}
	}

	public sealed class Coroutine {
		internal IEnumerator routine;
		internal int frame;
		internal float wake;
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time {
		public static float time, unscaledTime;
		public static int frameCount;
	}

	public enum KeyCode { Escape, A, D, S, W }

	public static class Input {
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

		public static void Press(KeyCode key) { held.Add(key); down.Add(key); }
		public static void Release(KeyCode key) { held.Remove(key); up.Add(key); }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		internal static void EndFrame() { down.Clear(); up.Clear(); }
	}

	public class Transform : Component {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }

		public void SetParent(Transform value) {
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null)
				value.children.Add(this);
		}

		/// <summary>
		/// Unity's Find also follows a slash-separated path to a deeper child; this stub matches
		/// only a direct child's name.
		/// </summary>
		public Transform Find(string name) { return children.Find(c => c.gameObject.name == name); }

		// On localRotation; set, it turns the object to face the vector with no roll.
		public Vector3 forward {
			get { return localRotation * new Vector3(0, 0, 1); }
			set {
				const double deg = 180 / Math.PI;
				localRotation = Quaternion.Euler(new Vector3(
					(float)(-deg * Math.Atan2(value.y, Math.Sqrt(value.x * value.x + value.z * value.z))),
					(float)(deg * Math.Atan2(value.x, value.z)), 0));
			}
		}

		internal override Component Copy() {
			var t = (Transform)base.Copy();
			t.parentTransform = null;
			t.children = new List<Transform>();
			return t;
		}
	}

	// Anchored at its parent's centre, so anchoredPosition3D is localPosition.
	public class RectTransform : Transform {
		public Rect rect;
		public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
	}

	public struct Rect {
		public float width, height;
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3 {
		public float x, y, z;
		public static readonly Vector3 zero = new Vector3(0, 0, 0), one = new Vector3(1, 1, 1);

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		public static Vector3 ClampMagnitude(Vector3 v, float maxLength) {
			return v.magnitude > maxLength ? v * (maxLength / v.magnitude) : v;
		}

		public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Quaternion {
		public float x, y, z, w;
		public static readonly Quaternion identity = new Quaternion(0, 0, 0, 1);

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		// Degrees about z, then x, then y, as Unity turns.
		public static Quaternion Euler(Vector3 euler) {
			Func<float, Vector3, Quaternion> turn = (angle, axis) => {
				double half = angle * Math.PI / 360;
				var s = (float)Math.Sin(half);
				return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
			};
			return turn(euler.y, new Vector3(0, 1, 0)) * turn(euler.x, new Vector3(1, 0, 0)) * turn(euler.z, new Vector3(0, 0, 1));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			var r = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
			return new Vector3(r.x, r.y, r.z);
		}
	}

	public static class Mathf {
		public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
	}

	public static class Random {
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	// Kept in memory.
	public static class PlayerPrefs {
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) { object v; return prefs.TryGetValue(key, out v) ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static float GetFloat(string key, float defaultValue = 0) { object v; return prefs.TryGetValue(key, out v) ? (float)v : defaultValue; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
	}

	// Records the level's name; the scene stays.
	public static class Application {
		public static string loadedLevelName;
		public static void LoadLevel(string name) { loadedLevelName = name; }
	}

	public class HeaderAttribute : Attribute {
		public HeaderAttribute(string header) {}
	}

	public class Camera : Component {
		public int pixelHeight;
	}

	public class Canvas : Component {}

	public class Rigidbody : Component {
		public bool isKinematic;
		public bool useGravity = true;
		public Vector3 velocity;
	}

	public class TrailRenderer : Component {
		public bool enabled = true;
	}

	public class AudioClip : Object {
		public float length;
	}

	// Plays nothing aloud: isPlaying for the clip's length after Play; one-shots are counted.
	public class AudioSource : Component {
		public AudioClip clip;
		public bool playOnAwake = true;
		public bool mute;
		public float volume = 1;
		public int oneShots;
		float end;

		public bool isPlaying { get { return Time.time < end; } }
		public void Play() { end = Time.time + clip.length; }
		public void Stop() { end = Time.time; }
		public void PlayOneShot(AudioClip clip) { oneShots++; }
	}

	public static class Resources {
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		// Resources/path.wav beside the program, the same AudioClip for a path each time.
		public static T Load<T>(string path) where T : Object {
			Object clip;
			var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".wav");
			if (!loaded.TryGetValue(path, out clip) && File.Exists(file)) {
				// A canonical 44 byte header: the byte rate at 28, the data's size at 40.
				var wav = File.ReadAllBytes(file);
				loaded[path] = clip = new AudioClip { name = Path.GetFileNameWithoutExtension(file), length = BitConverter.ToInt32(wav, 40) / (float)BitConverter.ToInt32(wav, 28) };
			}
			return clip as T;
		}
	}
}

namespace UnityEngine.UI {
	// Keeps the alpha it was faded to, at once.
	public class Image : Component {
		public float alpha = 1;
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { this.alpha = alpha; }
	}
}

namespace UnityEngine.EventSystems {
	public class PointerEventData {
		public Vector2 position;
	}

	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}
