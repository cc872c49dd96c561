// Stand-in for the Unity engine (a host program, not rebuilt): the types and members that the game's
// scripts and the example call, with a plain frame loop (see Engine). Only boxes touch; nothing else
// of physics is simulated, and nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3 (0, 0, 0);
		public static Vector3 up => new Vector3 (0, 1, 0);
		public static Vector3 forward => new Vector3 (0, 0, 1);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator - (Vector3 a) => new Vector3 (-a.x, -a.y, -a.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public static float Distance (Vector3 a, Vector3 b) => (a - b).N.Length ();
		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			float d = Distance (current, target);
			return d <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / d);
		}
		internal N.Vector3 N => new N.Vector3 (x, y, z);
		internal static Vector3 From (N.Vector3 v) => new Vector3 (v.X, v.Y, v.Z);
		public override string ToString () => string.Format (CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x + 0f, y + 0f, z + 0f);
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public override string ToString () => string.Format (CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", x, y);
	}

	public struct Quaternion
	{
		internal N.Quaternion q;
		internal Quaternion (N.Quaternion q) { this.q = N.Quaternion.Normalize (q); }
		public static Quaternion identity => new Quaternion (N.Quaternion.Identity);
		// Unity's order: z first, then x, then y.
		public static Quaternion Euler (Vector3 e) => new Quaternion (N.Quaternion.CreateFromYawPitchRoll (e.y * Deg, e.x * Deg, e.z * Deg));
		public static Quaternion AngleAxis (float angle, Vector3 axis) => new Quaternion (N.Quaternion.CreateFromAxisAngle (N.Vector3.Normalize (axis.N), angle * Deg));
		public static Quaternion Inverse (Quaternion a) => new Quaternion (N.Quaternion.Inverse (a.q));
		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (a.q * b.q);
		public static Vector3 operator * (Quaternion a, Vector3 v) => Vector3.From (N.Vector3.Transform (v.N, a.q));
		const float Deg = MathF.PI / 180;

		// Read back in 0..360, as Unity does.
		public Vector3 eulerAngles {
			get {
				Vector3 right = this * new Vector3 (1, 0, 0), up = this * Vector3.up, fwd = this * new Vector3 (0, 0, 1);
				return new Vector3 (Wrap (MathF.Asin (Math.Clamp (-fwd.y, -1, 1))), Wrap (MathF.Atan2 (fwd.x, fwd.z)), Wrap (MathF.Atan2 (right.y, up.y)));
			}
		}
		static float Wrap (float radians)
		{
			return (MathF.Round (radians / Deg, 3) % 360 + 360) % 360;
		}
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public override string ToString () => string.Format (CultureInfo.InvariantCulture, "(x:{0:0.##}, y:{1:0.##}, width:{2:0.##}, height:{3:0.##})", x, y, width, height);
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color red => new Color (1, 0, 0);
		public static Color white => new Color (1, 1, 1);
		public static Color green => new Color (0, 1, 0);
		public override string ToString () => $"RGBA({r}, {g}, {b}, {a})";
	}

	public enum Space { Self }
	public enum KeyCode { C, T }

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePosition = 14, FreezeRotation = 112 }

	public static class Mathf
	{
		public static float Clamp (float value, float min, float max) => Math.Clamp (value, min, max);
		public static int RoundToInt (float f) => (int)Math.Round (f);
	}

	public static class Time
	{
		public static float timeScale = 1;
		/// <summary>
		/// Every frame lasts Engine.step (0.02 s) times timeScale here, so a run repeats exactly;
		/// in Unity, deltaTime is the measured length of the last frame.
		/// </summary>
		public static float deltaTime => Engine.step * timeScale;
		public static float time => (float)Engine.now;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 800 by 480 in this stub; Unity reports the real screen or window size.
		/// </summary>
		public static int width = 800, height = 480;
	}

	public static class Input
	{
		public static bool GetKeyDown (string name) => Engine.keys.Contains (name);
		public static bool GetKeyDown (KeyCode key) => GetKeyDown (key.ToString ().ToLowerInvariant ());
	}

	// The log goes to standard error, so that what the game shows stays readable on standard output.
	public static class Debug
	{
		public static void Log (object message) => Console.Error.WriteLine (message);
		public static void LogError (object message) => Console.Error.WriteLine ("Error: " + message);
		/// <summary>
		/// Draws nothing in this stub; Unity draws the ray in the editor's Scene view.
		/// </summary>
		public static void DrawRay (Vector3 start, Vector3 dir, Color color) { }
		public static void Break () => Console.WriteLine ("Debug.Break: the editor pauses");
	}

	public static class Application
	{
		public static bool hasQuit;
		public static int loadedLevel => Engine.scene.buildIndex;
		public static void LoadLevel (int index) => Engine.next = index;
		public static void LoadLevel (string name) => Engine.next = Engine.builders.FindIndex (b => b.name == name);
		/// <summary>
		/// Only prints the address; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL (string url) => Console.WriteLine ("Open URL " + url);
		public static void Quit ()
		{
			Console.WriteLine ("Application quits");
			hasQuit = true;
		}
	}

	// Kept as key=value lines in a plain text file, read and written on each call, so that they last between runs.
	public static class PlayerPrefs
	{
		public static string path = "PlayerPrefs.txt";
		static Dictionary<string, int> Read () => File.Exists (path) ? File.ReadAllLines (path).Select (l => l.Split ('=')).ToDictionary (p => p [0], p => int.Parse (p [1])) : new Dictionary<string, int> ();
		public static bool HasKey (string key) => Read ().ContainsKey (key);
		public static int GetInt (string key) => Read ().GetValueOrDefault (key);
		public static void SetInt (string key, int value)
		{
			var prefs = Read ();
			prefs [key] = value;
			File.WriteAllLines (path, prefs.Select (p => p.Key + "=" + p.Value));
		}
		public static void Save () { }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class WaitForSeconds
	{
		public float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class Object
	{
		public string name;
		internal bool destroyed;
		internal int id = ++count;
		static int count;

		// A destroyed object compares equal to null, as in Unity.
		static bool Gone (Object o) => o is null || o.destroyed;
		public static bool operator == (Object a, Object b) => Gone (a) ? Gone (b) : !Gone (b) && ReferenceEquals (a, b);
		public static bool operator != (Object a, Object b) => !(a == b);
		public override bool Equals (object o) => ReferenceEquals (this, o);
		public override int GetHashCode () => id;

		public static void Destroy (Object obj) => Engine.doomed.Add (obj);

		// Copies the object with its children and components; fields that point inside the original point inside the copy.
		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object> ();
			GameObject copy = Copy (original, null, map);
			copy.name += "(Clone)";
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			foreach (Component c in map.Values.OfType<Component> ().Where (c => !(c is Transform)).ToList ())
				for (Type t = c.GetType (); t != typeof (object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object v = f.GetValue (c);
						if (v is Object o && map.TryGetValue (o, out Object m))
							f.SetValue (c, m);
						else if (v is Object[] a) {
							Array mapped = Array.CreateInstance (a.GetType ().GetElementType (), a.Length);
							for (int i = 0; i < a.Length; i++)
								mapped.SetValue (a [i] is not null && map.TryGetValue (a [i], out Object n) ? n : a [i], i);
							f.SetValue (c, mapped);
						}
					}
			Engine.Wake (copy);
			return copy;
		}

		static GameObject Copy (GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject (src.name) { tag = src.tag, activeSelf = src.activeSelf };
			map [src] = go;
			map [src.transform] = go.transform;
			go.transform.Attach (parent);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			foreach (Component c in src.components.Skip (1)) {
				var k = (Component)c.MemberwiseClone ();
				k.id = ++count;
				if (k is MonoBehaviour b)
					b.awoken = b.started = false;
				map [c] = k;
				go.components.Add (k);
			}
			foreach (Transform child in src.transform.children)
				Copy (child.gameObject, go.transform, map);
			return go;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;
		internal List<Component> components = new List<Component> ();
		public Transform transform;

		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add (transform);
			Engine.objects.Add (this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public bool active => activeInHierarchy;

		public void SetActive (bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			// Only scripts that were never woken get Awake and OnEnable here. Reactivating an
			// object therefore calls OnEnable again in Unity but not in this stub, and OnDisable
			// is never called.
			if (!was && activeInHierarchy)
				Engine.Wake (this);
		}

		public T GetComponent<T> () => components.Where (c => !c.destroyed).OfType<T> ().FirstOrDefault ();
		public T[] GetComponents<T> () => components.Where (c => !c.destroyed).OfType<T> ().ToArray ();

		public T AddComponent<T> () where T : Component, new ()
		{
			var c = new T { gameObject = this };
			components.Add (c);
			Engine.Wake (this);
			return c;
		}

		public void SendMessage (string methodName, object value = null)
		{
			// Broadcast does not check that the object is active, so the message reaches an
			// inactive object here; Unity sends none to inactive objects.
			if (!Engine.Broadcast (this, methodName, value))
				Debug.LogError ("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find (string name) => Engine.Live ().FirstOrDefault (g => g.name == name);
		public static GameObject FindGameObjectWithTag (string tag) => Engine.Live ().FirstOrDefault (g => g.tag == tag);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
		public T[] GetComponents<T> () => gameObject.GetComponents<T> ();
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field in this stub: changing it calls neither OnEnable nor OnDisable, which
		/// Unity does when a script's enabled changes.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public void StartCoroutine (IEnumerator routine) => Engine.Resume (new Engine.Routine { owner = this, steps = routine });
		public void Invoke (string methodName, float time) => Engine.routines.Add (new Engine.Routine { owner = this, method = methodName, at = Engine.now + time });
		public static void print (object message) => Debug.Log (message);
	}

	public class Transform : Component
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		internal void Attach (Transform p)
		{
			parentT?.children.Remove (this);
			parentT = p;
			p?.children.Add (this);
		}

		internal Transform root => parentT == null ? this : parentT.root;

		// The world position and rotation stay as they were.
		public Transform parent { get => parentT; set => SetParent (value); }
		public void SetParent (Transform p)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			Attach (p);
			position = pos;
			rotation = rot;
		}

		public Vector3 position {
			get => parentT == null ? localPosition : parentT.position + parentT.rotation * localPosition;
			set => localPosition = parentT == null ? value : Quaternion.Inverse (parentT.rotation) * (value - parentT.position);
		}
		public Quaternion rotation {
			get => parentT == null ? localRotation : parentT.rotation * localRotation;
			set => localRotation = parentT == null ? value : Quaternion.Inverse (parentT.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler (value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler (value); }
		public Vector3 up => rotation * Vector3.up;
		public Vector3 forward => rotation * new Vector3 (0, 0, 1);
		public Vector3 TransformDirection (Vector3 direction) => rotation * direction;
		public void Rotate (Vector3 eulers) => localRotation = localRotation * Quaternion.Euler (eulers);
		public void Translate (Vector3 translation, Space relativeTo) => position += rotation * translation;

		public void RotateAround (Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis (angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public RigidbodyConstraints constraints;
		public bool isKinematic;
	}

	// A box of the given size around its object's position.
	public class Collider : Component
	{
		public Vector3 size = new Vector3 (1, 1, 1);
		public bool isTrigger;
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject => collider.gameObject;
		public ContactPoint[] contacts;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
	}

	public static class Physics
	{
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) => SphereCast (origin, 0, direction, out hitInfo, maxDistance);

		// The nearest box that the swept sphere meets (the box grown by the radius); boxes it starts in are passed over.
		public static bool SphereCast (Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			N.Vector3 o = origin.N, d = N.Vector3.Normalize (direction.N);
			float best = maxDistance;
			foreach (Collider c in Engine.Colliders ()) {
				N.Vector3 half = c.size.N / 2 + new N.Vector3 (radius), lo = c.transform.position.N - half, hi = c.transform.position.N + half;
				if (N.Vector3.Clamp (o, lo, hi) == o)
					continue;
				float near = 0, far = float.MaxValue;
				for (int i = 0; i < 3; i++) {
					if (d [i] == 0) {
						if (o [i] < lo [i] || o [i] > hi [i])
							far = -1;
						continue;
					}
					float t1 = (lo [i] - o [i]) / d [i], t2 = (hi [i] - o [i]) / d [i];
					near = Math.Max (near, Math.Min (t1, t2));
					far = Math.Min (far, Math.Max (t1, t2));
				}
				if (near <= far && near <= best) {
					best = near;
					hitInfo = new RaycastHit { collider = c, point = Vector3.From (o + d * near) };
				}
			}
			return hitInfo.collider != null;
		}
	}

	public class Texture : Object { }

	public class Material
	{
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public void SetTextureOffset (string name, Vector2 offset) => mainTextureOffset = offset;
		public override string ToString () => "texture " + mainTexture?.name + ", offset " + mainTextureOffset;
	}

	public class Renderer : Component
	{
		public Material material = new Material ();
	}

	public class Camera : Behaviour { }
	public class AudioSource : Behaviour { }
	public class ParticleSystem : Component { }

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public class EllipsoidParticleEmitter : ParticleEmitter { }

	// The frame loop: what the engine does with the scripts between the example's commands.
	public static class Engine
	{
		public class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public string method;
			public double at;
		}

		public const float step = 0.02f;
		public static double now;
		public static List<GameObject> objects = new List<GameObject> ();
		public static List<(string name, Action build)> builders = new List<(string, Action)> ();
		internal static SceneManagement.Scene scene;
		internal static int next = -1;
		internal static HashSet<string> keys = new HashSet<string> ();
		internal static List<Object> doomed = new List<Object> ();
		internal static List<Routine> routines = new List<Routine> ();
		static bool building;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();
		static Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]> ();

		public static void Register (string name, Action build) => builders.Add ((name, build));
		public static void Press (string key) => keys.Add (key);

		// Keeps a built object out of the scene, as a prefab.
		public static GameObject Prefab (GameObject go)
		{
			objects.Remove (go);
			foreach (Transform t in go.transform.children)
				Prefab (t.gameObject);
			return go;
		}

		internal static IEnumerable<GameObject> Live () => objects.Where (g => g.activeInHierarchy).ToList ();
		internal static IEnumerable<Collider> Colliders () => Live ().SelectMany (g => g.GetComponents<Collider> ());
		/// <summary>
		/// Only enabled scripts count here, so a disabled script gets no Awake and no collision or
		/// trigger messages. Unity runs Awake and sends those messages to disabled scripts as well.
		/// </summary>
		static IEnumerable<MonoBehaviour> Scripts (GameObject go) => go.components.OfType<MonoBehaviour> ().Where (b => b.enabled && !b.destroyed);

		// Builds the scene; Awake and OnEnable run once the build is done, Start at once after them.
		public static void Load (int index)
		{
			foreach (GameObject go in objects.ToList ())
				Remove (go);
			routines.Clear ();
			touching.Clear ();
			doomed.Clear ();
			next = -1;
			scene = new SceneManagement.Scene { buildIndex = index, name = builders [index].name };
			building = true;
			builders [index].build ();
			building = false;
			Wake (objects.Where (g => g.transform.parent == null).ToArray ());
			StartAll ();
		}

		internal static void Wake (params GameObject[] roots)
		{
			if (building)
				return;
			var asleep = new List<MonoBehaviour> ();
			void Collect (GameObject go)
			{
				if (!go.activeInHierarchy)
					return;
				asleep.AddRange (Scripts (go).Where (b => !b.awoken));
				foreach (Transform t in go.transform.children.ToList ())
					Collect (t.gameObject);
			}
			foreach (GameObject go in roots)
				Collect (go);
			foreach (MonoBehaviour b in asleep)
				b.awoken = true;
			foreach (MonoBehaviour b in asleep)
				Call (b, "Awake", null);
			foreach (MonoBehaviour b in asleep)
				Call (b, "OnEnable", null);
		}

		static void StartAll ()
		{
			foreach (MonoBehaviour b in Live ().SelectMany (Scripts).Where (b => b.awoken && !b.started).ToList ()) {
				b.started = true;
				Call (b, "Start", null);
			}
		}

		static void Each (string message)
		{
			foreach (MonoBehaviour b in Live ().SelectMany (Scripts).Where (b => b.started).ToList ())
				if (!b.destroyed && b.gameObject.activeInHierarchy)
					Call (b, message, null);
		}

		public static void Frame ()
		{
			now += Time.deltaTime;
			StartAll ();
			if (Time.timeScale > 0) {
				Each ("FixedUpdate");
				Contacts ();
			}
			Each ("Update");
			foreach (Routine r in routines.Where (r => now >= r.at - 1e-6).ToList ()) {
				routines.Remove (r);
				if (r.owner == null)
					continue;
				if (r.method != null)
					Call (r.owner, r.method, null);
				else
					Resume (r);
			}
			Each ("LateUpdate");
			keys.Clear ();
			foreach (Object o in doomed.ToList ())
				Remove (o);
			doomed.Clear ();
			if (next >= 0)
				Load (next);
		}

		static void Remove (Object o)
		{
			o.destroyed = true;
			if (o is Component c)
				c.gameObject.components.Remove (c);
			else if (o is GameObject go) {
				go.components.ForEach (k => k.destroyed = true);
				go.transform.Attach (null);
				foreach (Transform t in go.transform.children.ToList ())
					Remove (t.gameObject);
				objects.Remove (go);
			}
		}

		internal static void Resume (Routine r)
		{
			if (!r.steps.MoveNext ())
				return;
			// A step with no wait is due at once. A coroutine started during Update that yields
			// null therefore continues in the same frame's routine pass, while Unity resumes it in
			// the next frame.
			r.at = now + (r.steps.Current is WaitForSeconds w ? w.seconds : 0);
			routines.Add (r);
		}

		// When two boxes start or stop overlapping: trigger messages if one is a trigger, collision messages if neither;
		// none between the parts of one object.
		static void Contacts ()
		{
			// Messages go out whether or not either box has a Rigidbody; Unity sends collision and
			// trigger messages only when at least one side has one.
			var cols = Colliders ().ToList ();
			var overlapping = new HashSet<(Collider, Collider)> ();
			foreach (Collider a in cols)
				foreach (Collider b in cols)
					if (a.id < b.id && Overlap (a, b))
						overlapping.Add ((a, b));
			bool Apart ((Collider a, Collider b) p) => p.a.transform.root != p.b.transform.root;
			foreach (var (a, b) in overlapping.Except (touching).Where (Apart))
				Touch (a, b, "Enter");
			foreach (var (a, b) in touching.Except (overlapping).Where (p => !p.Item1.destroyed && !p.Item2.destroyed && Apart (p)))
				Touch (a, b, "Exit");
			touching = overlapping;
		}

		static bool Overlap (Collider a, Collider b)
		{
			// Only positions and sizes count, so the boxes stay aligned with the world axes;
			// Unity's BoxCollider turns with its object's rotation.
			N.Vector3 d = N.Vector3.Abs (a.transform.position.N - b.transform.position.N), reach = (a.size.N + b.size.N) / 2;
			return d.X < reach.X && d.Y < reach.Y && d.Z < reach.Z;
		}

		static void Touch (Collider a, Collider b, string phase)
		{
			Vector3 point = Vector3.From ((a.transform.position.N + b.transform.position.N) / 2);
			bool trigger = a.isTrigger || b.isTrigger;
			foreach (var (self, other) in new [] { (a, b), (b, a) })
				Broadcast (self.gameObject, (trigger ? "OnTrigger" : "OnCollision") + phase, trigger ? (object)other : new Collision { collider = other, contacts = new [] { new ContactPoint { point = point } } });
		}

		// Calls the method on every script of the object that has it; true when one did.
		internal static bool Broadcast (GameObject go, string name, object arg)
		{
			bool got = false;
			foreach (MonoBehaviour b in Scripts (go).ToList ())
				got |= Call (b, name, arg);
			return got;
		}

		static bool Call (MonoBehaviour b, string name, object arg)
		{
			Type type = b.GetType ();
			if (!methods.TryGetValue ((type, name), out MethodInfo[] found))
				methods [(type, name)] = found = type.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where (m => m.Name == name && m.GetParameters ().Length <= 1).ToArray ();
			MethodInfo method = found.OrderBy (m => m.GetParameters ().Length == (arg == null ? 0 : 1) ? 0 : 1).FirstOrDefault ();
			if (method == null)
				return false;
			ParameterInfo[] ps = method.GetParameters ();
			object[] args = ps.Length == 0 ? null : new [] { arg is IConvertible && ps [0].ParameterType.IsPrimitive ? Convert.ChangeType (arg, ps [0].ParameterType) : arg };
			try {
				if (method.Invoke (b, args) is IEnumerator routine)
					b.StartCoroutine (routine);
			} catch (TargetInvocationException e) {
				Debug.LogError (e.InnerException);
			}
			return true;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex;
		public string name;
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene () => Engine.scene;
		public static void LoadScene (int sceneBuildIndex) => Application.LoadLevel (sceneBuildIndex);
		public static void LoadScene (string sceneName) => Application.LoadLevel (sceneName);
	}
}
