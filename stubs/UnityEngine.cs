// Stand-in for the Unity engine (UnityEngine): a plain scene of GameObjects with Unity's script
// lifecycle, run in real time at 30 frames a second, and the members of Unity's API that the
// game's scripts call. Nothing is rendered; Engine is what a host uses to drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>What the host does in Unity's place: builds scenes, runs frames, registers prefabs and layers.</summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Object> pendingDestroy = new List<Object> ();
		internal static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>> ();
		internal static readonly Dictionary<string, int> layers = new Dictionary<string, int> ();
		internal static readonly List<Invocation> invokes = new List<Invocation> ();
		internal static readonly List<Routine> routines = new List<Routine> ();
		static readonly Stopwatch clock = Stopwatch.StartNew ();

		/// <summary>Every object in the scene, in the order made.</summary>
		public static IEnumerable<GameObject> Objects { get { return objects.ToArray (); } }

		public static void RegisterPrefab (string path, Func<GameObject> build) { prefabs [path] = build; }
		public static void DeclareLayer (string name, int layer) { layers [name] = layer; }

		/// <summary>A new world: no objects, prefabs, layers, prefs or ads state.</summary>
		public static void Reset ()
		{
			objects.Clear (); pendingDestroy.Clear (); prefabs.Clear (); layers.Clear ();
			invokes.Clear (); routines.Clear ();
			PlayerPrefs.values.Clear ();
			Input.mousePosition = Vector3.zero;
			Application.loadedLevel = 0;
			Heyzap.HeyzapAds.Reset ();
		}

		/// <summary>Unloads the scene: every object but those kept by DontDestroyOnLoad leaves it.</summary>
		public static void UnloadScene ()
		{
			foreach (GameObject go in objects.ToArray ())
				if (go.transform.parent == null && !go.keptOnLoad) Remove (go);
		}

		/// <summary>Runs frames in real time, 30 a second, for the given seconds.</summary>
		public static void Run (float seconds)
		{
			double end = clock.Elapsed.TotalSeconds + seconds;
			for (double now = clock.Elapsed.TotalSeconds; now < end; now = clock.Elapsed.TotalSeconds) {
				Frame ((float)now);
				int ms = (int)((now + 1.0 / 30 - clock.Elapsed.TotalSeconds) * 1000);
				if (ms > 0) Thread.Sleep (ms);
			}
		}

		static void Frame (float now)
		{
			Time.time = now;
			List<MonoBehaviour> scripts = Running ();
			foreach (MonoBehaviour b in scripts)
				if (!b.started) { b.started = true; b.Send ("Start"); }
			// Each frame sends only Start, Update and LateUpdate, with due Invokes and coroutines
			// run between the last two; unlike Unity, FixedUpdate and OnGUI are not called.
			foreach (MonoBehaviour b in Running ()) if (b.started) b.Send ("Update");
			foreach (Invocation i in invokes.ToArray ()) {
				if (i.time > now || !invokes.Contains (i)) continue;
				invokes.Remove (i);
				if (i.target.Alive) i.target.Send (i.method);
			}
			foreach (Routine r in routines.ToArray ()) if (r.Ready ()) r.Step ();
			foreach (MonoBehaviour b in Running ()) if (b.started) b.Send ("LateUpdate");
			EndFrame ();
		}

		static List<MonoBehaviour> Running ()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour> ();
			foreach (GameObject go in objects.ToArray ())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray ())
						if (c is MonoBehaviour b && b.enabled) list.Add (b);
			return list;
		}

		/// <summary>What Destroy asked for takes effect here, at the end of the frame.</summary>
		public static void EndFrame ()
		{
			foreach (Object o in pendingDestroy.ToArray ()) {
				if (o is GameObject go) Remove (go);
				else if (o is Component c) { c.gameObject.components.Remove (c); c.destroyed = true; }
			}
			pendingDestroy.Clear ();
		}

		static void Remove (GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray ()) Remove (child.gameObject);
			if (go.transform.parent != null) go.transform.parent.children.Remove (go.transform);
			go.destroyed = true;
			// Components are only marked destroyed; unlike Unity, no OnDestroy is sent.
			foreach (Component c in go.components) c.destroyed = true;
			objects.Remove (go);
		}

		internal static void Awaken (GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray ())
				if (c is MonoBehaviour b && !b.awoken) { b.awoken = true; b.Send ("Awake"); }
			foreach (Transform child in go.transform.children.ToArray ()) Awaken (child.gameObject);
		}
	}

	internal class Invocation { public MonoBehaviour target; public string method; public float time; }

	internal class Routine
	{
		public MonoBehaviour owner; public IEnumerator steps; public float resumeAt; public WWW download;

		public bool Ready ()
		{
			if (!owner.Alive) { Engine.routines.Remove (this); return false; }
			return Time.time >= resumeAt && (download == null || download.isDone);
		}

		public void Step ()
		{
			bool more;
			try { more = steps.MoveNext (); } catch (Exception e) { Debug.LogException (e); more = false; }
			if (!more) { Engine.routines.Remove (this); return; }
			download = steps.Current as WWW;
			WaitForSeconds wait = steps.Current as WaitForSeconds;
			resumeAt = wait != null ? Time.time + wait.seconds : Time.time + 0.0001f;
		}
	}

	public class Object
	{
		public string name;
		internal bool destroyed;

		/// <summary>
		/// Only objects from Resources.Load build here, and any other object throws
		/// NotSupportedException, unlike Unity, whose Instantiate copies any object.
		/// </summary>
		public static Object Instantiate (Object original)
		{
			GameObject prefab = original as GameObject;
			if (prefab == null || prefab.build == null) throw new NotSupportedException ("only prefabs are instantiated here");
			return prefab.build ();
		}

		public static void Destroy (Object obj) { if (obj != null) Engine.pendingDestroy.Add (obj); }

		public static void DontDestroyOnLoad (Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.keptOnLoad = true;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component> ();
		internal bool keptOnLoad;
		internal Func<GameObject> build;
		bool active = true;

		public GameObject (string name = "New Game Object")
		{
			this.name = name;
			transform = new Transform ();
			transform.gameObject = this;
			Engine.objects.Add (this);
		}

		// A prefab: kept out of the scene; Instantiate builds a fresh copy.
		internal GameObject (string name, Func<GameObject> build)
		{
			this.name = name;
			this.build = build;
			transform = new Transform ();
			transform.gameObject = this;
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value)
		{
			// Only Awake is sent on activation; unlike Unity, OnEnable and OnDisable are not sent
			// when the object is turned on or off.
			active = value;
			if (value) Engine.Awaken (this);
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }

		public Component AddComponent (Type type)
		{
			Component c = (Component)Activator.CreateInstance (type);
			c.gameObject = this;
			components.Add (c);
			Engine.Awaken (this);
			return c;
		}

		public T GetComponent<T> () where T : class { return GetComponent (typeof (T)) as T; }

		public Component GetComponent (Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType (c)) return c;
			return null;
		}

		public static GameObject FindGameObjectWithTag (string tag)
		{
			// A tag that no active object carries gives null here, and so does a tag that was
			// never defined, where Unity throws.
			foreach (GameObject go in Engine.objects) if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public virtual Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () where T : class { return gameObject.GetComponent<T> (); }
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal bool Alive { get { return !destroyed && !gameObject.destroyed; } }

		// Unity calls its messages (Awake, Start, Update...) on private methods, found by name.
		internal bool Send (string method)
		{
			MethodInfo m = GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m == null) return false;
			try { m.Invoke (this, null); } catch (TargetInvocationException e) { Debug.LogException (e.InnerException); }
			return true;
		}

		public void Invoke (string methodName, float time)
		{
			Engine.invokes.Add (new Invocation { target = this, method = methodName, time = Time.time + time });
		}

		public void CancelInvoke (string methodName)
		{
			Engine.invokes.RemoveAll (i => i.target == this && i.method == methodName);
		}

		public void SendMessage (string methodName)
		{
			bool received = false;
			foreach (Component c in gameObject.components.ToArray ())
				if (c is MonoBehaviour b && b.Send (methodName)) received = true;
			if (!received) Debug.LogError ("SendMessage " + methodName + " has no receiver!");
		}

		public Coroutine StartCoroutine (string methodName)
		{
			MethodInfo m = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return StartCoroutine ((IEnumerator)m.Invoke (this, null));
		}

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			Routine r = new Routine { owner = this, steps = routine };
			Engine.routines.Add (r);
			r.Step ();
			return new Coroutine ();
		}

		public static void print (object message) { Debug.Log (message); }
	}

	public class Coroutine { }

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	/// <summary>A real HTTP GET, started when made.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient ();
		volatile bool done;
		public string text = string.Empty;
		public string error;

		public WWW (string url) { Task.Run (() => Get (url)); }

		async Task Get (string url)
		{
			try {
				using (HttpResponseMessage reply = await client.GetAsync (url)) {
					text = await reply.Content.ReadAsStringAsync ();
					if (!reply.IsSuccessStatusCode) error = (int)reply.StatusCode + " " + reply.ReasonPhrase;
				}
			} catch (Exception e) {
				error = e.Message;
			}
			done = true;
		}

		public bool isDone { get { return done; } }
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform> ();
		Transform parentTransform;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Vector3 eulerAngles;

		public override Transform transform { get { return this; } }

		// Translation only: a child stands at its parent's position plus its own.
		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				if (parentTransform != null) parentTransform.children.Remove (this);
				parentTransform = value;
				if (value != null) value.children.Add (this);
				position = world;
				Engine.Awaken (gameObject);
			}
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children [index]; }

		/// <summary>Turns a direction by this transform's yaw.</summary>
		public Vector3 TransformDirection (Vector3 direction)
		{
			// Only this transform's y angle is used; unlike Unity, its x and z angles and its
			// parents' rotations are ignored.
			double yaw = eulerAngles.y * Math.PI / 180;
			return new Vector3 ((float)(direction.x * Math.Cos (yaw) + direction.z * Math.Sin (yaw)), direction.y,
				(float)(direction.z * Math.Cos (yaw) - direction.x * Math.Sin (yaw)));
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }
		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public override string ToString () { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color yellow { get { return new Color (1, 0.92f, 0.016f, 1); } }
		public static Color white { get { return new Color (1, 1, 1, 1); } }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Time { public static float time { get; internal set; } }

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;
		public static float Abs (float f) { return Math.Abs (f); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random ();
		public static int Range (int min, int max) { return random.Next (min, max); }
	}

	public static class Input { public static Vector3 mousePosition; }

	/// <summary>
	/// A fixed width, unlike Unity's, which reports the actual screen width.
	/// </summary>
	public static class Screen { public static int width = 1280; }

	public static class GUI
	{
		// No immediate-mode GUI is drawn, so no button is ever pressed.
		public static bool Button (Rect position, string text) { return false; }
	}

	public static class Application
	{
		public static int loadedLevel;
		/// <summary>
		/// Only records the index and logs it; unlike Unity, no scene is loaded and no object is
		/// destroyed.
		/// </summary>
		public static void LoadLevel (int index) { loadedLevel = index; Debug.Log ("Loaded level " + index); }
		/// <summary>
		/// Only logs the url, where Unity opens it in a browser.
		/// </summary>
		public static void OpenURL (string url) { Debug.Log ("Opened URL " + url); }
	}

	public static class Resources
	{
		/// <summary>The prefab registered for the path, else a blank placeholder named after its last part.</summary>
		public static Object Load (string path)
		{
			Func<GameObject> build;
			// An unregistered path gives a blank object named after the path's last part, where
			// Unity's Resources.Load returns null.
			if (!Engine.prefabs.TryGetValue (path, out build)) {
				string name = path.Substring (path.LastIndexOf ('/') + 1);
				build = () => new GameObject (name);
			}
			return new GameObject (path, build);
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Kept in memory only and emptied by Engine.Reset, whereas Unity keeps PlayerPrefs on disk
		/// between runs.
		/// </summary>
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object> ();
		public static int GetInt (string key, int defaultValue = 0) { object v; return values.TryGetValue (key, out v) ? (int)v : defaultValue; }
		public static void SetInt (string key, int value) { values [key] = value; }
		public static string GetString (string key, string defaultValue = "") { object v; return values.TryGetValue (key, out v) ? (string)v : defaultValue; }
		public static void SetString (string key, string value) { values [key] = value; }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
		public static void LogError (object message) { Console.WriteLine ("Error: " + message); }
		public static void LogException (Exception e) { Console.WriteLine (e.GetType ().Name + ": " + e.Message); }
		/// <summary>
		/// Draws nothing, where Unity draws the ray in the editor's Scene view.
		/// </summary>
		public static void DrawRay (Vector3 start, Vector3 dir, Color color) { }
	}

	public static class LayerMask
	{
		public static int NameToLayer (string layerName) { int l; return Engine.layers.TryGetValue (layerName, out l) ? l : -1; }
	}

	public class TextAsset : Object
	{
		public readonly string text;
		public TextAsset (string text) { this.text = text; }
	}

	public class Avatar : Object { }
	public class RuntimeAnimatorController : Object { }
	public class Material : Object { }
	public class AudioClip : Object { }

	public class Animator : Behaviour
	{
		internal readonly Dictionary<string, bool> bools = new Dictionary<string, bool> ();
		public string state = "idle";
		public Avatar avatar;
		public RuntimeAnimatorController runtimeAnimatorController;
		public bool GetBool (string name) { bool v; return bools.TryGetValue (name, out v) && v; }
		public void SetBool (string name, bool value) { bools [name] = value; }
		public void Play (string stateName) { state = stateName; }
		public void Rebind () { }
		public override string ToString ()
		{
			string text = (enabled ? "" : "off ") + state;
			foreach (KeyValuePair<string, bool> b in bools) text += " " + b.Key + "=" + b.Value;
			return runtimeAnimatorController == null ? text : text + " controller=" + runtimeAnimatorController.name;
		}
	}

	/// <summary>Legacy animation: keeps the name of the clip last cross-faded to.</summary>
	public class Animation : Behaviour
	{
		public string clip;
		public void CrossFade (string animation, float fadeLength) { clip = animation; }
	}

	public class SphereCollider : Component
	{
		public Vector3 center;
		public float radius = 0.5f;
	}

	public struct RaycastHit
	{
		public float distance;
		public Transform transform;
	}

	public static class Physics
	{
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return SphereCast (origin, 0, direction, out hitInfo, maxDistance, layerMask);
		}

		/// <summary>The nearest SphereCollider on a layer in the mask that the swept sphere meets;
		/// one that already holds the start is passed over, as in Unity.</summary>
		public static bool SphereCast (Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit { distance = float.PositiveInfinity };
			Vector3 dir = direction * (1 / direction.magnitude);
			foreach (GameObject go in Engine.objects) {
				SphereCollider s = go.GetComponent<SphereCollider> ();
				if (s == null || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				Vector3 toCenter = go.transform.position + s.center - origin;
				float reach = s.radius + radius;
				float along = Vector3.Dot (toCenter, dir);
				float offSquared = Vector3.Dot (toCenter, toCenter) - along * along;
				if (toCenter.magnitude < reach || along < 0 || offSquared > reach * reach) continue;
				float distance = along - (float)Math.Sqrt (reach * reach - offSquared);
				if (distance <= maxDistance && distance < hitInfo.distance)
					hitInfo = new RaycastHit { distance = distance, transform = go.transform };
			}
			return hitInfo.transform != null;
		}
	}
}

// The scripts import UnityEngine.UI and use none of it; a namespace reaches another assembly
// only through a type in it.
namespace UnityEngine.UI { internal class Namespace { } }
