// Stand-in for the Unity player loop: scenes, the callbacks of each frame, coroutines, Invoke and
// Destroy. The start (player/) or a test steps it one frame at a time; time is fixed per frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		internal string sceneName;
		public bool isDone { get { return done; } }
		/// <summary>
		/// Loading reports 0.9 until it is done and then 1, whereas Unity's progress climbs from
		/// zero as the scene loads.
		/// </summary>
		public float progress { get { return done ? 1f : 0.9f; } }
		public bool allowSceneActivation { get; set; }
		public int priority { get; set; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingOn;
		internal float resumeAt;
		internal int steppedFrame;
		internal bool done;
		internal bool Holds(IEnumerator e) { return stack.Contains(e); }
	}

	public static class EngineLoop
	{
		/// <summary>
		/// Every frame advances game time by exactly this amount, unlike Unity, where the time
		/// between frames varies.
		/// </summary>
		public const float FrameTime = 1f / 30f;

		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly Dictionary<string, Type[][]> scenes = new Dictionary<string, Type[][]>();
		static readonly List<string> sceneOrder = new List<string>();
		static int suspendAwake;
		static AsyncOperation pendingLoad;

		class Invocation { public MonoBehaviour owner; public string method; public float at, repeat; }

		public static string LoadedScene { get; private set; }
		public static int LoadedSceneIndex { get { return sceneOrder.IndexOf(LoadedScene); } }
		public static int Frame { get; private set; }
		/// <summary>Scene changes, as they happen.</summary>
		public static event Action<string> SceneLoaded;
		public static IList<GameObject> Roots { get { return roots.AsReadOnly(); } }

		/// <summary>A scene is the root objects that the start registers for its name, each with its component types.</summary>
		public static void RegisterScene(string name, params Type[][] rootObjects)
		{
			if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
			scenes[name] = rootObjects;
		}

		internal static int SceneIndex(string name) { return sceneOrder.IndexOf(name); }
		internal static string SceneName(int index) { return index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : null; }

		internal static AsyncOperation RequestLoad(string name)
		{
			if (!scenes.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return new AsyncOperation { done = true };
			}
			pendingLoad = new AsyncOperation { sceneName = name, allowSceneActivation = true };
			return pendingLoad;
		}

		/// <summary>Loads a scene now: drops every root not kept on load, builds the scene, fills placeholders, wakes it.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject go in roots.ToArray())
				if (!go.keepOnLoad) DestroyNow(go);
			destroyQueue.RemoveAll(p => p.Key.destroyed);
			Placeholders.NewScene();
			LoadedScene = name;
			suspendAwake++;
			var built = new List<GameObject>();
			foreach (Type[] types in scenes[name])
				built.Add(new GameObject(types[0].Name, types));
			Placeholders.FillScene(built);
			suspendAwake--;
			foreach (GameObject go in built) Activate(go);
			Time.levelStart = Time.time;
			Console.Out.Flush();
			if (SceneLoaded != null) SceneLoaded(name);
			foreach (MonoBehaviour b in live.ToArray())
				if (b.awakened && b.isActiveAndEnabled && !b.destroyed)
					Messages.Invoke(b, "OnLevelWasLoaded", LoadedSceneIndex);
		}

		/// <summary>Destroys every object and forgets the loop's state, so that a test starts clean.</summary>
		public static void Reset()
		{
			foreach (GameObject go in roots.ToArray()) DestroyNow(go);
			roots.Clear(); live.Clear(); coroutines.Clear(); destroyQueue.Clear(); invokes.Clear();
			pendingLoad = null;
			LoadedScene = null;
			Placeholders.NewScene();
			Resources.Forget();
			Input.Reset();
			Time.Reset();
		}

		// ---- the hierarchy ----
		internal static void AddRoot(GameObject go) { if (!go.isAsset && !roots.Contains(go)) roots.Add(go); }
		internal static void RemoveRoot(GameObject go) { roots.Remove(go); }
		internal static IEnumerable<GameObject> AllSceneObjects()
		{
			foreach (GameObject root in roots.ToArray())
				foreach (GameObject go in root.transform.SelfAndDescendants()) yield return go;
		}

		static readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>();

		/// <summary>A type by its name or full name, in any loaded assembly.</summary>
		internal static Type FindType(string name)
		{
			Type found;
			if (typesByName.TryGetValue(name, out found)) return found;
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				try { found = asm.GetTypes().FirstOrDefault(x => x.FullName == name || x.Name == name); }
				catch (System.Reflection.ReflectionTypeLoadException) { continue; }
				if (found != null) break;
			}
			return typesByName[name] = found;
		}

		internal static void ComponentAdded(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb != null) live.Add(mb);
			var b = c as Behaviour;
			if (b == null || suspendAwake > 0 || !c.gameObject.activeInHierarchy) return;
			Awake(b);
			if (b.enabled && !b.destroyed) Call(b, "OnEnable");
		}

		static void Awake(Behaviour b)
		{
			b.awakened = true;
			Call(b, "Awake");
		}

		static void Call(Component c, string message)
		{
			var m = Messages.Find(c.GetType(), message, 0);
			if (m != null) Messages.Call(c, m, null);
		}

		/// <summary>Wakes what a newly active object holds: Awake once, then OnEnable.</summary>
		internal static void SuspendAwake(bool suspend) { suspendAwake += suspend ? 1 : -1; }

		internal static void Activate(GameObject root)
		{
			foreach (GameObject go in root.transform.SelfAndDescendants().ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
				{
					var b = c as Behaviour;
					if (b == null || b.destroyed || !go.activeInHierarchy) continue;
					if (!b.awakened) Awake(b);
					if (b.enabled && !b.destroyed && go.activeInHierarchy) Call(b, "OnEnable");
				}
			}
		}

		internal static void HierarchyActiveChanged(GameObject root, bool active)
		{
			if (suspendAwake > 0) return;
			if (active) { Activate(root); return; }
			foreach (GameObject go in root.transform.SelfAndDescendants().ToArray())
			{
				if (go != root && !go.activeSelf) continue;
				foreach (Component c in go.components.ToArray())
				{
					var b = c as Behaviour;
					if (b == null || !b.awakened || b.destroyed) continue;
					if (b.enabled) Call(b, "OnDisable");
					var mb = b as MonoBehaviour;
					if (mb != null) StopCoroutines(mb, co => true);
				}
			}
		}

		internal static void EnabledChanged(Behaviour b, bool enabled) { Call(b, enabled ? "OnEnable" : "OnDisable"); }

		// ---- destroying ----
		internal static void ScheduleDestroy(Object obj, float delay)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			var go = obj as GameObject;
			if (go != null)
			{
				bool wasActive = go.activeInHierarchy;
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyComponent(c, wasActive);
				if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
				roots.Remove(go);
				go.destroyed = true;
				return;
			}
			var comp = obj as Component;
			if (comp is Transform) { DestroyNow(comp.gameObject); return; }
			if (comp != null)
			{
				DestroyComponent(comp, comp.gameObject.activeInHierarchy);
				comp.gameObject.components.Remove(comp);
				return;
			}
			obj.destroyed = true;
		}

		static void DestroyComponent(Component c, bool wasActive)
		{
			if (c.destroyed) return;
			var b = c as Behaviour;
			if (b != null && b.awakened)
			{
				if (wasActive && b.enabled) Call(b, "OnDisable");
				Call(b, "OnDestroy");
			}
			c.destroyed = true;
			var mb = c as MonoBehaviour;
			if (mb != null)
			{
				StopCoroutines(mb, co => true);
				invokes.RemoveAll(i => i.owner == mb);
				live.Remove(mb);
			}
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, methodName = methodName };
			co.stack.Push(routine);
			coroutines.Add(co);
			Resume(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner == owner && which(co)) { co.done = true; coroutines.Remove(co); }
		}

		static void Resume(Coroutine co)
		{
			co.steppedFrame = Frame;
			co.waitingOn = null;
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish(co);
					return;
				}
				if (co.done) return;
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { Finish(co); return; }
					continue;
				}
				object current = top.Current;
				var nested = current as IEnumerator;
				if (nested != null && !(current is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
				var inner = current as Coroutine;
				if (inner != null && inner.done) continue;
				co.waitingOn = current;
				var wait = current as WaitForSeconds;
				if (wait != null) co.resumeAt = Time.time + wait.seconds;
				return;
			}
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			coroutines.Remove(co);
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.waitingOn;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || co.steppedFrame == Frame) return false;
			if (w is WaitForSeconds) return Time.time >= co.resumeAt - 1e-4f;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is CustomYieldInstruction) return !((CustomYieldInstruction)w).keepWaiting;
			// Anything else, WaitForFixedUpdate included, resumes on the next frame after Update,
			// whereas Unity resumes WaitForFixedUpdate after that step's FixedUpdate calls.
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) continue;
				if (Ready(co, endOfFrame)) Resume(co);
			}
		}

		// ---- Invoke ----
		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
		{
			invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + delay, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invokes.Any(i => i.owner == owner && (method == null || i.method == method));
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (Time.time < i.at - 1e-4f || !invokes.Contains(i)) continue;
				if (i.repeat > 0f) i.at += i.repeat; else invokes.Remove(i);
				if (i.owner.isActiveAndEnabled) Messages.Invoke(i.owner, i.method, null);
			}
		}

		// ---- the frame ----
		static void ForEachLive(Func<MonoBehaviour, bool> when, string message)
		{
			foreach (MonoBehaviour b in live.ToArray())
				if (!b.destroyed && b.isActiveAndEnabled && when(b)) Call(b, message);
		}

		/// <summary>Runs one frame: Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, OnGUI, end of frame.</summary>
		public static void Step()
		{
			Frame++;
			Time.Advance(FrameTime);
			Input.BeginFrame();
			foreach (MonoBehaviour b in live.ToArray())
			{
				if (b.destroyed || b.started || !b.awakened || !b.isActiveAndEnabled) continue;
				b.started = true;
				Call(b, "Start");
			}
			// FixedUpdate runs exactly once per frame in this stub, whereas Unity runs it on its
			// fixed timestep, so zero, one or several times in a frame.
			ForEachLive(b => b.started, "FixedUpdate");
			ForEachLive(b => b.started, "Update");
			RunInvokes();
			RunCoroutines(false);
			ForEachLive(b => b.started, "LateUpdate");
			GUI.BeginFrame();
			// OnGUI is called once per frame in this stub, unlike Unity, which can call it several
			// times per frame, once for each GUI event.
			ForEachLive(b => b.started, "OnGUI");
			RunCoroutines(true);
			foreach (var pair in destroyQueue.ToArray())
				if (Time.time >= pair.Value - 1e-4f) { destroyQueue.Remove(pair); DestroyNow(pair.Key); }
			AsyncOperation load = pendingLoad;
			if (load != null && load.allowSceneActivation)
			{
				pendingLoad = null;
				LoadScene(load.sceneName);
				load.done = true;
			}
		}

		/// <summary>Steps frames for the given game seconds.</summary>
		public static void Run(float seconds)
		{
			int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime));
			for (int i = 0; i < frames; i++) Step();
		}

		/// <summary>Tells every behaviour that the application pauses or resumes, as the device does.</summary>
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour b in live.ToArray())
				if (!b.destroyed && b.awakened) Messages.Invoke(b, "OnApplicationPause", paused);
		}

		/// <summary>Ends the application: OnApplicationQuit, then PlayerPrefs are written.</summary>
		public static void Quit()
		{
			foreach (MonoBehaviour b in live.ToArray())
				if (!b.destroyed && b.awakened) Call(b, "OnApplicationQuit");
			PlayerPrefs.Save();
		}
	}
}
