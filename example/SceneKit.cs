// The host's helpers for building a scene in code: objects, prefabs, inspector bindings, and the fill helper.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Example {

	/// <summary>
	/// Fill collects every MonoBehaviour under the given roots, including inactive ones, and works
	/// through them with a queue, so components that Make creates along the way are filled too.
	/// </summary>
	public static class SceneKit {
		public const int ArraySize = 8;
		static readonly Dictionary<GameObject, int> arraySizes = new Dictionary<GameObject, int>();
		// ゲームのコードが null かどうかで分かれるフィールド: シーンに無いクラスなら空のまま
		// (DropItemMove はプレハブにしかなく、箱から受け取る)
		static readonly string[] nullTested = { "TorejyarBox.stockChecker", "TorejyarBox.resultControoler", "TorejyarBox.inheritanceControoler" };

		// 新しいオブジェクト (親の下に)
		public static GameObject Obj(string name, GameObject parent = null, bool active = true) {
			GameObject g = new GameObject(name);
			if (parent != null) {
				g.transform.parent = parent.transform;
			}
			g.SetActive(active);
			return g;
		}

		// コンポーネントを持った新しいオブジェクト
		public static T Comp<T>(string name, GameObject parent = null, bool active = true) where T : Component {
			return Obj(name, parent, active).AddComponent<T>();
		}

		// シーンの外に置かれ、複製して使われるプレハブ
		public static GameObject Prefab(string name, params Type[] components) {
			GameObject g = new GameObject(name);
			EngineLoop.MakePrefab(g);
			foreach (Type t in components) {
				g.AddComponent(t);
			}
			return g;
		}

		static bool InPrefab(GameObject g) {
			return !EngineLoop.InScene(g);
		}

		// インスペクターでの TypewriterEffect.onFinished などのつなぎ
		public static void Bind(List<EventDelegate> list, MonoBehaviour target, string method) {
			list.Add(new EventDelegate(target, method));
		}

		// ラベルに文字送りをつけ、終わったら method を呼ぶ
		public static TypewriterEffect Typewriter(UILabel label, MonoBehaviour target, string method) {
			TypewriterEffect effect = label.gameObject.AddComponent<TypewriterEffect>();
			if (target != null) {
				Bind(effect.onFinished, target, method);
			}
			return effect;
		}

		// NGUI のボタン: 押すと target.method が呼ばれる
		public static UIButton Button(GameObject g, MonoBehaviour target, string method) {
			// An existing UIButton is reused, so a second call on the same object adds another
			// callback to the same onClick list.
			UIButton button = g.GetComponent<UIButton>() ?? g.AddComponent<UIButton>();
			Bind(button.onClick, target, method);
			return button;
		}

		// 配列の要素数 (既定は 8)
		public static void ArraySizeFor(GameObject owner, int size) {
			arraySizes[owner] = size;
		}

		// シーンで決めていないフィールドを埋める
		public static void Fill(params GameObject[] roots) {
			Queue<Component> queue = new Queue<Component>();
			foreach (GameObject root in roots) {
				foreach (MonoBehaviour c in root.GetComponentsInChildren<MonoBehaviour>(true)) {
					queue.Enqueue(c);
				}
			}
			while (queue.Count > 0) {
				Component c = queue.Dequeue();
				// Only types from the game's assembly are filled; components from other
				// assemblies, such as UILabel, keep their fields as they were set.
				if (c.GetType().Assembly != typeof(GlobalParam).Assembly) {
					continue;
				}
				foreach (FieldInfo f in Fields(c.GetType())) {
					object value = f.GetValue(c);
					// A field that is already set is kept. Unity objects are tested with
					// UnityEngine.Object's own inequality operator and other values against plain
					// null, so value-type fields, which box to non-null, are never touched.
					if (value is UnityEngine.Object o ? o != null : value != null) {
						continue;
					}
					// Fields named in nullTested stay null unless a component of exactly that
					// field type is already in the scene.
					if (Array.IndexOf(nullTested, f.DeclaringType.Name + "." + f.Name) >= 0 && Existing(f.FieldType) == null) {
						continue;
					}
					// The size is looked up by the GameObject that carries this component, not by
					// the root passed to Fill: after ArraySizeFor(owner, 3), every array field on
					// owner's components gets three elements; otherwise it gets eight.
					int count = arraySizes.TryGetValue(c.gameObject, out int size) ? size : ArraySize;
					object made = Make(f.FieldType, f.Name, c.gameObject, queue, count);
					if (made != null) {
						f.SetValue(c, made);
					}
				}
			}
		}

		/// <summary>
		/// Walks from the concrete type up to, but not including, MonoBehaviour, and takes public
		/// and [SerializeField] instance fields; DeclaredOnly at each level lists every inherited
		/// field once, including private serialized fields of base classes.
		/// </summary>
		static IEnumerable<FieldInfo> Fields(Type type) {
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsPublic || f.IsDefined(typeof(SerializeField))) {
						yield return f;
					}
				}
			}
		}

		/// <summary>
		/// Tries GameObject, then a concrete Component, then any other concrete UnityEngine.Object,
		/// then a one-dimensional array, in that order; any other type gives null, so the field
		/// stays as it was.
		/// </summary>
		static object Make(Type type, string name, GameObject owner, Queue<Component> queue, int count) {
			if (type == typeof(GameObject)) {
				return Obj(name, owner);
			}
			if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) {
				// Game components inside a prefab are left unlinked. In the scene, an existing
				// instance of the exact type is shared, so several fields of that type point at
				// one object.
				bool gameType = type.Assembly == typeof(GlobalParam).Assembly;
				if (gameType) {
					// シーンにあるものを使う。無ければ非表示の子を作る (プレハブではつながない)
					if (InPrefab(owner)) {
						return null;
					}
					Component existing = Existing(type);
					if (existing != null) {
						return existing;
					}
				}
				// The new child is active for library components and inactive for game components,
				// because active is !gameType.
				Component made = Obj(name, owner, !gameType).AddComponent(type);
				foreach (MonoBehaviour c in made.GetComponents<MonoBehaviour>()) {
					queue.Enqueue(c);
				}
				return made;
			}
			if (typeof(UnityEngine.Object).IsAssignableFrom(type) && !type.IsAbstract) {
				UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(type);
				asset.name = name;
				return asset;
			}
			if (type.IsArray && type.GetArrayRank() == 1) {
				Type element = type.GetElementType();
				Array array = Array.CreateInstance(element, count);
				for (int i = 0; i < count; i++) {
					// Strings become empty. Other elements are made recursively with the field
					// name plus the index, so a GameObject[] field named bg gives children bg0 to
					// bg7; elements Make can't build, such as ints, keep their default.
					object item = element == typeof(string) ? string.Empty : Make(element, name + i, owner, queue, count);
					if (item != null) {
						array.SetValue(item, i);
					}
				}
				return array;
			}
			return null;
		}

		/// <summary>
		/// Returns the first component whose type matches exactly, in the order EngineLoop.Objects
		/// yields the objects; subclasses don't count, and objects outside the scene are skipped.
		/// </summary>
		static Component Existing(Type type) {
			foreach (GameObject g in EngineLoop.Objects) {
				if (!InPrefab(g)) {
					foreach (Component c in g.GetComponents<Component>()) {
						if (c.GetType() == type) {
							return c;
						}
					}
				}
			}
			return null;
		}
	}
}
