// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour and the inspector attributes.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		string objName = "";
		internal bool destroyed;

		public virtual string name { get => objName; set => objName = value; }

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b) {
			if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		/// <summary>
		/// Equals here is plain reference equality, so a destroyed object's Equals(null) is false;
		/// Unity's Equals compares like ==, where a destroyed object equals null.
		/// </summary>
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().Name + ")";

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }
		public static Object Instantiate(Object original) => Engine.Clone(original);
		public static T FindObjectOfType<T>() where T : Object {
			if (typeof(T) == typeof(GameObject)) {
				foreach (GameObject g in Engine.objects) if (!g.destroyed && g.activeInHierarchy) return g as T;
				return null;
			}
			foreach (Component c in Engine.components)
				if (c is T t && !c.destroyed && c.gameObject.activeInHierarchy) return t;
			return null;
		}
		internal Object ShallowCopy() => (Object)MemberwiseClone();
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> comps = new List<Component>();
		internal bool active = true;

		/// <summary>
		/// Any string is accepted as a tag in this stub; Unity throws when a tag not defined in the
		/// project is set.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public Transform transform { get; internal set; }
		public GameObject gameObject => this;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool withTransform) {
			this.name = name;
			Engine.objects.Add(this);
			if (withTransform) Attach(new Transform());
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) {
			if (active == value) return;
			active = value;
			Engine.SyncTree(this);
		}

		internal void Attach(Component c) {
			c.go = this;
			comps.Add(c);
			Engine.components.Add(c);
			if (c is Transform t) transform = t;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			c.Sync();
			return c;
		}

		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public Component GetComponent(Type type) {
			foreach (Component c in comps) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() where T : Component {
			List<T> list = new List<T>();
			foreach (Component c in comps) if (!c.destroyed && c is T t) list.Add(t);
			return list.ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component {
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject g, bool includeInactive, List<T> list) where T : Component {
			if (!includeInactive && !g.activeInHierarchy) return;
			list.AddRange(g.GetComponents<T>());
			foreach (Transform child in g.transform.children) Collect(child.gameObject, includeInactive, list);
		}

		// Active objects only; a name, or a path "A/B" matched against the end of the hierarchy path.
		public static GameObject Find(string name) {
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject g in Engine.objects) {
				if (g.destroyed || !g.activeInHierarchy) continue;
				Transform t = g.transform;
				int i = parts.Length - 1;
				while (i >= 0 && t != null && t.name == parts[i]) { t = t.parent; i--; }
				if (i < 0 && (!name.StartsWith("/") || t == null)) return g;
			}
			return null;
		}

		public Light light => GetComponent<Light>();
		public Camera camera => GetComponent<Camera>();
		public Renderer renderer => GetComponent<Renderer>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();

		// Calls a one-parameter method of that name on every enabled script of this object.
		internal void SendToScripts(string method, object arg) {
			foreach (Component c in comps.ToArray())
				if (c.live) c.Call(method, arg);
		}
	}

	public class Component : Object {
		internal GameObject go;
		internal bool awoken, live, started; // Awake called; OnEnable in force; Start called

		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }

		public T GetComponent<T>() where T : Component => go.GetComponent<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component => go.GetComponentsInChildren<T>(includeInactive);

		public Light light => go.light;
		public Camera camera => go.camera;
		public Renderer renderer => go.renderer;
		public Rigidbody rigidbody => go.rigidbody;

		// Once per frame after every Update, while active (and enabled, for Behaviours).
		internal virtual void EngineUpdate() { }
		// After Instantiate copied this component and remapped its references.
		internal virtual void AfterClone() { }

		internal bool IsEnabled => !(this is Behaviour b) || b.enabled;

		// Brings the script's life cycle in line with its object's state: Awake once the object is
		// active, then OnEnable / OnDisable as "active and enabled" changes.
		internal void Sync() {
			if (Engine.building || !(this is MonoBehaviour)) return;
			if (!awoken) {
				if (destroyed || !go.activeInHierarchy) return;
				awoken = true;
				Call("Awake", null);
			}
			bool want = !destroyed && go.activeInHierarchy && IsEnabled;
			if (want == live) return;
			live = want;
			Call(want ? "OnEnable" : "OnDisable", null);
		}

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		// Message methods are found by name (public or private, in the class or its bases).
		internal void Call(string method, object arg) {
			Type type = GetType();
			if (!methods.TryGetValue((type, method), out MethodInfo m)) {
				for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == method && mi.GetParameters().Length <= 1) { m = mi; break; }
				methods[(type, method)] = m;
			}
			if (m == null) return;
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { arg };
			m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	public class Behaviour : Component {
		bool isEnabled = true;
		public bool enabled {
			get => isEnabled;
			set { if (isEnabled == value) return; isEnabled = value; Sync(); }
		}
	}

	public class MonoBehaviour : Behaviour {
		public MonoBehaviour() { }
	}

	public class PropertyAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : PropertyAttribute {
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) { }
	}
}
