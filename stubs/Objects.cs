// Stand-in for the Unity engine (not the engine): scene objects, components, their messages,
// Instantiate and Destroy. Transforms hold world positions and rotations; a parent's move doesn't carry its children.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		string objectName;
		internal bool destroyed;
		public virtual string name { get => objectName; set => objectName = value; }
		internal virtual bool Alive => !destroyed;

		public static bool operator ==(Object a, Object b) => a is null || !a.Alive ? b is null || !b.Alive : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !(o is null) && o.Alive;

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			var copy = Instantiate(original);
			(copy as GameObject).transform.position = position;
			(copy as GameObject).transform.rotation = rotation;
			return copy;
		}

		/// <summary>Copies the whole hierarchy; references inside it point at the copies.</summary>
		public static T Instantiate<T>(T original) where T : Object {
			var map = new Dictionary<Object, Object>();
			Collect(original as GameObject, map);
			foreach (var copy in map.Values) {
				for (var t = copy.GetType(); t != null; t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(copy, Remap(f.GetValue(copy), map));
				if (copy is MonoBehaviour m) m.awoken = m.started = false;
			}
			var root = (GameObject)map[original];
			root.name += "(Clone)";
			root.asset = false;
			root.transform.parentTransform = null;
			foreach (var o in map.Values.OfType<GameObject>()) Engine.objects.Add(o);
			foreach (var t in root.Tree()) Engine.Wake(t.gameObject);
			return (T)(Object)root;
		}

		static void Collect(GameObject o, Dictionary<Object, Object> map) {
			map[o] = (Object)o.MemberwiseClone();
			foreach (var c in o.components) map[c] = (Object)c.MemberwiseClone();
			foreach (var t in o.transform.children) Collect(t.gameObject, map);
		}

		static object Remap(object v, Dictionary<Object, Object> map) {
			if (v is Object o) return map.TryGetValue(o, out var n) ? n : o;
			if (v is Array a) {
				var b = (Array)a.Clone();
				for (int i = 0; i < b.Length; i++) b.SetValue(Remap(b.GetValue(i), map), i);
				return b;
			}
			if (v is IList l && v.GetType().IsGenericType) {
				var n = (IList)Activator.CreateInstance(v.GetType());
				foreach (var e in l) n.Add(Remap(e, map));
				return n;
			}
			return v;
		}

		/// <summary>Takes a GameObject and its children out of the scene.</summary>
		public static void Destroy(Object o) {
			// Destruction is immediate here, and a component passed in is left alone. Unity
			// removes objects at the end of the frame and can destroy a single component.
			var go = o as GameObject;
			if (!go) return;
			go.Switch(() => { go.destroyed = true; go.transform.SetParent(null); });
			foreach (var t in go.Tree()) t.gameObject.destroyed = true;
			Engine.objects.RemoveAll(x => x.destroyed);
		}

		public static T FindObjectOfType<T>() where T : Object =>
			Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
	}

	public sealed class GameObject : Object {
		/// <summary>
		/// Any string is accepted here, while Unity throws for a tag not defined in the project.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>Stand-in only: a prefab asset, outside the scene.</summary>
		public bool asset;
		bool active = true;
		internal List<Component> components = new List<Component>();
		public Transform transform { get; private set; }

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parentTransform is Transform p ? p.gameObject.activeInHierarchy : !asset);

		public void SetActive(bool value) {
			if (value != active) Switch(() => active = value);
		}

		/// <summary>Makes a change and sends OnEnable, OnDisable (and a first Awake) where activeInHierarchy changes.</summary>
		internal void Switch(Action change) {
			var all = Tree();
			var before = all.Select(t => t.gameObject.activeInHierarchy).ToArray();
			change();
			for (int i = 0; i < all.Length; i++) {
				if (all[i].gameObject.activeInHierarchy == before[i] || Engine.loading) continue;
				if (before[i]) foreach (var b in all[i].gameObject.GetComponents<MonoBehaviour>()) { if (b.enabled) Engine.Send(b, "OnDisable"); }
				else Engine.Wake(all[i].gameObject);
			}
		}

		internal Transform[] Tree() =>
			new[] { transform }.Concat(transform.children.SelectMany(c => c.gameObject.Tree())).ToArray();

		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			if (c is MonoBehaviour m && activeInHierarchy && !Engine.loading) Engine.Wake(m);
			return c;
		}

		/// <summary>Calls the method on each script of the object that has it, as the engine delivers UI clicks and messages.</summary>
		public void SendMessage(string methodName, params object[] args) {
			// Any number of arguments is passed, and nothing reports when no script has the
			// method. Unity passes at most one argument and by default reports a missing receiver.
			foreach (var b in GetComponents<MonoBehaviour>()) Engine.Send(b, methodName, args);
		}

		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		/// <summary>Active objects only, as in the engine.</summary>
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		internal override bool Alive => gameObject.Alive;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component {
		bool isEnabled = true;
		public bool enabled {
			get => isEnabled;
			set {
				if (value == isEnabled) return;
				isEnabled = value;
				if (this is MonoBehaviour m && gameObject.activeInHierarchy) Engine.Send(m, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled => isEnabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public void StartCoroutine(IEnumerator routine) {
			var c = new Engine.Coroutine { owner = this, routine = routine, frame = -1 };
			Engine.coroutines.Add(c);
			Engine.Step(c);
		}

		public void StartCoroutine(string methodName) =>
			StartCoroutine((IEnumerator)Engine.Method(this, methodName).Invoke(this, null));
	}

	public class Transform : Component, IEnumerable {
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 localScale = Vector3.one;
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => eulerAngles; set => eulerAngles = value; }
		public Transform parent { get => parentTransform; set => SetParent(value); }

		public void SetParent(Transform value) {
			gameObject.Switch(() => {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			});
		}

		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
		public void LookAt(Vector3 point) => rotation = Quaternion.LookRotation(point - position);
		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
	}

	public class RectTransform : Transform {
		public Vector2 anchoredPosition;
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
}
