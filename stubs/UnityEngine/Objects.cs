// Unity engine stand-in: objects, game objects, components and behaviours, with Unity 3's rules
// (per-object active flags, SetActiveRecursively, lifecycle messages called by name, Instantiate
// cloning a hierarchy, a destroyed object comparing equal to null). Not the engine itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's object model: destroyed objects compare equal to null, hierarchies are
	/// cloned with their references remapped, and newly active objects go to Engine for Awake and
	/// OnEnable.
	/// </summary>
	public class Object
	{
		string objectName = string.Empty;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return o is null || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object u ? this == u : o is null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>Clones the whole hierarchy of a game object or component, placed, as NAME(Clone).</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original is Component c ? c.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(source, null, map);
			foreach (var pair in map)
				if (pair.Key is Component from)
					CopyFields(from, (Component)pair.Value, map);
			clone.name = source.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			Engine.Register(clone);
			Engine.Activate(clone.transform.Hierarchy().Select(t => t.gameObject));
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name, false) { layer = source.layer };
			copy.activeSelf = source.activeSelf;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.SetLocal(parent, source.transform);
			foreach (Component component in source.components)
				if (!(component is Transform))
					map[component] = copy.AddComponentQuietly(component.GetType());
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		// Engine components keep all their fields; scripts keep what Unity serializes (public fields).
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Transform) return;
			bool engine = !(from is MonoBehaviour);
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Scripts keep only public, non-readonly fields here, unlike Unity, which also
					// serializes private fields marked SerializeField; fields of other reference
					// types, such as a List or a plain serializable class, are skipped and keep
					// the clone's own initial value, whereas Unity copies them.
					if (!(engine || f.IsPublic) || f.IsInitOnly) continue;
					object value = f.GetValue(from);
					if (value is Object o && map.TryGetValue(o, out Object mapped)) value = mapped;
					else if (value is Material m) value = new Material(m);
					else if (value is Object[] array && array.Any(e => e is object && map.ContainsKey(e)))
					{
						var copy = (Object[])array.Clone();
						for (int i = 0; i < copy.Length; i++)
							if (copy[i] is object && map.TryGetValue(copy[i], out Object e)) copy[i] = e;
						value = copy;
					}
					else if (!(value == null || value is string || value is Object || value is Array || f.FieldType.IsValueType))
						continue;
					f.SetValue(to, value);
				}
		}

		/// <summary>Removes a game object with its children, or a component; it then compares equal to null.</summary>
		public static void Destroy(Object obj)
		{
			// Takes effect at once in this stub, so the object equals null and leaves the scene
			// right away, and neither OnDisable nor OnDestroy is called; Unity delays destruction
			// until after the current Update loop and sends both.
			if (obj is GameObject go)
			{
				go.transform.parent = null;
				foreach (Transform t in go.transform.Hierarchy().ToList())
				{
					Engine.StopCoroutines(t.gameObject);
					t.gameObject.destroyed = true;
					foreach (Component c in t.gameObject.components) c.destroyed = true;
					Engine.objects.Remove(t.gameObject);
				}
			}
			else if (obj is Component c && !(c is Transform))
			{
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool enabledSent;
		public readonly Transform transform;
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool register)
		{
			this.name = name;
			transform = new Transform();
			transform.owner = this;
			components.Add(transform);
			if (register)
			{
				Engine.Register(this);
				Engine.Activate(new[] { this });
			}
		}

		/// <summary>Unity 3: the object's own flag; children keep theirs.</summary>
		public bool active
		{
			get { return activeSelf; }
			set { SetActive(new[] { this }, value); }
		}

		public void SetActiveRecursively(bool state)
		{
			SetActive(transform.Hierarchy().Select(t => t.gameObject).ToList(), state);
		}

		static void SetActive(IEnumerable<GameObject> objects, bool state)
		{
			var changed = objects.Where(o => o.activeSelf != state).ToList();
			foreach (GameObject o in changed) o.activeSelf = state;
			if (state) Engine.Activate(changed);
			else
				foreach (GameObject o in changed)
				{
					// Deactivation here sends no OnDisable to the object's scripts, unlike Unity,
					// which calls it when an object goes inactive; only the coroutines stop.
					o.enabledSent = false;
					Engine.StopCoroutines(o);
				}
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = AddComponentQuietly(type);
			if (activeSelf && enabledSent && Engine.InScene(this)) Engine.Wake(c);
			return c;
		}

		internal Component AddComponentQuietly(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.owner = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }

		public void SendMessage(string method)
		{
			if (!Engine.Send(components.ToList(), method))
				Engine.Error("SendMessage " + method + " has no receiver on " + name);
		}

		/// <summary>Calls the method on every component of this object and its active children.</summary>
		public void BroadcastMessage(string method)
		{
			var targets = transform.Hierarchy().Where(t => t.gameObject.activeSelf).SelectMany(t => t.gameObject.components).ToList();
			if (!Engine.Send(targets, method))
				Engine.Error("BroadcastMessage " + method + " has no receiver on " + name);
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == name);
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }

		/// <summary>Unity 3: its object's flag.</summary>
		public bool active { get { return owner.active; } set { owner.active = value; } }

		public Renderer renderer { get { return owner.GetComponent<Renderer>(); } }
		public GUITexture guiTexture { get { return owner.GetComponent<GUITexture>(); } }
		public GUIText guiText { get { return owner.GetComponent<GUIText>(); } }

		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public Component GetComponent(string type) { return owner.GetComponent(type); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field in this stub, so setting it sends neither OnEnable nor OnDisable, unlike
		/// Unity's property; Engine only reads it when choosing which scripts get Start and the
		/// updates.
		/// </summary>
		public bool enabled = true;
	}

	public class Coroutine
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal object waitingFor;
		internal float resumeAt;
		internal int frame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		/// <summary>Runs the routine to its first yield now; it goes on after each frame's Updates.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine(this, routine);
			Engine.Step(co);
			return co;
		}

		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }

		public static void print(object message) { Console.WriteLine(message); }
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal void SetLocal(Transform parent, Transform source)
		{
			parentTransform = parent;
			if (parent != null) parent.children.Add(this);
			localPosition = source.localPosition;
			localRotation = source.localRotation;
			localScale = source.localScale;
		}

		internal IEnumerable<Transform> Hierarchy()
		{
			yield return this;
			foreach (Transform child in children.ToList())
				foreach (Transform t in child.Hierarchy()) yield return t;
		}

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		/// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (parentTransform is object) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value is object) value.children.Add(this);
				localScale = value is object ? Divide(s, value.lossyScale) : s;
				rotation = r;
				position = p;
			}
		}

		static float Divide(float a, float b) { return b == 0 ? 0 : a / b; }
		static Vector3 Divide(Vector3 a, Vector3 b) { return new Vector3(Divide(a.x, b.x), Divide(a.y, b.y), Divide(a.z, b.z)); }

		public Vector3 lossyScale
		{
			get { return parentTransform is object ? Vector3.Scale(parentTransform.lossyScale, localScale) : localScale; }
		}

		public Quaternion rotation
		{
			get { return parentTransform is object ? parentTransform.rotation * localRotation : localRotation; }
			set { localRotation = parentTransform is object ? Quaternion.Inverse(parentTransform.rotation) * value : value; }
		}

		public Vector3 position
		{
			get { return parentTransform is object ? parentTransform.TransformPoint(localPosition) : localPosition; }
			set { localPosition = parentTransform is object ? parentTransform.InverseTransformPoint(value) : value; }
		}

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			return Divide(Quaternion.Inverse(rotation) * (p - position), lossyScale);
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}
}
