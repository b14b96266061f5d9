// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour): the engine itself can't be had here. Only what the project and the plug-in
// stand-ins call, doing the real work; EngineLoop.cs drives the callbacks frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Mirrors Unity's object model. An Object counts as null once its destroyed flag is set, and a
	/// GameObject keeps its Transform first in a plain component list. Lookups walk that list and
	/// the Transform tree, and messages are called by name through Messages. Creation, destruction,
	/// activation and coroutines go to EngineLoop. Placeholder objects answer failed component
	/// lookups by building what was asked for, which Unity never does.
	/// </summary>
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	/// <summary>
	/// Only two HideFlags values are declared here, while Unity also defines the single flags such
	/// as HideInHierarchy and DontSave.
	/// </summary>
	public enum HideFlags { None = 0, HideAndDontSave = 61 }

	public class Object
	{
		static int nextId = 1;
		internal readonly int instanceId = nextId++;
		internal bool destroyed;
		string objectName = string.Empty;

		public virtual string name { get { return objectName; } set { objectName = value; } }
		public HideFlags hideFlags { get; set; }

		public int GetInstanceID() { return instanceId; }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aliveA = Alive(a), aliveB = Alive(b);
			if (!aliveA || !aliveB) return aliveA == aliveB;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Alive(o); }
		public override bool Equals(object other)
		{
			var o = other as Object;
			return (other == null || o != null) && this == o;
		}
		public override int GetHashCode() { return instanceId; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object clone = Cloner.Instantiate(original);
			Transform t = clone is GameObject ? ((GameObject)clone).transform : clone is Component ? ((Component)clone).transform : null;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return clone;
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (!Alive(obj)) return;
			EngineLoop.ScheduleDestroy(obj, t);
		}
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (Alive(obj)) EngineLoop.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			// This stub flags the root of whatever object it is given, whereas Unity acts only on
			// root objects and warns for a child.
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in EngineLoop.AllSceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type == typeof(GameObject) || type == typeof(Object)) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform transformComponent;
		internal bool activeFlag = true;
		internal bool keepOnLoad;
		/// <summary>A prefab or asset: kept out of the scene, never awakened nor updated.</summary>
		internal bool isAsset;
		/// <summary>Made by the stand-in for a missing scene object or prefab: answers GetComponent by adding.</summary>
		internal bool isPlaceholder;
		/// <summary>A placeholder made for one field of a component (not a scene root or a prefab).</summary>
		internal bool madeForField;
		string tagName = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] componentTypes)
		{
			this.name = name;
			transformComponent = new Transform();
			transformComponent.Attach(this);
			components.Add(transformComponent);
			EngineLoop.AddRoot(this);
			foreach (Type t in componentTypes) AddComponent(t);
		}

		public Transform transform { get { return transformComponent; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get; set; }
		public string tag { get { return tagName; } set { tagName = value; } }
		public bool CompareTag(string t) { return tagName == t; }
		public bool activeSelf { get { return activeFlag; } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public bool activeInHierarchy
		{
			get
			{
				if (isAsset || destroyed || !activeFlag) return false;
				Transform p = transformComponent.parentTransform;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (activeFlag == value) return;
			bool was = activeInHierarchy;
			activeFlag = value;
			bool now = activeInHierarchy;
			if (was != now) EngineLoop.HierarchyActiveChanged(this, now);
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType.IsAbstract)
			{
				Debug.LogError("AddComponent: cannot add abstract " + componentType.Name + " to " + name);
				return null;
			}
			foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (!components.Any(x => !x.destroyed && required.m_Type0.IsInstanceOfType(x))) AddComponent(required.m_Type0);
			var c = (Component)Activator.CreateInstance(componentType, true);
			c.Attach(this);
			components.Add(c);
			if (isPlaceholder) Placeholders.Fill(c);
			if (isPlaceholder && Placeholders.StartsDisabled(componentType)) ((Behaviour)c).enabledFlag = false;
			EngineLoop.ComponentAdded(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) { return AddComponent(EngineLoop.FindType(className)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			// Unity's GetComponent returns null when nothing matches. A placeholder instead adds
			// the asked type, or its first concrete subclass, and returns it, and gives null only
			// when no concrete type exists.
			if (isPlaceholder && typeof(Component).IsAssignableFrom(type))
			{
				Type concrete = Placeholders.Concrete(type);
				if (concrete == null) return null;
				// What the running code finds on an object is as a prefab holds it: shown, its tweens playing.
				Placeholders.Found = !isAsset;
				Component made;
				try { made = AddComponent(concrete); }
				finally { Placeholders.Found = false; }
				if (!isAsset && made is Behaviour) ((Behaviour)made).enabledFlag = true;
				return made;
			}
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string typeName)
		{
			foreach (Component c in components)
				if (!c.destroyed && c.GetType().Name == typeName) return c;
			Type t = EngineLoop.FindType(typeName);
			return isPlaceholder && t != null ? GetComponent(t) : null;
		}
		public Component[] GetComponents(Type type) { return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }
		public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }

		public Component GetComponentInChildren(Type type)
		{
			foreach (GameObject go in transformComponent.SelfAndDescendants())
			{
				if (!go.activeInHierarchy && go != this) continue;
				foreach (Component c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			}
			// Unity returns null here. A placeholder that already shows a widget gets the asked
			// widget from a newly made child, and otherwise adds the type to itself through
			// GetComponent.
			if (!isPlaceholder) return null;
			// An object shows one widget: a blank one asked for another finds it in a child.
			if (Placeholders.IsWidget(type) && components.Any(c => !c.destroyed && Placeholders.IsWidget(c.GetType())))
				return Placeholders.Make(type.Name, this).GetComponent(type);
			return GetComponent(type);
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			var list = new List<Component>();
			foreach (GameObject go in transformComponent.SelfAndDescendants())
			{
				if (!includeInactive && !go.activeInHierarchy && go != this) continue;
				list.AddRange(go.components.Where(c => !c.destroyed && type.IsInstanceOfType(c)));
			}
			// Where Unity gives an empty array, a placeholder that finds nothing may return a row
			// of new children from Placeholders.Row.
			if (list.Count == 0 && Placeholders.GrowsRow(this, type)) return Placeholders.Row(this, type);
			return list.ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
		public Component GetComponentInParent(Type type)
		{
			// Active state is not checked on this walk, whereas Unity's GetComponentInParent
			// returns components only from active objects.
			for (Transform t = transformComponent; t != null; t = t.parentTransform)
			{
				Component c = t.gameObject.components.FirstOrDefault(x => !x.destroyed && type.IsInstanceOfType(x));
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		/// <summary>
		/// includeInactive is ignored here, so inactive ancestors' components are always included,
		/// whereas Unity leaves them out unless it is true.
		/// </summary>
		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			for (Transform t = transformComponent; t != null; t = t.parentTransform)
				list.AddRange(t.gameObject.components.Where(x => !x.destroyed && x is T).Cast<T>());
			return list.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (Component c in components.ToArray())
				if (!c.destroyed && c is MonoBehaviour) received |= Messages.Invoke(c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		/// <summary>
		/// The options argument is ignored, and nothing is logged when no object receives the
		/// message, whereas Unity logs an error under RequireReceiver.
		/// </summary>
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			foreach (GameObject go in transformComponent.SelfAndDescendants().ToArray())
				go.SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
		}
		/// <summary>
		/// As in BroadcastMessage, options is ignored and a missing receiver is never reported.
		/// </summary>
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			for (Transform t = transformComponent; t != null; t = t.parentTransform)
				t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}

		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject go in EngineLoop.AllSceneObjects())
			{
				if (!go.activeInHierarchy || go.name != path[path.Length - 1]) continue;
				Transform t = go.transform;
				bool match = true;
				for (int i = path.Length - 2; i >= 0 && match; i--)
				{
					t = t.parent;
					match = t != null && t.name == path[i];
				}
				if (match && (!name.StartsWith("/") || t.parent == null)) return go;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws
		/// a UnityException.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return EngineLoop.AllSceneObjects().Where(go => go.activeInHierarchy && go.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		internal virtual void Attach(GameObject go) { owner = go; }

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transformComponent; } }
		public override string name { get { return owner != null ? owner.name : base.name; } set { if (owner != null) owner.name = value; else base.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public bool CompareTag(string t) { return owner.CompareTag(t); }

		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(string type) { return owner.GetComponent(type); }
		public Component[] GetComponents(Type type) { return owner.GetComponents(type); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public Component GetComponentInChildren(Type t) { return owner.GetComponentInChildren(t); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) { return owner.GetComponentsInChildren(t, includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
		public Component GetComponentInParent(Type t) { return owner.GetComponentInParent(t); }
		public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
		public T[] GetComponentsInParent<T>(bool includeInactive = false) { return owner.GetComponentsInParent<T>(includeInactive); }
		public void SendMessage(string m) { owner.SendMessage(m); }
		public void SendMessage(string m, object v) { owner.SendMessage(m, v); }
		public void SendMessage(string m, object v, SendMessageOptions o) { owner.SendMessage(m, v, o); }
		public void SendMessage(string m, SendMessageOptions o) { owner.SendMessage(m, o); }
		public void BroadcastMessage(string m) { owner.BroadcastMessage(m); }
		public void BroadcastMessage(string m, object v) { owner.BroadcastMessage(m, v); }
		public void BroadcastMessage(string m, object v, SendMessageOptions o) { owner.BroadcastMessage(m, v, o); }
		public void BroadcastMessage(string m, SendMessageOptions o) { owner.BroadcastMessage(m, o); }

		// Unity 4 shortcuts to sibling components.
		public Renderer renderer { get { return owner.GetComponent<Renderer>(); } }
		public Collider collider { get { return owner.GetComponent<Collider>(); } }
		public Camera camera { get { return owner.GetComponent<Camera>(); } }
		public AudioSource audio { get { return owner.GetComponent<AudioSource>(); } }
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;
		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				if (owner != null && owner.activeInHierarchy && awakened)
					EngineLoop.EnabledChanged(this, value);
			}
		}
		public bool isActiveAndEnabled { get { return enabledFlag && owner != null && owner.activeInHierarchy; } }
		internal bool awakened;
		internal bool started;
	}

	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout { get; set; }

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Messages.Find(GetType(), methodName, value == null ? 0 : 1);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var routine = (IEnumerator)m.Invoke(this, value == null ? null : new[] { value });
			return EngineLoop.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(string methodName) { EngineLoop.StopCoroutines(this, c => c.methodName == methodName); }
		public void StopCoroutine(IEnumerator routine) { EngineLoop.StopCoroutines(this, c => c.Holds(routine)); }
		public void StopCoroutine(Coroutine routine) { EngineLoop.StopCoroutines(this, c => c == routine); }
		public void StopAllCoroutines() { EngineLoop.StopCoroutines(this, c => true); }

		public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { EngineLoop.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { EngineLoop.CancelInvoke(this, methodName); }
		public bool IsInvoking(string methodName) { return EngineLoop.IsInvoking(this, methodName); }
		public bool IsInvoking() { return EngineLoop.IsInvoking(this, null); }

		public static void print(object message) { Debug.Log(message); }
	}

	/// <summary>Calls the engine's message methods (Awake, Update, OnClick…) by name, whatever their visibility.</summary>
	public static class Messages
	{
		static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();

		public static MethodInfo Find(Type type, string name, int argCount)
		{
			string key = type.FullName + ":" + name + ":" + argCount;
			MethodInfo found;
			if (cache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition && !m.IsAbstract)
					.FirstOrDefault();
			cache[key] = found;
			return found;
		}

		/// <summary>Calls the method with the value when it takes one, else without; logs what it throws.</summary>
		public static bool Invoke(object target, string name, object value)
		{
			MethodInfo m = Find(target.GetType(), name, 1);
			object[] args = null;
			if (m != null && (value == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(value))) args = new[] { value };
			else m = Find(target.GetType(), name, 0);
			if (m == null) return false;
			Call(target, m, args);
			return true;
		}

		public static object Call(object target, MethodInfo m, object[] args)
		{
			try
			{
				object result = m.Invoke(target, args);
				var routine = result as IEnumerator;
				if (routine != null && target is MonoBehaviour) EngineLoop.StartCoroutine((MonoBehaviour)target, routine, m.Name);
				return result;
			}
			catch (TargetInvocationException e)
			{
				Exception inner = e;
				while (inner is TargetInvocationException && inner.InnerException != null) inner = inner.InnerException;
				Debug.LogException(inner);
				return null;
			}
		}
	}
}
