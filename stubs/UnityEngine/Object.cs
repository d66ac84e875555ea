// Stand-in for the Unity engine, which is not rebuilt here: objects, components and transforms,
// only the members that the scripts call, with the engine's meaning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string mName = "";

		public virtual string name { get { return mName; } set { mName = value; } }

		// A destroyed object compares equal to null, as in the engine.
		static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static Object Instantiate(Object original)
		{
			Transform t = Root(original).transform;
			return Instantiate(original, t.position, t.rotation);
		}

		/// <summary>
		/// Copies the whole object with its children and components; given a component, the copy's
		/// matching component comes back.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = Root(original);
			GameObject copy = Engine.Copy(source, position, rotation);
			return original is GameObject ? copy : copy.components[source.components.IndexOf((Component)original)];
		}

		static GameObject Root(Object o) { return o as GameObject ?? ((Component)o).gameObject; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (obj)
			{
				Engine.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
			}
		}

		public static void DontDestroyOnLoad(Object target) { Root(target).keep = true; }

		public static Object[] FindSceneObjectsOfType(Type type)
		{
			Component[] found = Engine.components.Where(c => type.IsInstanceOfType(c) && c.gameObject.active).ToArray();
			Array result = Array.CreateInstance(type, found.Length);
			Array.Copy(found, result, found.Length);
			return (Object[])result;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool asset, keep;
		public bool active = true;
		public int layer;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") {}

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)Attach(new Transform());
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		/// <summary>
		/// A plain name matches any active object; "A/B/C" is a path from a root, every step active.
		/// </summary>
		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			foreach (GameObject g in Engine.objects)
			{
				Transform t = g.transform;
				int i = parts.Length - 1;
				while (i >= 0 && t != null && t.name == parts[i] && t.gameObject.active)
				{
					t = t.parent;
					i--;
				}
				if (i < 0 && (parts.Length == 1 || t == null))
				{
					return g;
				}
			}
			return null;
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform.children)
			{
				child.gameObject.SetActiveRecursively(state);
			}
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
			{
				if (c is T)
				{
					return (T)c;
				}
			}
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component { return GetComponentsInChildren<T>().FirstOrDefault(); }

		/// <summary>
		/// This object and its children, depth first; components of inactive objects are left out.
		/// </summary>
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			if (active)
			{
				found.AddRange(components.OfType<T>());
			}
			foreach (Transform child in transform.children)
			{
				found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			}
			return found.ToArray();
		}

		public T AddComponent<T>() where T : Component, new() { return (T)Attach(new T()); }

		public Component AddComponent(string className)
		{
			return Attach((Component)Activator.CreateInstance(typeof(GameObject).Assembly.GetType(className, true)));
		}

		internal Component Attach(Component c)
		{
			c.gameObject = this;
			c.destroyed = false;
			components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				b.started = false;
			}
			if (!asset)
			{
				Engine.Added(c);
			}
			return c;
		}

		/// <summary>
		/// Calls the method of that name, public or not, on every script of this object, with the
		/// value when the method takes one.
		/// </summary>
		public void SendMessage(string methodName) { SendMessage(methodName, null); }

		/// <summary>
		/// When no script on the object has a method of that name, nothing happens and nothing is
		/// logged in this stub, unlike Unity, whose SendMessage by default logs an error when a
		/// message has no receiver.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
			{
				Engine.Call(b, methodName, value);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }

		// Fields are copied as they are.
		internal Component Copy() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		/// <summary>
		/// Returns nothing in this stub, unlike Unity, which returns a Coroutine object that
		/// another routine can yield on to wait for it.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this); }
	}

	/// <summary>
	/// Parent and children serve paths and lookups; positions do not propagate, so the local
	/// position is the position.
	/// </summary>
	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		Transform mParent;
		public Vector3 position;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
		public Quaternion rotation = Quaternion.identity;

		public Vector3 localPosition { get { return position; } set { position = value; } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public Vector3 forward { get { return rotation * new Vector3(0f, 0f, 1f); } }

		public Transform parent
		{
			get { return mParent; }
			set
			{
				if (mParent != null)
				{
					mParent.children.Remove(this);
				}
				mParent = value;
				if (value != null)
				{
					value.children.Add(this);
				}
			}
		}

		public void Translate(Vector3 translation) { position += rotation * translation; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void LookAt(Transform target) { LookAt(target.position); }

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 0f)
			{
				rotation = Quaternion.LookRotation(d);
			}
		}
	}
}
