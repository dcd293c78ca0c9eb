// Stand-in for the Unity engine (UnityEngine): the frame loop, life cycle, destroy/clone, and the host API used by host/ and tests/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();     // creation order
		internal static readonly List<Component> components = new List<Component>();    // creation order
		internal static bool building;
		internal static event Action FrameTicked;

		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static string pendingLoad;
		static double fixedClock;

		public static string sceneName { get; private set; }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		// Destroys every scene object, builds the scene, then wakes what is active. Awake/OnEnable of
		// components added during the build wait until the build returns.
		public static void LoadScene(string name) {
			if (!scenes.TryGetValue(name, out Action build)) throw new InvalidOperationException("No scene registered as '" + name + "'");
			DestroyAll();
			sceneName = name;
			building = true;
			try { build(); } finally { building = false; }
			foreach (GameObject g in objects.ToArray())
				foreach (Component c in g.comps.ToArray()) c.Sync();
		}
		internal static void RequestLoad(string name) {
			if (!scenes.ContainsKey(name)) throw new InvalidOperationException("No scene registered as '" + name + "'");
			pendingLoad = name;
		}

		// One frame: Start, FixedUpdate steps, Update, EngineUpdate, FrameTicked, destroys, scene load.
		public static void RunFrame(float seconds) {
			Time.unscaledDeltaTime = seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Component[] present = components.ToArray();
			foreach (Component c in present)
				if (c.live && !c.started) { c.started = true; c.Call("Start", null); }
			float frameDelta = Time.deltaTime;
			fixedClock += frameDelta;
			// The fixed steps catch up on all the accumulated time with no cap; Unity limits a
			// frame's time by Time.maximumDeltaTime.
			while (Time.fixedDeltaTime > 0f && fixedClock >= Time.fixedDeltaTime - 1e-6) {
				fixedClock -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				try {
					foreach (Component c in Array.FindAll(present, x => x.live)) if (c.live && c.started) c.Call("FixedUpdate", null);
				} finally { Time.deltaTime = frameDelta; }
			}
			foreach (Component c in Array.FindAll(present, x => x.live))
				if (c.live && c.started) c.Call("Update", null);
			// No LateUpdate is called in this stub; Unity calls it on every enabled script after
			// all Update calls.
			foreach (Component c in components.ToArray())
				if (!c.destroyed && c.gameObject.activeInHierarchy && c.IsEnabled) c.EngineUpdate();
			FrameTicked?.Invoke();
			while (pendingDestroy.Count > 0) {
				Object[] batch = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
			if (pendingLoad != null) { string name = pendingLoad; pendingLoad = null; LoadScene(name); }
			Input.keysDown.Clear();
		}

		// Runs frames of 1/fps seconds (the last ones evened out) for the given time.
		public static void Run(float seconds, float fps = 60f) {
			int n = Math.Max(1, (int)Math.Round(seconds * fps));
			for (int i = 0; i < n; i++) RunFrame(seconds / n);
		}

		// GetKeyDown(key) and anyKeyDown are true during the next frame only.
		public static void PressKey(KeyCode key) { Input.keysDown.Add(key); }
		public static void SetAxis(string name, float value) { Input.axes[name] = value; }

		public static void SendFocus(bool focus) {
			foreach (Component c in components.ToArray())
				if (c.live) c.Call("OnApplicationFocus", focus);
		}

		// Destroys everything at once and clears time and input; registered scenes stay.
		public static void Reset() {
			DestroyAll();
			pendingLoad = null;
			sceneName = null;
			building = false;
			fixedClock = 0;
			Time.deltaTime = Time.unscaledDeltaTime = Time.time = 0f;
			Time.timeScale = 1f;
			Input.keysDown.Clear();
			Input.axes.Clear();
		}

		internal static List<T> FindAll<T>() where T : Component {
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (c is T t && !c.destroyed && c.gameObject.activeInHierarchy) list.Add(t);
			return list;
		}

		// Runs the life cycle for an object and its descendants after an activation change.
		internal static void SyncTree(GameObject g) {
			if (building) return;
			foreach (Component c in g.comps.ToArray()) c.Sync();
			foreach (Transform child in g.transform.children.ToArray()) SyncTree(child.gameObject);
		}

		internal static void QueueDestroy(Object o) {
			if (!ReferenceEquals(o, null) && !o.destroyed && !pendingDestroy.Contains(o)) pendingDestroy.Add(o);
		}

		static void DestroyAll() {
			pendingDestroy.Clear();
			foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null) DestroyNow(g);
			objects.Clear();
			components.Clear();
		}

		static void DestroyNow(Object o) {
			if (o.destroyed) return;
			if (o is GameObject g) {
				g.transform.parentT?.children.Remove(g.transform);
				g.transform.parentT = null;
				DestroyTree(g);
				objects.RemoveAll(x => x.destroyed);
				components.RemoveAll(x => x.destroyed);
			} else if (o is Transform t) {
				DestroyNow(t.gameObject);
			} else if (o is Component c) {
				Kill(c);
				c.gameObject.comps.Remove(c);
				components.Remove(c);
			} else o.destroyed = true;
		}
		static void DestroyTree(GameObject g) {
			foreach (Component c in g.comps.ToArray()) Kill(c);
			g.destroyed = true;
			foreach (Transform child in g.transform.children.ToArray()) DestroyTree(child.gameObject);
		}
		/// <summary>
		/// Only OnDisable is called when a script dies here; Unity also calls OnDestroy on a
		/// destroyed MonoBehaviour that had been active.
		/// </summary>
		static void Kill(Component c) {
			c.destroyed = true;
			if (c.live) { c.live = false; c.Call("OnDisable", null); }
		}

		// Instantiate: copies a GameObject with its children and components; references into the
		// copied hierarchy are pointed at the copies; arrays and lists are copied.
		internal static Object Clone(Object original) {
			if (original is Component comp) {
				GameObject copy = (GameObject)Clone(comp.gameObject);
				return copy.comps[comp.gameObject.comps.IndexOf(comp)];
			}
			if (!(original is GameObject src)) {
				Object o = original.ShallowCopy();
				o.name = original.name + "(Clone)";
				return o;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> copies = new List<Component>();
			GameObject root = CopyTree(src, map, copies);
			root.name = src.name + "(Clone)";
			root.transform.localPosition = src.transform.position;
			root.transform.localRotation = src.transform.rotation;
			foreach (Component c in copies) {
				if (!(c is Transform)) foreach (FieldInfo f in RefFields(c.GetType())) f.SetValue(c, Remap(f.GetValue(c), map));
				c.AfterClone();
			}
			SyncTree(root);
			return root;
		}
		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<Component> copies) {
			GameObject g = new GameObject(src.name, false) { tag = src.tag };
			g.active = src.active;
			map[src] = g;
			foreach (Component c in src.comps) {
				// MemberwiseClone copies every field, private and non-serialized ones too; Unity's
				// Instantiate copies only serialized fields and leaves the rest at their initial
				// values.
				Component copy = (Component)c.ShallowCopy();
				copy.awoken = copy.live = copy.started = false;
				if (copy is Transform t) { t.parentT = null; t.children = new List<Transform>(); }
				g.Attach(copy);
				map[c] = copy;
				copies.Add(copy);
			}
			foreach (Transform child in src.transform.children) {
				Transform ct = CopyTree(child.gameObject, map, copies).transform;
				ct.parentT = g.transform;
				g.transform.children.Add(ct);
			}
			return g;
		}
		static object Remap(object v, Dictionary<Object, Object> map) {
			if (v is Object o) return map.TryGetValue(o, out Object n) ? n : o;
			if (v is Array a && a.Rank == 1) {
				Array copy = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType)
					for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object item in list) copy.Add(item is Object ? Remap(item, map) : item);
				return copy;
			}
			return v;
		}
		static readonly Dictionary<Type, List<FieldInfo>> refFields = new Dictionary<Type, List<FieldInfo>>();
		// The reference-typed fields a component type declares below Component.
		static List<FieldInfo> RefFields(Type type) {
			if (refFields.TryGetValue(type, out List<FieldInfo> list)) return list;
			list = new List<FieldInfo>();
			for (Type t = type; t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.FieldType.IsValueType && f.FieldType != typeof(string) && !typeof(Delegate).IsAssignableFrom(f.FieldType)) list.Add(f);
			refFields[type] = list;
			return list;
		}
	}
}
