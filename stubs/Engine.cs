// Stand-in for Unity's player loop and its small services (Time, Debug, Application, PlayerPrefs,
// SceneManager, Analytics, inspector attributes, coroutine waits). Engine is the host's handle:
// it steps frames, runs the editor's gizmo pass and clears everything for a test. Effects that
// leave the game are printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		const float FrameTime = 0.02f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> doomed = new List<Object>();
		internal static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static int frame;

		internal class Routine
		{
			public readonly MonoBehaviour owner;
			public readonly string invoke;
			public IEnumerator steps;
			public float at;
			public int afterFrame;
			public bool endOfFrame;

			public Routine(MonoBehaviour owner, string invoke, float delay) { this.owner = owner; this.invoke = invoke; at = Time.time + delay; }
		}

		/// <summary>Live objects, for the host to find and show.</summary>
		public static GameObject[] Objects { get { return objects.ToArray(); } }

		/// <summary>Loads a scene at once: destroys what DontDestroyOnLoad didn't keep, then lets
		/// sceneLoaded build the new scene's objects and wakes them.</summary>
		public static void Load(string scene)
		{
			SceneManager.pending = null;
			foreach (GameObject go in Objects)
				if (Object.Alive(go) && !go.transform.root.gameObject.kept) DestroyNow(go);
			SceneManager.Open(scene);
			Activate();
		}

		/// <summary>One frame: Awake/OnEnable, Start, FixedUpdate and the physics step (while
		/// timeScale > 0), the host's input (and Start for what it activated), Update, LateUpdate,
		/// due Invokes and coroutines, then the end of frame.</summary>
		public static void Step(Action input = null)
		{
			frame++;
			Wake();
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			if (Time.timeScale > 0)
			{
				Broadcast("FixedUpdate");
				Physics.Step();
			}
			if (input != null)
			{
				input();
				Wake();
			}
			Broadcast("Update");
			Broadcast("LateUpdate");
			RunRoutines(false);
			RunRoutines(true);
			foreach (Object o in doomed.ToArray()) DestroyNow(o);
			doomed.Clear();
			if (SceneManager.pending != null) Load(SceneManager.pending);
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Step();
		}

		/// <summary>The editor's gizmo pass.</summary>
		public static void DrawGizmos()
		{
			foreach (MonoBehaviour b in Live(false))
			{
				Gizmos.color = Color.white;
				Gizmos.matrix = Matrix4x4.identity;
				Call(b, Method(b.GetType(), "OnDrawGizmos", 0), null);
			}
		}

		/// <summary>Clears every object and all engine state, for a test.</summary>
		public static void Reset()
		{
			foreach (GameObject go in Objects) DestroyNow(go);
			doomed.Clear();
			routines.Clear();
			SceneManager.pending = null;
			Time.time = Time.deltaTime = 0;
			Time.timeScale = 1;
			Random.Reset();
			RenderSettings.skybox = null;
			Physics.Reset();
			Advertisements.Advertisement.Reset();
			AdColony.Ads.Reset();
			ChartboostSDK.Chartboost.Reset();
		}

		/// <summary>Awake and OnEnable, then Start, for what has become active.</summary>
		static void Wake()
		{
			Activate();
			foreach (MonoBehaviour b in Live())
				if (b.awoken && !b.started)
				{
					b.started = true;
					if (Call(b, Method(b.GetType(), "Start", 0), null) is IEnumerator e) StartRoutine(b, e);
				}
		}

		static void Activate()
		{
			bool woke = true;
			while (woke)
			{
				woke = false;
				foreach (MonoBehaviour b in Live(false))
					if (!b.awoken)
					{
						woke = b.awoken = true;
						Call(b, Method(b.GetType(), "Awake", 0), null);
						if (Object.Alive(b) && b.enabled) Call(b, Method(b.GetType(), "OnEnable", 0), null);
					}
			}
		}

		/// <summary>MonoBehaviours of objects active in the hierarchy, enabled ones only unless
		/// asked otherwise.</summary>
		internal static IEnumerable<MonoBehaviour> Live(bool enabledOnly = true)
		{
			foreach (GameObject go in Active())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour b && Object.Alive(b) && (b.enabled || !enabledOnly)) yield return b;
		}

		/// <summary>Live objects active in the hierarchy; a snapshot, so scripts may add or destroy.</summary>
		internal static IEnumerable<GameObject> Active()
		{
			foreach (GameObject go in Objects)
				if (Object.Alive(go) && go.activeInHierarchy) yield return go;
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour b in Live())
				if (b.started && b.gameObject.activeInHierarchy) Call(b, Method(b.GetType(), message, 0), null);
		}

		internal static void StartRoutine(MonoBehaviour owner, IEnumerator steps)
		{
			var r = new Routine(owner, null, 0) { steps = steps };
			if (Advance(r)) routines.Add(r);
		}

		static bool Advance(Routine r)
		{
			if (!r.steps.MoveNext()) return false;
			r.endOfFrame = r.steps.Current is WaitForEndOfFrame;
			r.at = Time.time + (r.steps.Current is WaitForSeconds w ? w.seconds : 0);
			r.afterFrame = frame;
			return true;
		}

		static void RunRoutines(bool endOfFrame)
		{
			foreach (Routine r in routines.ToArray())
			{
				if (!Object.Alive(r.owner)) { routines.Remove(r); continue; }
				if (r.endOfFrame != endOfFrame || !r.owner.gameObject.activeInHierarchy || Time.time < r.at || (!endOfFrame && frame <= r.afterFrame)) continue;
				if (r.invoke != null)
				{
					routines.Remove(r);
					Call(r.owner, Method(r.owner.GetType(), r.invoke, 0), null);
				}
				else if (!Advance(r)) routines.Remove(r);
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (!Object.Alive(o)) return;
			if (o is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyNow(c);
				go.destroyed = true;
				go.transform.SetParent(null);
				objects.Remove(go);
				return;
			}
			var component = (Component)o;
			if (component is MonoBehaviour b && b.awoken && b.enabled && b.gameObject.activeInHierarchy)
				Call(b, Method(b.GetType(), "OnDisable", 0), null);
			component.destroyed = true;
			if (!(component is Transform)) component.gameObject.components.Remove(component);
		}

		/// <summary>The method of that name and parameter count, public or private.</summary>
		internal static MethodInfo Method(Type type, string name, int parameters)
		{
			if (methods.TryGetValue((type, name, parameters), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == parameters) { found = m; break; }
			return methods[(type, name, parameters)] = found;
		}

		/// <summary>As in Unity, an exception in a script is printed and the loop goes on.</summary>
		internal static object Call(MonoBehaviour b, MethodInfo m, object[] args)
		{
			if (m == null) return null;
			try { return m.Invoke(b, args); }
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.GetType().Name + " in " + b.GetType().Name + "." + m.Name + ": " + e.InnerException.Message);
				return null;
			}
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1f;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("[log] " + message); }
		public static void LogError(object message) { Console.WriteLine("[error] " + message); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Application
	{
		/// <summary>Raised by Quit; the host ends on it.</summary>
		public static event Action quitting;

		public static void OpenURL(string url) { Console.WriteLine("[open] " + url); }
		public static void Quit() { Console.WriteLine("[quit]"); quitting?.Invoke(); }
		public static void LoadLevel(string name) { SceneManager.LoadScene(name); }
	}

	/// <summary>Kept in a JSON file (path) so that they last between runs.</summary>
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}

		static Store store;
		static string file = "playerprefs.json";

		/// <summary>The file the prefs are kept in; the host may point it elsewhere.</summary>
		public static string path { get { return file; } set { file = value; store = null; } }

		static Store Data
		{
			get { return store ?? (store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store()); }
		}

		static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(Data)); }

		public static int GetInt(string key, int defaultValue) { return Data.Ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue) { return Data.Strings.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Data.Ints[key] = value; Save(); }
		public static void SetString(string key, string value) { Data.Strings[key] = value; Save(); }
		public static void DeleteAll() { store = new Store(); Save(); }
	}

	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
	public class HideInInspector : Attribute { }
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single }

	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		internal static string pending;
		static Scene active;

		/// <summary>Raised when a scene loads: the host builds its objects here.</summary>
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadScene(string sceneName)
		{
			Console.WriteLine("[scene] " + sceneName);
			pending = sceneName;
		}

		public static Scene GetActiveScene() { return active; }

		internal static void Open(string sceneName)
		{
			active = new Scene { name = sceneName };
			sceneLoaded?.Invoke(active, LoadSceneMode.Single);
		}
	}
}

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string customEventName) { Console.WriteLine("[analytics] " + customEventName); }
	}
}
