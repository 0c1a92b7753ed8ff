// Stand-in for the Unity engine's host side: the frame loop, the lifecycle messages, coroutines,
// level loading, held input and the reset between runs. The example and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		public const float FrameTime = 0.02f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
		static readonly HashSet<Behaviour> awoken = new HashSet<Behaviour>(), enabledRan = new HashSet<Behaviour>(), started = new HashSet<Behaviour>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<AsyncOperation> pendingLoads = new List<AsyncOperation>();
		static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		static readonly List<string> levelOrder = new List<string>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static bool loading;

		internal static HashSet<string> held = new HashSet<string>(), heldBefore = new HashSet<string>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		static GameObject clicked;
		internal static Vector3? clickAt;

		/// <summary>Every message logged with Debug.LogError, and every exception a script threw.</summary>
		public static readonly List<string> errors = new List<string>();
		public static int frameCount { get; private set; }
		public static bool quitRequested { get; internal set; }
		public static string loadedLevel { get; private set; }

		public static void RegisterLevel(string name, Action builder)
		{
			if (!levels.ContainsKey(name))
				levelOrder.Add(name);
			levels[name] = builder;
		}

		/// <summary>Holds these input tokens from the next frame on: a button or key name, or Axis=value.</summary>
		public static void Hold(params string[] tokens)
		{
			held = new HashSet<string>();
			axes = new Dictionary<string, float>();
			foreach (string raw in tokens)
			{
				string token = raw.Replace('_', ' ');
				int eq = token.IndexOf('=');
				if (eq > 0)
					axes[token.Substring(0, eq)] = float.Parse(token.Substring(eq + 1), System.Globalization.CultureInfo.InvariantCulture);
				else
					held.Add(token);
			}
		}

		/// <summary>A mouse click on this object's collider in the next frame.</summary>
		public static void Click(GameObject target) { clicked = target; }

		/// <summary>A mouse click at this screen point in the next frame, for immediate-mode buttons.</summary>
		public static void Click(Vector3 screenPoint) { clickAt = screenPoint; }

		public static GameObject[] Objects { get { return objects.ToArray(); } }

		/// <summary>The object at a hierarchy path such as "A/B/C", inactive ones included.</summary>
		public static GameObject Find(string path) { return Find(path, false); }

		/// <summary>The first object at that path from a root; with activeOnly, only live roots and objects count.</summary>
		internal static GameObject Find(string path, bool activeOnly)
		{
			string[] parts = path.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && go.name == parts[0] && (!activeOnly || Live(go)))
				{
					Transform t = parts.Length == 1 ? go.transform : go.transform.Find(parts[1]);
					if (t != null && (!activeOnly || Live(t.gameObject)))
						return t.gameObject;
				}
			return null;
		}

		/// <summary>Active in the hierarchy and not about to be destroyed: what the engine's searches see.</summary>
		internal static bool Live(GameObject go) { return go.activeInHierarchy && !go.destroyPending; }

		public static string PathOf(GameObject go)
		{
			return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
		}

		/// <summary>The audio sources that started a clip since the last call, with the clip's name.</summary>
		public static List<(AudioSource source, string clip)> TakePlayed()
		{
			var list = new List<(AudioSource, string)>(played);
			played.Clear();
			return list;
		}
		internal static readonly List<(AudioSource, string)> played = new List<(AudioSource, string)>();

		/// <summary>The transforms a clip's state mixes, as AnimationState.AddMixingTransform recorded them.</summary>
		public static List<Transform> MixingOf(AnimationState state) { return state.mixing; }

		/// <summary>Runs frames of FrameTime each.</summary>
		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++)
				Frame();
		}

		static void Frame()
		{
			frameCount++;
			Time.time += Time.deltaTime;
			foreach (Behaviour b in Snapshot())
				if (b is MonoBehaviour && awoken.Contains(b) && !started.Contains(b) && b.isActiveAndEnabled)
				{
					started.Add(b);
					object result = Call(b, "Start");
					if (result is IEnumerator routine)
						((MonoBehaviour)b).StartCoroutine(routine);
				}
			if (Time.timeScale != 0)
			{
				// FixedUpdate and the physics step run exactly once per frame here, whatever the
				// frame's time, while Unity runs them zero or more times a frame to keep a fixed
				// timestep; both skip them while timeScale is 0.
				Each("FixedUpdate");
				Physics.Simulate();
			}
			if (clicked != null && clicked.activeInHierarchy && clicked.GetComponent<Collider>() is Collider hit && hit.enabled)
				Send(clicked, "OnMouseDown", null);
			clicked = null;
			Each("Update");
			clickAt = null;
			foreach (Behaviour b in Snapshot())
				if (b is MonoBehaviour mb && b.gameObject.activeInHierarchy)
					foreach (Coroutine co in mb.coroutines.ToArray())
						if (mb.coroutines.Contains(co) && Ready(co))
							Resume(mb, co);
			foreach (Behaviour b in Snapshot())
				if (b.isActiveAndEnabled)
					b.EngineTick(Time.deltaTime);
			foreach (AsyncOperation op in pendingLoads.ToArray())
			{
				// Load progress climbs by a fixed 0.3 a frame and stops at 0.9, and the level
				// replaces the current one only on a later frame once 0.9 is reached, unlike
				// Unity, where progress follows the real loading work.
				op.progress = Mathf.Min(op.progress + 0.3f, 0.9f);
				if (op.progress >= 0.9f && op.frame++ > 0)
				{
					pendingLoads.Remove(op);
					LoadLevel(op.level);
					op.progress = 1f;
					op.isDone = true;
				}
			}
			// OnRenderImage gets null for both its source and its destination because nothing is
			// rendered, unlike Unity, which passes the camera's render textures.
			foreach (Camera cam in Snapshot().OfType<Camera>())
				if (cam.isActiveAndEnabled)
					foreach (Component c in cam.gameObject.components.ToArray())
						if (c is MonoBehaviour mb && mb.isActiveAndEnabled)
							Call(mb, "OnRenderImage", null, null);
			Flush();
			heldBefore = held;
		}

		static void Flush()
		{
			foreach (Object o in pendingDestroy.ToArray())
				DestroyNow(o);
			pendingDestroy.Clear();
		}

		static Behaviour[] Snapshot() { return behaviours.ToArray(); }

		static void Each(string message)
		{
			foreach (Behaviour b in Snapshot())
				if (b is MonoBehaviour && started.Contains(b) && b.isActiveAndEnabled && !b.destroyed)
					Call(b, message);
		}

		static MethodInfo Find(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo method))
			{
				for (Type t = type; t != null && method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 2);
				methods[(type, name)] = method;
			}
			return method;
		}

		/// <summary>Calls the named method of a script, with any access level, in its class or a base class.</summary>
		internal static object Call(Behaviour b, string name, params object[] args)
		{
			MethodInfo method = b is MonoBehaviour ? Find(b.GetType(), name) : null;
			if (method == null)
				return null;
			object[] given = args ?? new object[] { null };
			object[] pass = new object[method.GetParameters().Length];
			for (int i = 0; i < pass.Length && i < given.Length; i++)
				pass[i] = given[i];
			try
			{
				return method.Invoke(b, pass);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.ToString());
				return null;
			}
		}

		/// <summary>Sends a message to the enabled scripts of an active object; true when one had the method.</summary>
		internal static bool Send(GameObject go, string name, object arg, bool evenDisabled = false)
		{
			bool received = false;
			if (!go.activeInHierarchy)
				return false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && (mb.enabled || evenDisabled) && !mb.destroyed && Find(mb.GetType(), name) != null)
				{
					received = true;
					Call(mb, name, arg);
				}
			return received;
		}

		internal static void Resume(MonoBehaviour mb, Coroutine co)
		{
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogError(e.ToString());
				more = false;
			}
			if (!more)
			{
				co.done = true;
				mb.coroutines.Remove(co);
				return;
			}
			co.wait = co.routine.Current is IEnumerator nested ? mb.StartCoroutine(nested) : co.routine.Current;
			co.frame = frameCount;
			co.time = Time.time;
		}

		static bool Ready(Coroutine co)
		{
			if (co.wait is WaitForSeconds s)
				return Time.time - co.time >= s.seconds - 1e-5f;
			if (co.wait is AsyncOperation op)
				return op.isDone;
			if (co.wait is Coroutine inner)
				return inner.done;
			// Any other yielded value, WaitForEndOfFrame and WaitForFixedUpdate included, resumes
			// after the next frame's Update, while in Unity those two resume at the end of the
			// frame and after FixedUpdate.
			return frameCount > co.frame;
		}

		// Lifecycle

		internal static void ComponentAdded(Component c)
		{
			if (c is Collider collider)
				Physics.colliders.Add(collider);
			if (!(c is Behaviour b))
				return;
			behaviours.Add(b);
			if (!loading && b.gameObject.activeInHierarchy)
				Awaken(b);
		}

		static void Awaken(Behaviour b)
		{
			awoken.Add(b);
			Call(b, "Awake");
			Enable(b);
		}

		/// <summary>OnEnable once an enabled behaviour is live, OnDisable once it stops being so.</summary>
		static void Enable(Behaviour b)
		{
			if (b.enabled && b.gameObject.activeInHierarchy && !b.destroyed && enabledRan.Add(b))
				Call(b, "OnEnable");
		}
		static void Disable(Behaviour b)
		{
			if (enabledRan.Remove(b))
				Call(b, "OnDisable");
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (loading || !awoken.Contains(b))
				return;
			if (b.enabled)
				Enable(b);
			else
				Disable(b);
		}

		static List<Behaviour> Under(GameObject go)
		{
			HashSet<GameObject> tree = new HashSet<GameObject>();
			void Add(Transform t) { tree.Add(t.gameObject); foreach (Transform c in t.children) Add(c); }
			Add(go.transform);
			return behaviours.Where(b => tree.Contains(b.gameObject)).ToList();
		}

		internal static void ActivationChanged(GameObject go)
		{
			if (loading)
				return;
			foreach (Behaviour b in Under(go))
			{
				if (b.destroyed)
					continue;
				if (b.gameObject.activeInHierarchy)
				{
					if (!awoken.Contains(b))
						Awaken(b);
					else
						Enable(b);
				}
				else
				{
					Disable(b);
					if (b is MonoBehaviour mb)
						mb.coroutines.Clear();
				}
			}
		}

		internal static void MarkDestroy(Object obj)
		{
			if (obj == null || pendingDestroy.Contains(obj))
				return;
			obj.destroyPending = true;
			pendingDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed)
				return;
			if (obj is GameObject go)
			{
				foreach (Behaviour b in Under(go))
					End(b);
				void Mark(Transform t) { foreach (Transform c in t.children.ToArray()) Mark(c); t.gameObject.destroyed = true; objects.Remove(t.gameObject); foreach (Component c in t.gameObject.components) c.destroyed = true; }
				Mark(go.transform);
				if (go.transform.parent != null)
					go.transform.parent.children.Remove(go.transform);
			}
			else if (obj is Component c)
			{
				if (c is Behaviour b)
					End(b);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else
				obj.destroyed = true;
		}

		static void End(Behaviour b)
		{
			Disable(b);
			if (awoken.Contains(b))
				Call(b, "OnDestroy");
			if (b is MonoBehaviour mb)
				mb.coroutines.Clear();
			behaviours.Remove(b);
			awoken.Remove(b);
			started.Remove(b);
		}

		// Levels

		/// <summary>Starts the game in this level, as the engine loads its first scene (no OnLevelWasLoaded).</summary>
		public static void Boot(string name) { LoadLevel(name, false); }

		internal static void LoadLevel(string name, bool notify = true)
		{
			if (!levels.TryGetValue(name, out Action builder))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered");
				return;
			}
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keptOnLoad)
					DestroyNow(go);
			loading = true;
			try
			{
				builder();
			}
			finally
			{
				loading = false;
			}
			foreach (Behaviour b in Snapshot())
				if (!awoken.Contains(b) && !b.destroyed && b.gameObject.activeInHierarchy)
					Awaken(b);
			loadedLevel = name;
			Application.loadedLevel = levelOrder.IndexOf(name);
			foreach (Behaviour b in Snapshot())
				if (notify && b is MonoBehaviour && !b.destroyed && b.gameObject.activeInHierarchy)
					Call(b, "OnLevelWasLoaded", Application.loadedLevel);
			// What the new level's scripts destroyed on waking is gone before its first frame.
			Flush();
		}

		internal static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation { level = name };
			pendingLoads.Add(op);
			return op;
		}

		/// <summary>Destroys everything and clears the engine's state, for a fresh run.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null)
					DestroyNow(go);
			objects.Clear();
			behaviours.Clear();
			awoken.Clear();
			enabledRan.Clear();
			started.Clear();
			pendingDestroy.Clear();
			pendingLoads.Clear();
			played.Clear();
			errors.Clear();
			held = new HashSet<string>();
			heldBefore = new HashSet<string>();
			axes = new Dictionary<string, float>();
			clicked = null;
			frameCount = 0;
			quitRequested = false;
			loadedLevel = null;
			Time.Reset();
			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = true;
			Physics.Reset();
		}
	}
}
