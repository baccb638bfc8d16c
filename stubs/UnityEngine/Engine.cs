// Unity engine stand-in: the player loop that Unity runs and that a host program drives here.
// The host registers one builder per scene, loads a scene, feeds each frame's touches and steps
// frames; this calls the scripts' lifecycle messages by name (Awake, OnEnable, Start, FixedUpdate,
// Update, OnApplicationQuit), runs coroutines in game time and swaps scenes. Not the engine itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static bool building;
		static int frame;
		static object pendingLevel;

		/// <summary>The scenes in build order: name and the host's builder.</summary>
		public static readonly List<KeyValuePair<string, Action>> Scenes = new List<KeyValuePair<string, Action>>();

		/// <summary>Exceptions thrown by scripts and messages without receivers; Unity logs them and goes on.</summary>
		public static readonly List<string> Errors = new List<string>();

		public static bool Quit { get; internal set; }

		public static IEnumerable<GameObject> SceneObjects { get { return objects.ToList(); } }

		/// <summary>Takes a hierarchy out of the scene: a template that Instantiate copies, as a prefab.</summary>
		public static void MakePrefab(GameObject go)
		{
			foreach (Transform t in go.transform.Hierarchy()) objects.Remove(t.gameObject);
		}

		internal static void Register(GameObject go)
		{
			foreach (Transform t in go.transform.Hierarchy())
				if (!objects.Contains(t.gameObject)) objects.Add(t.gameObject);
		}

		internal static bool InScene(GameObject go) { return objects.Contains(go); }

		internal static void Error(string message)
		{
			Errors.Add(message);
			Console.Error.WriteLine(message);
		}

		/// <summary>Awake once, then OnEnable, for each newly active object still active and in the scene.</summary>
		internal static void Activate(IEnumerable<GameObject> changed)
		{
			if (building) return;
			foreach (GameObject go in changed.ToList())
			{
				if (!go.activeSelf || go.enabledSent || !InScene(go)) continue;
				go.enabledSent = true;
				foreach (Component c in go.components.ToList())
					if (go.activeSelf) Wake(c);
			}
		}

		internal static void Wake(Component c)
		{
			if (!(c is MonoBehaviour)) return;
			if (calledAwake.Add(c)) Call(c, "Awake");
			if (c.gameObject.activeSelf && !c.destroyed) Call(c, "OnEnable");
		}

		static readonly HashSet<Component> calledAwake = new HashSet<Component>();

		static void Call(Component c, string method)
		{
			Send(new[] { c }, method);
		}

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>The script's own method of that name without parameters, public or not.</summary>
		static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0);
			return methods[(type, name)] = found;
		}

		static void Invoke(Component c, MethodInfo m)
		{
			try
			{
				if (m.Invoke(c, null) is IEnumerator routine && c is MonoBehaviour b) b.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Error(c.GetType().Name + "." + m.Name + " on " + c.name + ": " + e.InnerException);
			}
		}

		/// <summary>SendMessage: calls the method on each component that has it; false when none has.</summary>
		internal static bool Send(IEnumerable<Component> components, string method)
		{
			bool received = false;
			foreach (Component c in components)
			{
				MethodInfo m = Method(c.GetType(), method);
				if (m == null) continue;
				received = true;
				Invoke(c, m);
			}
			return received;
		}

		static IEnumerable<MonoBehaviour> Running()
		{
			foreach (GameObject go in objects.ToList())
				foreach (Component c in go.components.ToList())
					if (c is MonoBehaviour b && b.enabled && go.activeSelf && go.enabledSent && !go.destroyed && !c.destroyed)
						yield return b;
		}

		/// <summary>One frame: Start where due, FixedUpdate, Update, coroutines, then a pending scene load.</summary>
		public static void Frame(params Touch[] touches)
		{
			Input.touches = touches;
			foreach (MonoBehaviour b in Running())
				if (!b.started)
				{
					b.started = true;
					Call(b, "Start");
				}
			foreach (string message in new[] { "FixedUpdate", "Update" })
				foreach (MonoBehaviour b in Running())
					if (b.started) Call(b, message);
			foreach (Coroutine co in coroutines.ToList())
				if (coroutines.Contains(co) && co.frame < frame && Ready(co)) Step(co);
			frame++;
			Time.time = (float)(frame * (double)Time.deltaTime);
			if (pendingLevel != null)
			{
				object level = pendingLevel;
				pendingLevel = null;
				LoadScene(level is int i ? i : Scenes.FindIndex(s => s.Key == (string)level));
			}
		}

		static bool Ready(Coroutine co)
		{
			if (co.waitingFor is WaitForSeconds) return Time.time >= co.resumeAt - 1e-4f;
			if (co.waitingFor is WWW w) return w.WaitDone();
			return true;
		}

		internal static void Step(Coroutine co)
		{
			coroutines.Remove(co);
			if (co.owner.destroyed || !co.owner.gameObject.activeSelf) return;
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Error("Coroutine of " + co.owner.GetType().Name + " on " + co.owner.name + ": " + e);
				return;
			}
			if (!more || co.owner.destroyed || !co.owner.gameObject.activeSelf) return;
			co.waitingFor = co.routine.Current;
			co.frame = frame;
			if (co.waitingFor is WaitForSeconds wait) co.resumeAt = Time.time + wait.seconds;
			coroutines.Add(co);
		}

		internal static void StopCoroutines(GameObject go)
		{
			coroutines.RemoveAll(co => co.owner.gameObject == go);
		}

		internal static void RequestLoad(object level) { pendingLevel = level; }

		/// <summary>Destroys the scene and builds the one at this index: every object exists before any Awake.</summary>
		public static void LoadScene(int index)
		{
			foreach (GameObject go in objects.ToList()) Object.Destroy(go);
			objects.Clear();
			coroutines.Clear();
			calledAwake.Clear();
			Quit = false;
			Application.loadedLevel = index;
			Application.loadedLevelName = Scenes[index].Key;
			building = true;
			try
			{
				Scenes[index].Value();
			}
			finally
			{
				building = false;
			}
			Activate(objects);
		}

		internal static void QuitApplication()
		{
			foreach (GameObject go in objects.ToList())
				foreach (Component c in go.components.ToList())
					if (c is MonoBehaviour) Call(c, "OnApplicationQuit");
			Quit = true;
		}
	}
}
