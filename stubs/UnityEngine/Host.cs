// A plain stand-in for the Unity engine: the host's scene loading and frame loop, messages, time, input, quitting and saved preferences.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.AI;

namespace UnityEngine
{
	/// <summary>
	/// The host's part, not a Unity API: builds a scene, wakes it and runs its frames.
	/// </summary>
	public static class Host
	{
		internal static List<Component> components = new List<Component>();
		internal static List<Pending> invokes = new List<Pending>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static bool loading;
		static int frame;
		static float realtime, physicsOwed;

		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public int steppedFrame;

			public void Step()
			{
				steppedFrame = frame;
				bool more;
				try { more = body.MoveNext(); }
				catch (Exception e) { Debug.LogError(e); more = false; }
				if (!more)
					owner.routines.Remove(this);
				else if (body.Current is WaitForSeconds w)
					w.until = w is WaitForSecondsRealtime ? realtime + w.seconds : Time.time + w.seconds;
			}

			public bool Ready() => body.Current is not WaitForSeconds w || (w is WaitForSecondsRealtime ? realtime : Time.time) >= w.until;
		}

		internal class Pending
		{
			public MonoBehaviour owner;
			public string method;
			public float at;
		}

		/// <summary>Starts a new scene, leaving nothing of the last one; Awake is held back until EndScene.</summary>
		public static void NewScene()
		{
			components = new List<Component>();
			invokes = new List<Pending>();
			loading = true;
			Time.time = realtime = physicsOwed = 0;
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02f;
			Input.held.Clear();
			Input.down.Clear();
		}

		/// <summary>Wakes every active component in the order it was added.</summary>
		public static void EndScene()
		{
			loading = false;
			foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray())
				if (mb.gameObject.activeInHierarchy)
					Wake(mb);
		}

		internal static bool Live(Component c) => !c.destroyed && c.gameObject.activeInHierarchy && (c is not Behaviour b || b.enabled);

		internal static void Wake(MonoBehaviour mb)
		{
			if (loading)
				return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Send(mb, "Awake");
			}
			if (mb.enabled)
				Send(mb, "OnEnable");
		}

		/// <summary>Awake (the first time) and OnEnable for each component, parents before children.</summary>
		internal static void Activate(GameObject go)
		{
			foreach (Transform t in go.transform.Subtree().ToArray())
				if (t.gameObject.activeInHierarchy)
					foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToArray())
						Wake(mb);
		}

		/// <summary>Calls the method of that name at any access level, as Unity's messages do.</summary>
		internal static bool Send(MonoBehaviour mb, string name, params object[] args)
		{
			var key = (mb.GetType(), name, args.Length);
			if (!methods.TryGetValue(key, out MethodInfo m))
			{
				for (Type t = mb.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
				methods[key] = m;
			}
			if (m == null)
				return false;
			// Exceptions from the called method are rethrown here, though Unity only logs them.
			// Awake, OnEnable and OnApplicationQuit are sent without Safely, so their errors reach
			// the caller.
			try { m.Invoke(mb, args); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			return true;
		}

		static void Safely(MonoBehaviour mb, string name, params object[] args)
		{
			try { Send(mb, name, args); }
			catch (Exception e) { Debug.LogError(e); }
		}

		/// <summary>Runs one frame of the given real length.</summary>
		public static void Frame(float seconds)
		{
			frame++;
			realtime += seconds;
			Time.unscaledDeltaTime = seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;

			for (bool any = true; any;)
			{
				any = false;
				foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray())
					if (!mb.started && Live(mb))
					{
						mb.started = any = true;
						Safely(mb, "Start");
					}
			}

			physicsOwed += Time.deltaTime;
			while (Time.fixedDeltaTime > 0 && physicsOwed >= Time.fixedDeltaTime)
			{
				physicsOwed -= Time.fixedDeltaTime;
				Physics.Step(Time.fixedDeltaTime);
			}

			MonoBehaviour[] behaviours = components.OfType<MonoBehaviour>().ToArray();
			foreach (MonoBehaviour mb in behaviours)
				if (mb.started && Live(mb))
					Safely(mb, "Update");

			foreach (MonoBehaviour mb in behaviours)
				foreach (Routine r in mb.routines.ToArray())
					if (r.steppedFrame != frame && mb.routines.Contains(r) && r.Ready())
						r.Step();

			foreach (Pending p in invokes.Where(p => p.at <= Time.time).ToArray())
				if (invokes.Remove(p))
					Safely(p.owner, p.method);

			foreach (Animator a in components.OfType<Animator>().ToArray())
				if (Live(a))
					a.Tick();
			foreach (NavMeshAgent agent in components.OfType<NavMeshAgent>().ToArray())
				if (Live(agent))
					agent.Tick();
			Input.down.Clear();
		}
	}

	public class WaitForSeconds
	{
		internal float seconds, until;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// This class derives from WaitForSeconds here, and Routine.Ready relies on that. In Unity,
	/// WaitForSecondsRealtime is a CustomYieldInstruction, not a WaitForSeconds.
	/// </summary>
	public class WaitForSecondsRealtime : WaitForSeconds
	{
		public WaitForSecondsRealtime(float seconds) : base(seconds) { }
	}

	public static class Time
	{
		/// <summary>
		/// These are plain writable fields, whereas Unity's time and deltaTime are read-only
		/// properties.
		/// </summary>
		public static float time, deltaTime, unscaledDeltaTime, timeScale = 1, fixedDeltaTime = 0.02f;
	}

	/// <summary>
	/// Only four keys, numbered 0 to 3, unlike Unity's KeyCode, where Escape is 27 and the up and
	/// down arrows are 273 and 274.
	/// </summary>
	public enum KeyCode { Escape, G, UpArrow, DownArrow }

	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		public static bool GetKey(KeyCode k) => held.Contains(k);
		public static bool GetKeyDown(KeyCode k) => down.Contains(k);

		/// <summary>The host's part: the key goes down in the next frame and stays held until released.</summary>
		public static void Press(KeyCode k)
		{
			held.Add(k);
			down.Add(k);
		}

		public static void Release(KeyCode k) => held.Remove(k);
	}

	public static class Application
	{
		public static event Action quitting;

		public static void Quit()
		{
			foreach (MonoBehaviour mb in Host.components.OfType<MonoBehaviour>().ToArray())
				Host.Send(mb, "OnApplicationQuit");
			PlayerPrefs.Save();
			quitting?.Invoke();
		}
	}

	/// <summary>Kept in memory, read at first use from PlayerPrefs.txt in the working directory and written there on Save.</summary>
	public static class PlayerPrefs
	{
		const string File = "PlayerPrefs.txt";
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values => values ??= System.IO.File.Exists(File)
			? System.IO.File.ReadAllLines(File).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;
		public static void SetInt(string key, int value) => Values[key] = value;
		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void DeleteKey(string key) => Values.Remove(key);
		public static void DeleteAll() => Values.Clear();
		public static void Save() => System.IO.File.WriteAllLines(File, Values.Select(p => p.Key + "\t" + p.Value));
	}
}
