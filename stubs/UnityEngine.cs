// Stand-in for the Unity engine (UnityEngine, UI, SceneManagement, Analytics): only the members that the game
// calls, so that its scripts run as a .NET console program. Engine.Step plays one frame; the world is flat,
// nothing is drawn, and the 2D physics knows circles only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static readonly Vector2 zero;
		public float magnitude => MathF.Sqrt(x * x + y * y);
		public Vector2 normalized => magnitude > 0 ? this / magnitude : zero;
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
		public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
		public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
		public override bool Equals(object o) => o is Vector2 v && v == this;
		public override int GetHashCode() => (x, y).GetHashCode();
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static readonly Vector3 zero, one = new Vector3(1, 1, 1), up = new Vector3(0, 1, 0), right = new Vector3(1, 0, 0), forward = new Vector3(0, 0, 1);
		public float magnitude => MathF.Sqrt(Dot(this, this));
		public Vector3 normalized => magnitude > 0 ? this / magnitude : zero;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => a * (1 / d);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
	}

	public struct Quaternion {
		public float angle; // degrees about z: the game is flat
		public static readonly Quaternion identity;
		public static Quaternion FromToRotation(Vector3 from, Vector3 to) => new Quaternion { angle = to.magnitude == 0 ? 0 : Angle(to) - Angle(from) };
		public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta) =>
			new Quaternion { angle = from.angle + Math.Clamp(((to.angle - from.angle) % 360 + 540) % 360 - 180, -maxDegreesDelta, maxDegreesDelta) };
		public static Vector3 operator *(Quaternion q, Vector3 v) {
			float r = q.angle * MathF.PI / 180, c = MathF.Cos(r), s = MathF.Sin(r);
			return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
		}
		static float Angle(Vector3 v) => MathF.Atan2(v.y, v.x) * 180 / MathF.PI;
	}

	public static class Mathf {
		public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
		public static float Round(float f) => MathF.Round(f) + 0f; // + 0 makes -0 a 0, which Unity prints as "0"
		public static int RoundToInt(float f) => (int)MathF.Round(f);
		public static float Abs(float f) => MathF.Abs(f);
		public static float Sin(float f) => MathF.Sin(f);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static void InitState(int seed) => random = new System.Random(seed);
		public static float Range(float min, float max) => min + (max - min) * random.Next(0x1000001) / 0x1000000;
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static readonly Color red = new Color(1, 0, 0);
		public static Color Lerp(Color x, Color y, float t) => new Color(Mathf.Lerp(x.r, y.r, t), Mathf.Lerp(x.g, y.g, t), Mathf.Lerp(x.b, y.b, t), Mathf.Lerp(x.a, y.a, t));
	}

	public struct LayerMask { }
	public class SerializeField : Attribute { }
	public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
	/// <summary>
	/// The type is ignored, so AddComponent adds nothing a script requires, unlike Unity, which
	/// adds the required component first.
	/// </summary>
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

	public class Object {
		internal virtual bool gone => false;
		// a destroyed object equals null, as in Unity
		public static bool operator ==(Object a, Object b) => a is null || a.gone ? b is null || b.gone : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => base.Equals(o);
		public override int GetHashCode() => base.GetHashCode();

		public static GameObject Instantiate(GameObject original) => Instantiate(original, original.transform.position, original.transform.rotation);
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			GameObject copy = Copy(original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.SetActive(original.activeSelf);
			return copy;
		}
		static GameObject Copy(GameObject original) {
			GameObject copy = new GameObject(original.name) { tag = original.tag, activeSelf = false };
			copy.transform.position = original.transform.position;
			copy.transform.localEulerAngles = original.transform.localEulerAngles;
			foreach(Component c in original.components) copy.components.Add(c.CopyTo(copy));
			foreach(Transform child in original.transform.children) {
				GameObject childCopy = Copy(child.gameObject);
				childCopy.transform.SetParent(copy.transform);
				childCopy.activeSelf = child.gameObject.activeSelf;
			}
			return copy;
		}
		/// <summary>
		/// Destroys the object and its children at once, unlike Unity, which does it at the end of
		/// the current frame.
		/// </summary>
		public static void Destroy(GameObject obj) => Engine.Destroy(obj);
		public static void DontDestroyOnLoad(Object target) => Engine.kept.Add(target as GameObject ?? ((Component)target).gameObject);
		public static T FindObjectOfType<T>() => Engine.All<T>().FirstOrDefault();
	}

	public class GameObject : Object {
		public string name, tag = "Untagged";
		public Transform transform;
		public bool activeSelf { get; internal set; } = true;
		internal bool destroyed;
		internal List<Component> components = new List<Component>();
		internal override bool gone => destroyed;
		public bool activeInHierarchy => activeSelf && parentActive;
		bool parentActive => transform.parent is null || transform.parent.gameObject.activeInHierarchy;

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if(activeInHierarchy) Engine.Wake(c);
			return c;
		}
		public void SetActive(bool value) {
			if(value == activeSelf || destroyed) return;
			activeSelf = value;
			if(parentActive) Engine.Walk(this, value);
		}
		public static GameObject Find(string name) => Engine.objects.Find(g => g.activeInHierarchy && g.name == name);
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool awoken, started;
		internal override bool gone => gameObject.destroyed;
		public Transform transform => gameObject.transform;
		public string name => gameObject.name;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		internal Component CopyTo(GameObject g) {
			// A shallow copy: list fields stay shared and references to the original's components
			// still point there, unlike Unity's Instantiate, which gives the copy its own
			// serialized lists and remaps such references to the copy.
			Component c = (Component)MemberwiseClone();
			c.gameObject = g;
			return c;
		}
	}

	public class MonoBehaviour : Component {
		public void StartCoroutine(string methodName) => Engine.Resume(this, (IEnumerator)Engine.Call(this, methodName));
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// no hierarchy maths: a child keeps its own position
	public class Transform : Component {
		public Vector3 position, localEulerAngles;
		internal Transform parent;
		internal List<Transform> children = new List<Transform>();
		public Quaternion rotation { get => new Quaternion { angle = localEulerAngles.z }; set => localEulerAngles.z = value.angle; }
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;
		public void Rotate(Vector3 axis, float angle) => localEulerAngles += axis * angle;
		public Transform GetChild(int index) => children[index];
		public void SetParent(Transform p) {
			parent?.children.Remove(this);
			parent = p;
			p?.children.Add(this);
		}
	}

	public static class Time {
		public static float deltaTime, fixedDeltaTime, time;
	}

	/// <summary>
	/// No gravity or forces: a body moves only by velocity or MovePosition, unlike a default Unity
	/// body, which gravity pulls down.
	/// </summary>
	public class Rigidbody2D : Component {
		public Vector2 velocity;
		internal Vector2? target;
		public void MovePosition(Vector2 position) => target = position;
	}

	public class Collider2D : Component {
		public float radius = 1;
		public bool isTrigger;
	}

	public class Collision2D {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
	}

	public class ParticleSystem : Component {
		public float duration = 1;
		float startTime;
		void OnEnable() => startTime = Time.time;
		/// <summary>
		/// withChildren is ignored and the system counts as alive for duration seconds after it is
		/// enabled, while Unity's stays alive as long as it emits or has living particles.
		/// </summary>
		public bool IsAlive(bool withChildren) => Time.time - startTime < duration;
	}

	public class Camera : Component {
		public float fieldOfView = 60;
		public static Camera main => Object.FindObjectOfType<Camera>();
		public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
		public Vector3 ViewportToScreenPoint(Vector3 p) => new Vector3(p.x * Screen.width, p.y * Screen.height, p.z);
	}

	public static class Screen {
		public static int width = 1080, height = 1920;
	}

	public struct Touch {
		public Vector2 position;
	}

	// whoever plays the touch screen sets the touches
	public static class Input {
		public static List<Touch> touches = new List<Touch>();
		public static int touchCount => touches.Count;
		public static Touch GetTouch(int index) => touches[index];
	}

	public static class Application {
		public static int targetFrameRate = 30;
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
	}

	// kept in a text file in the working folder, so that it lasts from run to run as on a phone
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, string> prefs;
		static Dictionary<string, string> Prefs => prefs ??= File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
		public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Prefs.GetValueOrDefault(key, defaultValue);
		public static void SetInt(string key, int value) {
			Prefs[key] = value.ToString();
			File.WriteAllLines(file, Prefs.Select(p => p.Key + "=" + p.Value));
		}
		public static void DeleteAll() {
			Prefs.Clear();
			File.Delete(file);
		}
	}

	// the frame loop, in Unity's order
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>(), kept = new List<GameObject>();
		static List<(Component owner, IEnumerator routine, float at)> coroutines = new List<(Component, IEnumerator, float)>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		public static void Step(float deltaTime) {
			Time.deltaTime = Time.fixedDeltaTime = deltaTime;
			Time.time += deltaTime;
			// Update runs before FixedUpdate and physics, with one fixed step per frame; Unity
			// runs its fixed steps and collision messages before Update, as many as elapsed time
			// calls for.
			Send("Update");
			Send("FixedUpdate");
			Physics();
			foreach(var c in coroutines.ToArray()) {
				if(c.at <= Time.time && coroutines.Remove(c)) Resume(c.owner, c.routine);
			}
			Send("LateUpdate");
		}

		// a new scene from nothing: kept objects go too
		public static void Reset() {
			kept.Clear();
			foreach(GameObject g in objects.ToArray()) Destroy(g);
			Input.touches.Clear();
		}

		internal static T[] All<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

		static void Send(string message) {
			Component[] all = All<Component>();
			foreach(Component c in all) {
				if(!c.started && c.gameObject.activeInHierarchy) {
					c.started = true;
					Call(c, "Start");
				}
			}
			foreach(Component c in all) {
				if(c.gameObject.activeInHierarchy) Call(c, message);
			}
		}

		static void Physics() {
			foreach(Rigidbody2D body in All<Rigidbody2D>()) {
				body.transform.position = body.target ?? (Vector2)body.transform.position + body.velocity * Time.fixedDeltaTime;
				body.target = null;
			}
			Collider2D[] all = All<Collider2D>();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for(int i = 0; i < all.Length; i++) {
				for(int j = i + 1; j < all.Length; j++) {
					Collider2D a = all[i], b = all[j];
					// Any overlapping pair is reported and none is pushed apart; Unity reports a
					// contact only when one of the two has a Rigidbody2D, and keeps solid
					// colliders from overlapping.
					if(Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius) continue;
					now.Add((a, b));
					if(touching.Contains((a, b))) continue;
					if(!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy || a.isTrigger && b.isTrigger) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					Hit(a, b, trigger);
					Hit(b, a, trigger);
				}
			}
			touching = now;
		}

		static void Hit(Collider2D self, Collider2D other, bool trigger) {
			object with = trigger ? other : new Collision2D { gameObject = other.gameObject };
			foreach(Component c in self.gameObject.components.ToArray()) Call(c, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", with);
		}

		internal static object Call(object target, string name, params object[] args) {
			(Type, string) key = (target.GetType(), name);
			if(!messages.TryGetValue(key, out MethodInfo m)) {
				messages[key] = m = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			return m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		internal static void Resume(Component owner, IEnumerator routine) {
			// A yield of anything but WaitForSeconds, null included, is due at once, so a routine
			// started during Update resumes in the same frame, where Unity waits for the next.
			if(routine.MoveNext()) coroutines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}

		internal static void Wake(Component c) {
			if(!c.awoken) {
				c.awoken = true;
				Call(c, "Awake");
			}
			Call(c, "OnEnable");
		}

		// a GameObject and its active children were activated or deactivated
		internal static void Walk(GameObject g, bool active) {
			if(active) {
				foreach(Component c in g.components.ToArray()) Wake(c);
			} else {
				// No OnDisable is sent, here or in Destroy, while Unity calls it on the scripts of
				// an object that is deactivated or destroyed.
				Stop(g);
			}
			foreach(Transform child in g.transform.children.ToArray()) {
				if(child.gameObject.activeSelf) Walk(child.gameObject, active);
			}
		}

		static void Stop(GameObject g) => coroutines.RemoveAll(r => ReferenceEquals(r.owner.gameObject, g));

		internal static void Destroy(GameObject g) {
			if(g.destroyed) return;
			Stop(g);
			g.destroyed = true;
			g.activeSelf = false;
			objects.Remove(g);
			foreach(Component c in g.components) {
				if(c.awoken) Call(c, "OnDestroy");
			}
			foreach(Transform child in g.transform.children.ToArray()) Destroy(child.gameObject);
		}
	}
}

namespace UnityEngine.UI {
	// stands in for the screen: a change of text is printed as "name: text"
	public class Text : Component {
		string shown = "";
		public string text {
			get => shown;
			set {
				if(value != shown) Debug.Log(name + ": " + value);
				shown = value;
			}
		}
	}

	public class Image : Component {
		public Color color;
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static string loadedScene;
		/// <summary>
		/// Destroys what is not kept at once and builds no scene; Unity finishes the load in the
		/// next frame and creates the named scene's objects.
		/// </summary>
		public static void LoadScene(string sceneName) {
			foreach(GameObject g in Engine.objects.ToArray()) {
				if(!Engine.kept.Contains(g)) Engine.Destroy(g);
			}
			Debug.Log("Scene loaded: " + sceneName);
			loadedScene = sceneName;
		}
	}
}

namespace UnityEngine.Analytics {
	public static class Analytics {
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) => Debug.Log("Analytics.CustomEvent " + customEventName + " " + string.Join(", ", eventData));
		public static void Transaction(string productId, decimal amount, string currency) => Debug.Log($"Analytics.Transaction {productId} {amount} {currency}");
	}
}
