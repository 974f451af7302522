// A plain stand-in for the Unity engine: objects, components, the hierarchy and cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	public enum HideFlags { None = 0, DontSave = 52 }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	/// <summary>
	/// The bounds are dropped here; Unity's RangeAttribute keeps them in its min and max fields.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Class)] public class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } }

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.Error.WriteLine(message);
	}

	public class Object
	{
		string objectName;
		internal bool destroyed;
		public HideFlags hideFlags;

		public virtual string name { get => objectName; set => objectName = value; }

		public static implicit operator bool(Object o) => o is not null && !o.destroyed;

		/// <summary>
		/// Takes effect at once, detaching the object and marking its subtree destroyed; Unity
		/// defers actual destruction until after the current Update loop.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (o is GameObject go)
			{
				go.transform.SetParent(null);
				foreach (Transform t in go.transform.Subtree())
				{
					t.gameObject.destroyed = true;
					foreach (Component c in t.gameObject.components.ToArray())
						Destroy(c);
				}
			}
			else if (o is Component c)
			{
				c.gameObject.components.Remove(c);
				Host.components.Remove(c);
			}
			o.destroyed = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object =>
			Host.components.Where(c => c is T && Host.Live(c)).Cast<T>().ToArray();

		/// <summary>
		/// Clones like Unity: new components (field initialisers run), then the serialised fields
		/// copied, with references into the cloned hierarchy pointing at the clones.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			var map = new Dictionary<object, object>();
			if (original is ScriptableObject)
			{
				var so = (Object)Activator.CreateInstance(original.GetType(), true);
				map[original] = so;
				CopyFields(original, so, map);
				so.name = original.name + "(Clone)";
				return (T)so;
			}
			GameObject root = original is Component oc ? oc.gameObject : (GameObject)(Object)original;
			GameObject clone = CloneTree(root.transform, null, map).gameObject;
			clone.name = root.name + "(Clone)";
			foreach (var pair in map.ToArray())
				CopyFields(pair.Key, pair.Value, map);
			if (clone.activeInHierarchy)
				Host.Activate(clone);
			return (T)map[original];
		}

		static Transform CloneTree(Transform t, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(t.gameObject.name, t is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes) { tag = t.gameObject.tag, activeSelf = t.gameObject.activeSelf };
			map[t.gameObject] = go;
			map[t] = go.transform;
			go.transform.parentT = parent;
			parent?.children.Add(go.transform);
			foreach (Component c in t.gameObject.components.Skip(1))
				map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
			foreach (Transform child in t.children)
				CloneTree(child, go.transform, map);
			return go.transform;
		}

		static IEnumerable<FieldInfo> SerialisedFields(Type type)
		{
			for (Type t = type; t != typeof(Object) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0)
						yield return f;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in SerialisedFields(from.GetType()))
				f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out object c) ? c : o;
				case UnityEvent e: return e.Copy(target => map.TryGetValue(target, out object t) ? t : target);
				case string or ValueType: return v;
				case Array a:
					Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++)
						arr.SetValue(CopyValue(a.GetValue(i), map), i);
					return arr;
				case IList list when v.GetType().IsGenericType:
					var copy = (IList)Activator.CreateInstance(v.GetType());
					foreach (object item in list)
						copy.Add(CopyValue(item, map));
					return copy;
			}
			if ((v.GetType().Attributes & TypeAttributes.Serializable) == 0)
				return v;
			object clone = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(v.GetType());
			CopyFields(v, clone, map);
			return clone;
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf_ = true;
		/// <summary>
		/// Any string is accepted here; Unity rejects a tag that is not defined in its tag manager.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; }

		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			bool rect = types.Contains(typeof(RectTransform));
			transform = (Transform)Attach(rect ? new RectTransform() : new Transform());
			foreach (Type t in types.Where(t => t != typeof(RectTransform)))
				AddComponent(t);
		}

		public GameObject gameObject => this;
		public bool activeSelf { get => activeSelf_; internal set => activeSelf_ = value; }
		public bool activeInHierarchy => activeSelf_ && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		internal Component Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			Host.components.Add(c);
			return c;
		}

		public Component AddComponent(Type t)
		{
			Component c = Attach((Component)Activator.CreateInstance(t, true));
			if (activeInHierarchy && c is MonoBehaviour mb)
				Host.Wake(mb);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public void SetActive(bool value)
		{
			if (value == activeSelf_)
				return;
			bool was = activeInHierarchy;
			activeSelf_ = value;
			if (!was && activeInHierarchy)
				Host.Activate(this);
			else if (was && !activeInHierarchy)
				foreach (Transform t in transform.Subtree())
					foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>())
						mb.StopAllCoroutines();
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
			transform.Subtree().Where(t => includeInactive || t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
				foreach (T c in t.gameObject.components.OfType<T>())
					return c;
			return default;
		}

		public void SendMessage(string method, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray())
				received |= Host.Send(mb, method);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver on " + name);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
		public void SendMessage(string method, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.SendMessage(method, options);
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field here, so setting it runs no OnEnable or OnDisable, as Unity's enabled
		/// property does.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal readonly List<Host.Routine> routines = new List<Host.Routine>();

		/// <summary>
		/// Returns nothing here; Unity returns a Coroutine that can be yielded on or stopped.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because " + name + " is inactive");
				return;
			}
			var r = new Host.Routine { owner = this, body = routine };
			routines.Add(r);
			r.Step();
		}

		public void StopAllCoroutines() => routines.Clear();
		public void Invoke(string method, float time) => Host.invokes.Add(new Host.Pending { owner = this, method = method, at = Time.time + time });
		public void CancelInvoke() => Host.invokes.RemoveAll(p => p.owner == this);
		public void CancelInvoke(string method) => Host.invokes.RemoveAll(p => p.owner == this && p.method == method);
	}

	public class Transform : Component
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent => parentT;
		public int childCount => children.Count;
		public Transform GetChild(int i) => children[i];
		public bool IsChildOf(Transform p) => this == p || parentT != null && parentT.IsChildOf(p);

		internal IEnumerable<Transform> Subtree() => new[] { this }.Concat(children.ToList().SelectMany(c => c.Subtree()));

		/// <summary>Plain: the world position ignores the parents' scale.</summary>
		public Vector3 position
		{
			get => parentT == null ? localPosition : parentT.position + parentT.rotation * localPosition;
			set => localPosition = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position);
		}

		public Quaternion rotation
		{
			get => parentT == null ? localRotation : parentT.rotation * localRotation;
			set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }

		/// <summary>Keeps the world position and rotation.</summary>
		public void SetParent(Transform p)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
			position = pos;
			rotation = rot;
		}

		public void Translate(Vector3 v, Space space = Space.Self) => position += space == Space.Self ? rotation * v : v;
		public void Rotate(Vector3 eulers, Space space = Space.Self) => Turn(Quaternion.Euler(eulers), space);
		public void Rotate(Vector3 axis, float angle, Space space = Space.Self) => Turn(Quaternion.AngleAxis(angle, axis), space);

		void Turn(Quaternion q, Space space)
		{
			if (space == Space.Self)
				localRotation = localRotation * q;
			else
				rotation = q * rotation;
		}
	}

	public class RectTransform : Transform
	{
		/// <summary>
		/// A field independent of position here; in Unity, setting anchoredPosition moves the
		/// object.
		/// </summary>
		public Vector2 anchoredPosition;
	}
}
