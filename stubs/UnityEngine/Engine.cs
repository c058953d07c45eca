// Stand-in for the Unity engine's player loop: the live objects, the life-cycle messages (found by
// name, as Unity does), coroutines, Instantiate, Destroy, and scene loading through a scene table
// that host/ fills. No drawing is done.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Keeps every created object in one list and runs each frame in a fixed order: Start, then
	/// Update, ready coroutines, audio, the objects Destroy marked, and finally a pending scene
	/// load. Messages are looked up by reflection once per type and name, and exceptions inside
	/// them are logged, not thrown. Load and Clone hold Awake back until the whole tree exists.
	/// </summary>
	public static class Engine {
		/// <summary>Scene builders by build index; host/ fills them.</summary>
		public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		public static int frameCount { get; private set; }

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<GameObject> dying = new List<GameObject>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static bool building;
		internal static int pendingLevel = -1;

		internal static void Register(GameObject g) => objects.Add(g);
		internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed && !g.dying && !g.prefab);
		public static IEnumerable<GameObject> Active() => Live().Where(g => g.activeInHierarchy);

		/// <summary>Takes an object built by host/ out of the scene: a prefab is never updated or found.</summary>
		public static GameObject MakePrefab(GameObject g) {
			foreach (GameObject o in g.transform.Subtree()) { o.prefab = true; objects.Remove(o); }
			return g;
		}

		/// <summary>Forgets every object and all state, for a fresh start of the game.</summary>
		public static void Reset() {
			foreach (GameObject g in objects) MarkDestroyed(g);
			objects.Clear(); coroutines.Clear(); dying.Clear();
			frameCount = 0; pendingLevel = -1;
			Input.Clear();
			PlayerPrefs.Load();
			Social.Active = null;
			GooglePlayGames.PlayGamesPlatform.Reset();
			Soomla.Store.SoomlaStore.Reset();
		}

		/// <summary>Loads a scene at once, as the engine does at start-up.</summary>
		public static void Load(int level) {
			foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keep && !g.destroyed).ToList())
				DestroyNow(g);
			Application.loadedLevel = level;
			int first = objects.Count;
			building = true;
			try { scenes[level](); } finally { building = false; }
			foreach (GameObject g in objects.Skip(first).ToList())
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
					if (!g.destroyed && g.activeInHierarchy && !mb.awoken) Wake(mb);
		}

		static void Wake(MonoBehaviour mb) {
			mb.awoken = true;
			Call(mb, "Awake");
			if (mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed) Call(mb, "OnEnable");
		}

		internal static Component Add(GameObject g, Component c) {
			if (c is TextMesh && g.GetComponent<Renderer>() == null) Add(g, new Renderer());
			c.gameObject = g;
			g.components.Add(c);
			if (c is MonoBehaviour mb && !building && !g.prefab && g.activeInHierarchy) Wake(mb);
			return c;
		}

		internal static void SetActive(GameObject g, bool value) {
			bool was = g.activeInHierarchy;
			g.active = value;
			HierarchyChanged(g, was);
		}

		internal static void HierarchyChanged(GameObject g, bool was) {
			bool now = g.activeInHierarchy;
			if (building || g.prefab || g.destroyed || was == now) return;
			foreach (GameObject o in g.transform.Subtree().Where(o => o.active).ToList()) {
				if (o.activeInHierarchy != now) continue;
				foreach (MonoBehaviour mb in o.components.OfType<MonoBehaviour>().ToList()) {
					if (now && !mb.awoken) Wake(mb);
					else if (now && mb.enabled) Call(mb, "OnEnable");
					else if (!now && mb.awoken) {
						StopCoroutines(c => c.owner == mb);
						if (mb.enabled) Call(mb, "OnDisable");
					}
				}
			}
		}

		internal static void Destroy(GameObject g) {
			foreach (GameObject o in g.transform.Subtree()) o.dying = true;
			dying.Add(g);
		}

		static void DestroyNow(GameObject g) {
			if (g.destroyed) return;
			List<GameObject> all = g.transform.Subtree().ToList();
			foreach (GameObject o in all) {
				bool on = o.activeInHierarchy;
				foreach (MonoBehaviour mb in o.components.OfType<MonoBehaviour>().Where(m => m.awoken)) {
					StopCoroutines(c => c.owner == mb);
					if (on && mb.enabled) Call(mb, "OnDisable");
					Call(mb, "OnDestroy");
				}
			}
			g.transform.parent?.children.Remove(g.transform);
			foreach (GameObject o in all) MarkDestroyed(o);
			objects.RemoveAll(o => o.destroyed);
		}

		static void MarkDestroyed(GameObject g) {
			g.destroyed = true;
			foreach (Component c in g.components) c.destroyed = true;
		}

		/// <summary>
		/// Clones the hierarchy with all its components. Public fields are copied, arrays anew, and
		/// references into the original hierarchy point at the clone's own objects.
		/// </summary>
		internal static GameObject Clone(GameObject original, Action<Transform> place) {
			var map = new Dictionary<Object, Object>();
			GameObject root = CloneTree(original, null, map);
			// Only public fields are copied, so a private field marked SerializeField starts at
			// its default in the clone, unlike Unity's Instantiate, which copies it.
			foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
				foreach (FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
					f.SetValue(pair.Value, CopyValue(f.GetValue(pair.Key), map));
			root.name = original.name + "(Clone)";
			place?.Invoke(root.transform);
			if (root.activeInHierarchy) {
				root.active = false;
				SetActive(root, true);
			}
			return root;
		}

		static GameObject CloneTree(GameObject o, Transform parent, Dictionary<Object, Object> map) {
			bool wasBuilding = building;
			building = true;
			var copy = new GameObject(o.name) { active = o.active };
			map[o] = copy;
			map[o.transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = o.transform.localPosition;
			copy.transform.localRotation = o.transform.localRotation;
			copy.transform.localScale = o.transform.localScale;
			foreach (Component c in o.components.Where(c => !(c is Transform))) {
				var cc = (Component)Activator.CreateInstance(c.GetType());
				if (c is Behaviour b) ((Behaviour)cc).enabled = b.enabled;
				cc.gameObject = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in o.transform.children) CloneTree(child.gameObject, copy.transform, map);
			building = wasBuilding;
			return copy;
		}

		static object CopyValue(object v, Dictionary<Object, Object> map) {
			if (v is Object u && map.TryGetValue(u, out Object mine)) return mine;
			if (v is Array a && a.Rank == 1) {
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			return v;
		}

		internal static void Call(MonoBehaviour mb, string message) {
			if (!methods.TryGetValue((mb.GetType(), message), out MethodInfo m)) {
				for (Type t = mb.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[(mb.GetType(), message)] = m;
			}
			if (m == null) return;
			try { m.Invoke(mb, null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		/// <summary>Sends a tap to every script on the object, as the engine does for OnMouseDown.</summary>
		public static void MouseDown(GameObject g) {
			foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().Where(m => m.enabled).ToList()) Call(mb, "OnMouseDown");
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			var c = new Coroutine { owner = owner, routine = routine };
			if (!owner.gameObject.activeInHierarchy) {
				Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return c;
			}
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(Predicate<Coroutine> which) {
			foreach (Coroutine c in coroutines.Where(c => which(c))) c.done = true;
			coroutines.RemoveAll(which);
		}

		static void Step(Coroutine c) {
			try {
				if (!c.routine.MoveNext()) { c.done = true; return; }
				c.wait = c.routine.Current;
				c.frame = frameCount;
				if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
			}
			catch (Exception e) { c.done = true; Debug.LogException(e); }
		}

		static bool Ready(Coroutine c) => c.frame < frameCount && (c.wait is WWW www ? www.isDone
			: !(c.wait is WaitForSeconds) || Time.time >= c.until - 1e-4f);

		/// <summary>Runs one frame: Start, Update, coroutines, audio, then destroys and scene loads.</summary>
		public static void Frame() {
			// No LateUpdate or FixedUpdate is ever sent here, unlike Unity, which also calls them.
			List<MonoBehaviour> scripts = Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour mb in scripts)
				if (!mb.started && Runs(mb)) { mb.started = true; Call(mb, "Start"); }
			foreach (MonoBehaviour mb in scripts)
				if (mb.started && Runs(mb)) Call(mb, "Update");
			foreach (Coroutine c in coroutines.ToList())
				if (!c.done && Ready(c)) Step(c);
			coroutines.RemoveAll(c => c.done);
			foreach (AudioSource a in Active().SelectMany(g => g.components.OfType<AudioSource>()).ToList()) a.Advance(Time.deltaTime);
			foreach (GameObject g in dying.ToList()) DestroyNow(g);
			dying.Clear();
			if (pendingLevel >= 0) {
				int level = pendingLevel;
				pendingLevel = -1;
				Load(level);
			}
			frameCount++;
			Input.EndFrame();
		}

		static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;

		/// <summary>Whether a WWW request is still waiting for its answer.</summary>
		public static bool networkBusy => WWW.inFlight > 0;
	}
}
