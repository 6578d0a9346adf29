// Stand-in for the Unity engine: the player loop (Start, FixedUpdate, Update, coroutines, deferred
// destruction, scene loading) and the static services the game's scripts call. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Advances the game one frame per Frame call, each step being a fixed 0.02 s scaled by
	/// timeScale, where Unity measures real elapsed time; the host drives the frames, and fixed
	/// steps, coroutine resumes and queued destruction all happen inside that call.
	/// </summary>
	public static class Player
	{
		// The host's builder for each scene index: it creates what that scene holds.
		public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		// Exceptions thrown by scripts; like Unity, the player logs them and goes on.
		public static readonly List<Exception> errors = new List<Exception>();
		public const float frameTime = 0.02f;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> toDestroy = new List<Object>();
		internal static int? sceneToLoad;
		static List<Coroutine> routines = new List<Coroutine>();
		static float fixedTime;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		static Player() => CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

		// Keeps an object out of the running scene, as a prefab asset is.
		public static GameObject Prefab(GameObject root)
		{
			foreach (Transform t in root.GetComponentsInChildren<Transform>()) objects.Remove(t.gameObject);
			objects.Remove(root);
			return root;
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++) Frame();
		}

		public static void Frame()
		{
			StartScripts();
			float step = frameTime * Time.timeScale;
			fixedTime += step;
			while (fixedTime >= Time.fixedDeltaTime - 1e-5f)
			{
				fixedTime -= Time.fixedDeltaTime;
				Call("FixedUpdate");
				Physics.Step();
				Resume(typeof(WaitForFixedUpdate));
			}
			Time.deltaTime = step;
			Time.time += step;
			StartScripts();
			Call("Update");
			Resume(null);
			Resume(typeof(WaitForEndOfFrame));
			Input.Clear();
			EndOfFrame();
		}

		static IEnumerable<MonoBehaviour> Scripts() =>
			objects.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()).Where(s => s && s.enabled && s.gameObject.activeInHierarchy);

		static void StartScripts()
		{
			foreach (MonoBehaviour script in Scripts().Where(s => !s.started).ToList())
			{
				if (script.started || !script.enabled || !script.gameObject.activeInHierarchy) continue;
				script.started = true;
				MethodInfo start = Method(script.GetType(), "Start");
				if (start != null) Invoke(script, start, null);
			}
		}

		static void Call(string name)
		{
			foreach (MonoBehaviour script in Scripts().Where(s => s.started).ToList())
			{
				MethodInfo method = Method(script.GetType(), name);
				if (method != null && script && script.enabled && script.gameObject.activeInHierarchy) Invoke(script, method, null);
			}
		}

		internal static MethodInfo Method(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo method))
			{
				for (Type t = type; method == null && t != null; t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				methods[(type, name)] = method;
			}
			return method;
		}

		// Calls a script's method as the engine does; a returned IEnumerator starts as a coroutine.
		public static void Invoke(MonoBehaviour script, MethodInfo method, object value)
		{
			try
			{
				object result = method.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { value });
				if (result is IEnumerator routine) script.StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { Log(e.InnerException); }
		}

		static void Log(Exception e)
		{
			errors.Add(e);
			Console.Error.WriteLine(e);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var coroutine = new Coroutine { owner = owner, routine = routine };
			routines.Add(coroutine);
			Step(coroutine);
			return coroutine;
		}

		static void Step(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext())
				{
					c.done = true;
					return;
				}
			}
			catch (Exception e)
			{
				Log(e);
				c.done = true;
				return;
			}
			object wait = c.routine.Current;
			c.waitFor = wait?.GetType();
			if (wait is WaitForSeconds seconds)
			{
				c.waitFor = null;
				c.until = Time.time + seconds.seconds;
			}
			else c.until = 0;
		}

		static void Resume(Type waitFor)
		{
			foreach (Coroutine c in routines.Where(r => !r.done && r.waitFor == waitFor).ToList())
			{
				if (!c.owner || !c.owner.gameObject.activeInHierarchy) c.done = true;
				else if (Time.time >= c.until - 1e-4f) Step(c);
			}
			routines.RemoveAll(r => r.done);
		}

		static void EndOfFrame()
		{
			List<Object> list = toDestroy;
			toDestroy = new List<Object>();
			foreach (Object o in list) DestroyNow(o);
			objects.RemoveAll(g => g.destroyed);
			if (sceneToLoad == null) return;
			int index = sceneToLoad.Value;
			sceneToLoad = null;
			foreach (GameObject g in objects) DestroyNow(g);
			objects = new List<GameObject>();
			routines = new List<Coroutine>();
			scenes[index]();
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			o.destroyed = true;
			if (o is Component c) c.gameObject.components.Remove(c);
			if (!(o is GameObject g)) return;
			foreach (Component part in g.components) part.destroyed = true;
			foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
			g.transform.parent?.children.Remove(g.transform);
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal Type waitFor;
		internal float until;
		internal bool done;
	}

	public class YieldInstruction { }
	public class WaitForEndOfFrame : YieldInstruction { }
	public class WaitForFixedUpdate : YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	namespace SceneManagement
	{
		public static class SceneManager
		{
			// As in Unity, the scene changes at the end of the frame.
			public static void LoadScene(int sceneBuildIndex) => Player.sceneToLoad = sceneBuildIndex;
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float time;
		public static float deltaTime;
		public static float fixedDeltaTime = 0.02f;
	}

	public enum KeyCode { A, D, Escape, LeftArrow, RightArrow }

	public static class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static bool mouse;
		public static Vector3 mousePosition;

		public static bool GetKey(KeyCode key) => keys.Contains(key);
		/// <summary>
		/// Here this is the same test as GetKey, where Unity gives true only in the frame the key
		/// went down.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		public static bool GetMouseButton(int button) => button == 0 && mouse;

		// Set by the host: a key or the left button held through the next frame.
		public static void Press(KeyCode key) => keys.Add(key);
		public static void Click(Vector3 screenPosition)
		{
			mousePosition = screenPosition;
			mouse = true;
		}
		internal static void Clear()
		{
			keys.Clear();
			mouse = false;
		}
	}

	// Kept in a file in the working directory, so that a save outlives the program.
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";

		static Dictionary<string, int> Read() => File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0) => Read().TryGetValue(key, out int value) ? value : defaultValue;

		public static void SetInt(string key, int value)
		{
			Dictionary<string, int> prefs = Read();
			prefs[key] = value;
			File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Application
	{
		// As in the editor's play mode: the scripts keep their files in the working directory.
		public static bool isEditor => true;
		public static string persistentDataPath => Directory.GetCurrentDirectory();
		public static event Action quitting;
		/// <summary>
		/// In this stub this only raises quitting and the program keeps running, where Unity's
		/// built player closes.
		/// </summary>
		public static void Quit() => quitting?.Invoke();
	}

	public static class Screen
	{
		/// <summary>
		/// This is fixed at 0 here, where Unity reports the device's DPI and gives 0 only when it
		/// cannot find it.
		/// </summary>
		public static float dpi => 0;
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static void InitState(int seed) => random = new System.Random(seed);
		public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
		/// <summary>
		/// NextDouble stays below 1, so max itself never comes back here, where Unity's float Range
		/// can return max.
		/// </summary>
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
		public static float value => (float)random.NextDouble();
	}
}
