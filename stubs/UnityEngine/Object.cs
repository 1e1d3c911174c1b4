// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour and Transform, with the lifecycle Unity runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute {
	}

	public class Object {
		string objectName;
		internal bool destroyed;

		static bool Alive(Object o) {
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		public static bool operator ==(Object a, Object b) {
			if (!Alive(a) || !Alive(b)) {
				return Alive(a) == Alive(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool(Object o) {
			return Alive(o);
		}

		public static void Destroy(Object obj) {
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t) {
			if (Alive(obj)) {
				EngineLoop.ScheduleDestroy(obj, t);
			}
		}

		public static Object Instantiate(Object original) {
			return Cloner.Clone(original, null, null);
		}

		public static T Instantiate<T>(T original) where T : Object {
			return (T)Cloner.Clone(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Cloner.Clone(original, position, rotation);
		}

		/// <summary>
		/// Gives the bare name, unlike Unity, whose ToString appends the type in parentheses after
		/// the name.
		/// </summary>
		public override string ToString() {
			return name;
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		bool active = true;
		internal bool asset;
		internal readonly List<Component> components = new List<Component>();
		readonly Transform trans;

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) {
			this.name = name;
			trans = new Transform();
			trans.go = this;
			components.Add(trans);
			EngineLoop.Register(this);
		}

		public Transform transform {
			get { return trans; }
		}

		public GameObject gameObject {
			get { return this; }
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get {
				if (destroyed || !active) {
					return false;
				}
				Transform p = trans.parent;
				return ReferenceEquals(p, null) ? !asset : p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value) {
			if (active == value) {
				return;
			}
			bool was = activeInHierarchy;
			active = value;
			Lifecycle.Changed(this, was);
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (activeInHierarchy) {
				Lifecycle.Wake(c);
			}
			return c;
		}

		public T GetComponent<T>() {
			foreach (Component c in components) {
				if (c is T t) {
					return t;
				}
			}
			return default(T);
		}

		public T[] GetComponents<T>() {
			return components.OfType<T>().ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false) {
			return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			List<T> found = new List<T>();
			foreach (GameObject g in trans.Tree()) {
				if (includeInactive || g.activeInHierarchy) {
					found.AddRange(g.components.OfType<T>());
				}
			}
			return found.ToArray();
		}

		public void SendMessage(string methodName) {
			SendMessage(methodName, null);
		}

		public void SendMessage(string methodName, object value) {
			bool sent = false;
			// Receivers on inactive GameObjects and disabled behaviours are still called, unlike
			// Unity, which sends no message to inactive objects; any component type with a
			// matching method counts as a receiver.
			foreach (Component c in components.ToArray()) {
				MethodInfo m = Lifecycle.Find(c.GetType(), methodName, value == null ? 0 : 1);
				if (m == null && value != null) {
					m = Lifecycle.Find(c.GetType(), methodName, 0);
				}
				if (m != null) {
					sent = true;
					Lifecycle.Run(m, c, m.GetParameters().Length == 0 ? null : new object[] { value });
				}
			}
			if (!sent) {
				Debug.Log("SendMessage " + methodName + " has no receiver! (" + name + ")");
			}
		}

		public static GameObject FindWithTag(string tag) {
			// Any string is compared as given, unlike Unity, which throws for a tag that is not
			// defined; a tag with no active match gives null.
			return EngineLoop.Objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		}
	}

	public class Component : Object {
		internal GameObject go;

		public GameObject gameObject {
			get { return go; }
		}

		public Transform transform {
			get { return go.transform; }
		}

		public override string name {
			get { return go.name; }
			set { go.name = value; }
		}

		public string tag {
			get { return go.tag; }
			set { go.tag = value; }
		}

		public T GetComponent<T>() {
			return go.GetComponent<T>();
		}

		public T[] GetComponents<T>() {
			return go.GetComponents<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false) {
			return go.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			return go.GetComponentsInChildren<T>(includeInactive);
		}

		public void SendMessage(string methodName) {
			go.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value) {
			go.SendMessage(methodName, value);
		}
	}

	public class Behaviour : Component {
		[SerializeField] bool enabledSelf = true;

		public bool enabled {
			get { return enabledSelf; }
			set {
				if (enabledSelf == value) {
					return;
				}
				enabledSelf = value;
				if (go != null && go.activeInHierarchy) {
					Lifecycle.Call(this, value ? "OnEnable" : "OnDisable");
				}
			}
		}
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal string methodName;
		internal Stack<IEnumerator> routine = new Stack<IEnumerator>();
		internal float waitUntil;
		internal int waitFrame;
		internal Coroutine waitFor;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;

		public void Invoke(string methodName, float time) {
			EngineLoop.AddInvoke(this, methodName, time);
		}

		public void CancelInvoke() {
			EngineLoop.CancelInvokes(this, null);
		}

		public void CancelInvoke(string methodName) {
			EngineLoop.CancelInvokes(this, methodName);
		}

		public Coroutine StartCoroutine(string methodName) {
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value) {
			MethodInfo m = Lifecycle.Find(GetType(), methodName, value == null ? 0 : 1);
			if (m == null) {
				Debug.Log("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator e = (IEnumerator)m.Invoke(this, value == null ? null : new object[] { value });
			return EngineLoop.StartRoutine(this, e, methodName);
		}

		public Coroutine StartCoroutine(IEnumerator routine) {
			return EngineLoop.StartRoutine(this, routine, null);
		}

		public void StopCoroutine(string methodName) {
			EngineLoop.StopRoutines(this, methodName);
		}

		public void StopAllCoroutines() {
			EngineLoop.StopRoutines(this, null);
		}
	}

	public class Transform : Component, IEnumerable {
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 position {
			// World position is only the parent's position plus localPosition: parent rotation and
			// localScale are ignored, unlike Unity, and rotation is a plain field with no link to
			// the parent.
			get { return ReferenceEquals(parentTransform, null) ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = ReferenceEquals(parentTransform, null) ? value : value - parentTransform.position; }
		}

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				bool was = go.activeInHierarchy;
				if (!ReferenceEquals(parentTransform, null)) {
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (!ReferenceEquals(value, null)) {
					value.children.Add(this);
				}
				position = world;
				Lifecycle.Changed(go, was);
			}
		}

		public IEnumerator GetEnumerator() {
			return children.ToList().GetEnumerator();
		}

		internal IEnumerable<GameObject> Tree() {
			yield return go;
			foreach (Transform c in children.ToList()) {
				foreach (GameObject g in c.Tree()) {
					yield return g;
				}
			}
		}
	}

	// Unity の呼び出し: Awake, OnEnable, OnDisable をリフレクションで
	static class Lifecycle {
		static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();

		internal static MethodInfo Find(Type type, string name, int args) {
			string key = type.FullName + "." + name + "/" + args;
			if (!cache.TryGetValue(key, out MethodInfo found)) {
				for (Type t = type; t != null && found == null; t = t.BaseType) {
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
				}
				cache[key] = found;
			}
			return found;
		}

		internal static void Call(Component c, string name) {
			MethodInfo m = Find(c.GetType(), name, 0);
			if (m != null) {
				Run(m, c, null);
			}
		}

		// Unity と同じく、例外はログに出して次へ進む
		internal static void Run(MethodInfo m, object target, object[] args) {
			try {
				m.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Debug.Log(e.InnerException);
			}
		}

		internal static void Wake(Component c) {
			if (c is MonoBehaviour mb && !mb.awoken) {
				mb.awoken = true;
				Call(c, "Awake");
			}
			if (c is Behaviour b && b.enabled && !c.destroyed) {
				Call(c, "OnEnable");
			}
		}

		// 階層のアクティブ状態が変わったとき
		internal static void Changed(GameObject go, bool was) {
			bool now = go.activeInHierarchy;
			if (was == now) {
				return;
			}
			foreach (GameObject g in go.transform.Tree().ToList()) {
				if (g.activeSelf && !g.destroyed) {
					foreach (Component c in g.components.ToList()) {
						if (now) {
							Wake(c);
						} else {
							EngineLoop.StopRoutines(c as MonoBehaviour, null);
							if (c is Behaviour b && b.enabled) {
								Call(c, "OnDisable");
							}
						}
					}
				}
			}
		}
	}

	// Instantiate: 階層ごとコンポーネントを複製し、内部への参照は複製先へ
	static class Cloner {
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneTree(src, null, map);
			copy.name = src.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map.ToList()) {
				if (pair.Key is Component from && !(from is Transform)) {
					CopyFields(from, pair.Value, map);
				}
			}
			copy.transform.localPosition = position ?? src.transform.position;
			copy.transform.rotation = rotation ?? src.transform.rotation;
			copy.asset = false;
			Lifecycle.Changed(copy, false);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map) {
			GameObject g = new GameObject(src.name);
			g.asset = true;
			g.tag = src.tag;
			g.SetActive(src.activeSelf);
			map[src] = g;
			map[src.transform] = g.transform;
			if (parent != null) {
				g.asset = false;
				g.transform.parent = parent;
			}
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localScale = src.transform.localScale;
			g.transform.rotation = src.transform.rotation;
			foreach (Component c in src.components) {
				if (!(c is Transform)) {
					Component n = (Component)Activator.CreateInstance(c.GetType(), true);
					n.go = g;
					g.components.Add(n);
					map[c] = n;
				}
			}
			foreach (Transform child in src.transform.children) {
				CloneTree(child.gameObject, g.transform, map);
			}
			return g;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map) {
			for (Type t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && Serializable(f.FieldType)) {
						f.SetValue(to, CopyValue(f.GetValue(from), map));
					}
				}
			}
		}

		static bool Serializable(Type t) {
			if (t.IsArray) {
				return Serializable(t.GetElementType());
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				return Serializable(t.GetGenericArguments()[0]);
			}
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsDefined(typeof(SerializableAttribute), false);
		}

		static object CopyValue(object v, Dictionary<Object, Object> map) {
			if (v == null || v is string || v.GetType().IsValueType) {
				return v;
			}
			if (v is Object o) {
				return map.TryGetValue(o, out Object n) ? n : o;
			}
			if (v is Array a) {
				Array copy = (Array)a.Clone();
				if (a.Rank == 1) {
					for (int i = 0; i < a.Length; i++) {
						copy.SetValue(CopyValue(a.GetValue(i), map), i);
					}
				}
				return copy;
			}
			if (v is IList list) {
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in list) {
					copy.Add(CopyValue(e, map));
				}
				return copy;
			}
			object inst = Activator.CreateInstance(v.GetType(), true);
			CopyFields(v, inst, map);
			return inst;
		}
	}
}
