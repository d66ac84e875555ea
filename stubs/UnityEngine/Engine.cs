// Stand-in for the Unity engine, the host's side: the levels it can build, the frame loop that
// calls the scripts, and the exceptions they threw (logged, and the frame goes on).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		public static readonly List<Exception> errors = new List<Exception>();
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static bool quit;
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static string pendingLevel;
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static List<MonoBehaviour> waking;
		static int frame;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public float until;
			public int frame;
		}

		/// <summary>
		/// An object outside the level, as a prefab is: only its copies take part.
		/// </summary>
		public static GameObject Prefab(string name)
		{
			GameObject g = new GameObject(name);
			objects.Remove(g);
			g.asset = true;
			return g;
		}

		// Back to a new start: no objects, no time passed.
		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray())
			{
				Kill(g);
			}
			routines.Clear();
			destroys.Clear();
			errors.Clear();
			Input.keysDown.Clear();
			Input.touches = new Touch[0];
			quit = false;
			pendingLevel = null;
			frame = 0;
			Time.time = 0f;
			AudioListener.volume = 1f;
		}

		/// <summary>
		/// Every object not kept by DontDestroyOnLoad goes, the level's builder runs, then its
		/// components wake.
		/// </summary>
		public static void Load(string level)
		{
			foreach (GameObject g in objects.ToArray())
			{
				Transform root = g.transform;
				while (root.parent != null)
				{
					root = root.parent;
				}
				if (!root.gameObject.keep)
				{
					Kill(g);
				}
			}
			Application.loadedLevelName = level;
			Wake(() => levels[level]());
		}

		public static void Run(float seconds)
		{
			for (int n = Mathf.RoundToInt(seconds / Time.deltaTime); n > 0 && !quit; n--)
			{
				Frame();
			}
		}

		/// <summary>
		/// Start, FixedUpdate and the physics step, Update, coroutines, LateUpdate, then destroys
		/// and a pending level.
		/// </summary>
		public static void Frame()
		{
			Each(null);
			Each("FixedUpdate");
			Physics.Step(Time.fixedDeltaTime);
			Each("Update");
			foreach (Routine r in routines.ToArray())
			{
				if (r.owner.destroyed || !r.owner.gameObject.active)
				{
					routines.Remove(r);
				}
				else if (r.frame < frame && Time.time + 1e-4f >= r.until && !Advance(r))
				{
					routines.Remove(r);
				}
			}
			Each("LateUpdate");
			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
			{
				if (d.Value <= Time.time + 1e-4f)
				{
					destroys.Remove(d);
					Kill(d.Key);
				}
			}
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				Load(level);
			}
			frame++;
			Time.time = frame * Time.deltaTime;
			Input.touches = new Touch[0];
			Input.keysDown.Clear();
		}

		// Only enabled scripts of active objects are called, Start before anything else.
		static void Each(string method)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
			{
				if (b.destroyed || !b.enabled || !b.gameObject.active)
				{
					continue;
				}
				if (!b.started)
				{
					b.started = true;
					Call(b, "Start", null);
				}
				if (method != null)
				{
					Call(b, method, null);
				}
			}
		}

		internal static void Added(Component c)
		{
			if (c is Transform)
			{
				return;
			}
			components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				if (waking != null)
				{
					waking.Add(b);
				}
				else
				{
					Call(b, "Awake", null);
				}
			}
		}

		// Awake comes once everything that build makes is there.
		static void Wake(Action build)
		{
			bool outer = waking == null;
			if (outer)
			{
				waking = new List<MonoBehaviour>();
			}
			build();
			if (outer)
			{
				List<MonoBehaviour> woken = waking;
				waking = null;
				foreach (MonoBehaviour b in woken)
				{
					Call(b, "Awake", null);
				}
			}
		}

		internal static GameObject Copy(GameObject source, Vector3 position, Quaternion rotation)
		{
			GameObject copy = null;
			Wake(() => copy = CopyTree(source, null));
			return copy;

			GameObject CopyTree(GameObject s, Transform parent)
			{
				GameObject c = new GameObject(parent == null ? s.name + "(Clone)" : s.name) { active = s.active, layer = s.layer, tag = s.tag };
				c.transform.position = parent == null ? position : s.transform.position;
				c.transform.rotation = parent == null ? rotation : s.transform.rotation;
				c.transform.localScale = s.transform.localScale;
				c.transform.parent = parent;
				foreach (Component k in s.components.Where(k => !(k is Transform)))
				{
					c.Attach(k.Copy());
				}
				foreach (Transform child in s.transform.children.ToArray())
				{
					CopyTree(child.gameObject, c.transform);
				}
				return c;
			}
		}

		static void Kill(Object o)
		{
			if (o.destroyed)
			{
				return;
			}
			o.destroyed = true;
			if (o is Component)
			{
				Component c = (Component)o;
				c.gameObject.components.Remove(c);
				components.Remove(c);
				return;
			}
			GameObject g = (GameObject)o;
			foreach (Transform child in g.transform.children.ToArray())
			{
				Kill(child.gameObject);
			}
			foreach (Component c in g.components)
			{
				c.destroyed = true;
				components.Remove(c);
			}
			g.transform.parent = null;
			objects.Remove(g);
		}

		/// <summary>
		/// Calls a method of that name, public or not, with the value when it takes one.
		/// </summary>
		internal static void Call(MonoBehaviour b, string name, object value)
		{
			Type type = b.GetType();
			MethodInfo m;
			if (!methods.TryGetValue(type.FullName + "." + name, out m))
			{
				for (Type t = type; m == null && t != null; t = t.BaseType)
				{
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				}
				methods[type.FullName + "." + name] = m;
			}
			if (m == null)
			{
				return;
			}
			try
			{
				m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				Fail(e.InnerException);
			}
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body };
			if (Advance(r))
			{
				routines.Add(r);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner) { routines.RemoveAll(r => r.owner == owner); }

		// Runs up to the next yield: null waits a frame, WaitForSeconds its time.
		static bool Advance(Routine r)
		{
			try
			{
				if (!r.body.MoveNext())
				{
					return false;
				}
			}
			catch (Exception e)
			{
				Fail(e);
				return false;
			}
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.until = wait == null ? 0f : Time.time + wait.seconds;
			r.frame = frame;
			return true;
		}

		static void Fail(Exception e)
		{
			errors.Add(e);
			Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + (e.StackTrace ?? "").Split('\n')[0]);
		}
	}
}
