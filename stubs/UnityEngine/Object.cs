// Stand-in for the Unity engine's object model: Object (with Unity's null), GameObject, Component,
// Behaviour, MonoBehaviour and Transform. The frame loop and scene loading are in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed, dying;
		public virtual string name { get; set; }

		static bool Dead(Object o) => (object)o == null || o.destroyed;
		public static implicit operator bool(Object o) => !Dead(o);
		public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object u ? this == u : o == null && Dead(this);
		public override int GetHashCode() => base.GetHashCode();

		public static void Destroy(Object o) {
			// Only live GameObjects are destroyed; a Component passed here is ignored, whereas
			// Unity removes that component from its GameObject.
			if (o is GameObject g && !Dead(g)) Engine.Destroy(g);
		}

		public static void DontDestroyOnLoad(Object o) {
			// A Component is ignored here, while Unity keeps the component's GameObject across
			// scene loads.
			if (o is GameObject g) g.keep = true;
		}

		/// <summary>
		/// The cast throws for anything but a GameObject, while Unity can also clone from a
		/// Component and return the copy's matching component.
		/// </summary>
		public static Object Instantiate(Object original) => Engine.Clone((GameObject)original, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
			Engine.Clone((GameObject)original, t => { t.position = position; t.rotation = rotation; });

		public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));
		public static Object[] FindObjectsOfType(Type type) {
			IEnumerable<Object> found = type == typeof(GameObject) ? Engine.Active()
				: Engine.Active().SelectMany(g => g.components).Where(type.IsInstanceOfType);
			Object[] list = found.ToArray();
			Array result = Array.CreateInstance(type, list.Length);
			Array.Copy(list, result, list.Length);
			return (Object[])result;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, keep, prefab;
		public Transform transform { get; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.Register(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) => Engine.SetActive(this, value);

		/// <summary>
		/// Matches the whole name only, while Unity also reads a slash-separated name as a path
		/// through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) => Engine.Active().FirstOrDefault(g => g.name == name);

		public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
		/// <summary>
		/// Searches depth-first through every child whatever its active state, while Unity's
		/// default skips components on inactive GameObjects.
		/// </summary>
		public T GetComponentInChildren<T>() {
			T mine = GetComponent<T>();
			if (mine != null) return mine;
			foreach (Transform child in transform.children) {
				T found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default;
		}

		public T AddComponent<T>() where T : Component, new() => (T)Engine.Add(this, new T());
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
	}

	public class Behaviour : Component {
		bool on = true;
		public bool enabled {
			get => on;
			set {
				if (on == value) return;
				on = value;
				if (this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy)
					Engine.Call(mb, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(c => c.owner == this && c.routine == routine);
		public void StopAllCoroutines() => Engine.StopCoroutines(c => c.owner == this);
		public static void print(object message) => Debug.Log(message);
	}

	public sealed class Transform : Component {
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentT;
		public Vector3 localPosition;
		internal Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		Vector3 LocalToParent(Vector3 p) => localPosition + localRotation * Vector3.Scale(localScale, p);
		Vector3 TransformPoint(Vector3 p) => parentT == null ? LocalToParent(p) : parentT.TransformPoint(LocalToParent(p));
		Vector3 InverseTransformPoint(Vector3 p) {
			if (parentT != null) p = parentT.InverseTransformPoint(p);
			return Vector3.Unscale(localRotation.inverse * (p - localPosition), localScale);
		}

		public Vector3 position {
			get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
			set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
		}
		public Quaternion rotation {
			get => parentT == null ? localRotation : parentT.rotation * localRotation;
			set => localRotation = parentT == null ? value : parentT.rotation.inverse * value;
		}
		public Vector3 eulerAngles {
			get => rotation.eulerAngles;
			set => rotation = Quaternion.Euler(value);
		}
		public Vector3 localEulerAngles {
			get => localRotation.eulerAngles;
			set => localRotation = Quaternion.Euler(value);
		}
		internal Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

		/// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
		public Transform parent {
			get => parentT;
			set {
				if (parentT == value) return;
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				bool wasActive = gameObject.activeInHierarchy;
				parentT?.children.Remove(this);
				parentT = value;
				parentT?.children.Add(this);
				position = pos;
				rotation = rot;
				localScale = parentT == null ? scale : Vector3.Unscale(scale, parentT.lossyScale);
				Engine.HierarchyChanged(gameObject, wasActive);
			}
		}

		public void Translate(Vector3 v) => position += rotation * v;
		public void Rotate(Vector3 euler) => localRotation = localRotation * Quaternion.Euler(euler);

		internal IEnumerable<GameObject> Subtree() => new[] { gameObject }.Concat(children.ToList().SelectMany(c => c.Subtree()));
	}
}
