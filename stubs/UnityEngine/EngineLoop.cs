// Stand-in for the Unity player's loop (not Unity API): the host's hooks to run frames, tap, load scenes and register assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class EngineLoop {
		public const float FrameTime = 1f / 30f;

		// シーン名 -> そのシーンを組み立てる処理
		public static readonly Dictionary<string, Action> SceneBuilder = new Dictionary<string, Action>();
		// Resources.Load で返すアセット
		public static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();
		public static Action<string> SceneLoaded;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static string pendingLevel;
		internal static bool tapNow;
		static bool tapNext;
		internal static int frameCount;

		class Invocation {
			internal MonoBehaviour target;
			internal string method;
			internal float time;
		}

		public static IEnumerable<GameObject> Objects {
			get { return objects.Where(g => !g.destroyed).ToList(); }
		}

		public static IEnumerable<GameObject> Roots {
			get { return Objects.Where(g => ReferenceEquals(g.transform.parent, null)); }
		}

		// シーンの中か (プレハブでないか)
		public static bool InScene(GameObject g) {
			Transform t = g.transform;
			while (!ReferenceEquals(t.parent, null)) {
				t = t.parent;
			}
			return !t.gameObject.asset;
		}

		internal static void Register(GameObject g) {
			objects.Add(g);
		}

		// プレハブ: シーンの外に置かれ、複製されて使われる
		public static GameObject MakePrefab(GameObject g) {
			bool was = g.activeInHierarchy;
			g.asset = true;
			Lifecycle.Changed(g, was);
			return g;
		}

		public static void Tap() {
			tapNext = true;
		}

		public static void Run(float seconds) {
			int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
			for (int i = 0; i < frames; i++) {
				Frame();
			}
		}

		public static void Frame() {
			tapNow = tapNext;
			tapNext = false;
			frameCount++;
			// deltaTime is always FrameTime times timeScale, not measured frame time as in Unity,
			// so with timeScale 0.5 each frame adds exactly 1/60 s to Time.time, and with
			// timeScale 0 time stands still.
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> live = Behaviours();
			foreach (MonoBehaviour mb in live) {
				if (!mb.started && Running(mb)) {
					mb.started = true;
					Lifecycle.Call(mb, "Start");
				}
			}
			foreach (MonoBehaviour mb in live) {
				if (mb.started && Running(mb)) {
					Lifecycle.Call(mb, "Update");
				}
			}
			foreach (Invocation inv in invokes.Where(i => i.time <= Time.time).ToList()) {
				invokes.Remove(inv);
				if (!inv.target.destroyed) {
					MethodInfo m = Lifecycle.Find(inv.target.GetType(), inv.method, 0);
					if (m == null) {
						Debug.Log("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
					} else {
						Lifecycle.Run(m, inv.target, null);
					}
				}
			}
			foreach (Coroutine c in routines.ToList()) {
				if (!c.done && c.waitFrame < frameCount && c.waitUntil <= Time.time && (c.waitFor == null || c.waitFor.done)) {
					Step(c);
				}
			}
			routines.RemoveAll(c => c.done);
			tapNow = false;
			foreach (KeyValuePair<Object, float> d in destroys.Where(d => d.Value <= Time.time).ToList()) {
				destroys.Remove(d);
				DestroyNow(d.Key);
			}
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				LoadScene(level);
			}
		}

		static List<MonoBehaviour> Behaviours() {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in Objects) {
				if (g.activeInHierarchy) {
					list.AddRange(g.components.OfType<MonoBehaviour>());
				}
			}
			return list;
		}

		static bool Running(MonoBehaviour mb) {
			return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		internal static void RequestLevel(string name) {
			pendingLevel = name;
		}

		// シーンを今すぐ読み込む: 今のシーンの全オブジェクトを破棄し、ビルダーを走らせる
		public static void LoadScene(string name) {
			Clear();
			Application.loadedLevelName = name;
			if (SceneLoaded != null) {
				SceneLoaded(name);
			}
			if (SceneBuilder.TryGetValue(name, out Action build)) {
				build();
			}
		}

		// 全オブジェクト、Invoke、コルーチンを消す (テストの初期化にも)
		public static void Clear() {
			// No OnDisable or OnDestroy is called for anything cleared here, unlike a Unity scene
			// unload, which calls both; components are only marked destroyed so that == and bool
			// treat them as null.
			foreach (GameObject g in objects.ToList()) {
				g.destroyed = true;
				foreach (Component c in g.components) {
					c.destroyed = true;
				}
			}
			objects.Clear();
			destroys.Clear();
			invokes.Clear();
			routines.Clear();
			pendingLevel = null;
			tapNext = false;
		}

		internal static void ScheduleDestroy(Object obj, float delay) {
			destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		/// <summary>
		/// No OnDisable or OnDestroy is called, unlike Unity's Destroy, which calls both; only the
		/// dropped MonoBehaviours' pending Invokes and coroutines are cancelled.
		/// </summary>
		static void DestroyNow(Object obj) {
			if (obj.destroyed) {
				return;
			}
			if (obj is Component c) {
				if (c is Transform) {
					return;
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				Forget(c as MonoBehaviour);
				return;
			}
			GameObject g = (GameObject)obj;
			if (!ReferenceEquals(g.transform.parent, null)) {
				g.transform.parent.children.Remove(g.transform);
			}
			foreach (GameObject part in g.transform.Tree().ToList()) {
				part.destroyed = true;
				foreach (Component comp in part.components) {
					comp.destroyed = true;
					Forget(comp as MonoBehaviour);
				}
				objects.Remove(part);
			}
		}

		static void Forget(MonoBehaviour mb) {
			if (mb != null) {
				CancelInvokes(mb, null);
				StopRoutines(mb, null);
			}
		}

		internal static void AddInvoke(MonoBehaviour target, string method, float delay) {
			invokes.Add(new Invocation { target = target, method = method, time = Time.time + delay });
		}

		internal static void CancelInvokes(MonoBehaviour target, string method) {
			invokes.RemoveAll(i => ReferenceEquals(i.target, target) && (method == null || i.method == method));
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name) {
			if (!owner.gameObject.activeInHierarchy) {
				Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, methodName = name };
			c.routine.Push(routine);
			routines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopRoutines(MonoBehaviour owner, string name) {
			if (owner == null) {
				return;
			}
			foreach (Coroutine c in routines.Where(c => ReferenceEquals(c.owner, owner) && (name == null || c.methodName == name))) {
				c.done = true;
			}
		}

		// 次の yield まで進める
		static void Step(Coroutine c) {
			while (c.routine.Count > 0) {
				IEnumerator e = c.routine.Peek();
				bool more;
				try {
					more = e.MoveNext();
				} catch (Exception ex) {
					Debug.Log(ex);
					more = false;
				}
				if (!more) {
					c.routine.Pop();
					continue;
				}
				if (c.done) {
					return;
				}
				object y = e.Current;
				c.waitFrame = frameCount;
				c.waitUntil = 0f;
				c.waitFor = null;
				if (y is WaitForSeconds w) {
					c.waitUntil = Time.time + w.seconds;
				} else if (y is Coroutine inner) {
					c.waitFor = inner;
				} else if (y is IEnumerator nested) {
					c.routine.Push(nested);
					continue;
				}
				return;
			}
			c.done = true;
		}
	}
}
