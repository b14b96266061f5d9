// Stand-in for what Unity's scene and prefab files hold: they are not written here. Every serialized
// field that a scene or prefab would fill and that is null gets a blank placeholder, and
// Instantiate copies objects the way the engine's serializer does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type m_Type0;
		public RequireComponent(Type type) { m_Type0 = type; }
	}
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

	static class Serialized
	{
		static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

		/// <summary>The fields the engine serializes: public or [SerializeField], not static, readonly or [NonSerialized].</summary>
		internal static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] fields;
			if (cache.TryGetValue(type, out fields)) return fields;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || f.IsLiteral) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					if (Kind(f.FieldType)) list.Add(f);
				}
			return cache[type] = list.ToArray();
		}

		static bool Kind(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Kind(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Kind(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsGenericType) return false;
			return t.IsSerializable;
		}

		internal static bool IsSerializableClass(Type t)
		{
			return t.IsClass && t != typeof(string) && !t.IsArray && !typeof(Object).IsAssignableFrom(t) && Kind(t) && !t.IsGenericType;
		}
	}

	public static class Placeholders
	{
		static readonly Dictionary<string, Object> shared = new Dictionary<string, Object>();
		static readonly Dictionary<string, Action<GameObject>> prefabs = new Dictionary<string, Action<GameObject>>();

		/// <summary>The root component types of a prefab, by the field that holds it ("Type.field") or
		/// its Resources name: a blank prefab of that name carries them, as the start registers scenes.</summary>
		public static void RegisterPrefab(string name, params Type[] rootTypes)
		{
			prefabs[name] = go => { foreach (Type t in rootTypes) go.AddComponent(t); };
		}

		/// <summary>What a prefab holds beyond its root types, where the code cannot do without it.</summary>
		public static void RegisterPrefab(string name, Action<GameObject> build) { prefabs[name] = build; }
		static bool sharing;
		/// <summary>Set while the running code's GetComponent makes a part: what it holds is shown.</summary>
		internal static bool Found;

		internal static void NewScene() { shared.Clear(); }

		internal static void FillScene(IEnumerable<GameObject> built)
		{
			sharing = true;
			try { foreach (GameObject go in built) foreach (Component c in go.components.ToArray()) Fill(c); }
			finally { sharing = false; }
		}

		static bool IsPrefabName(string name) { return name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0; }

		/// <summary>A scene keeps its dialogs and pop-ups switched off until the code opens them.</summary>
		static bool IsHiddenName(string name)
		{
			return name.EndsWith("dialog", StringComparison.OrdinalIgnoreCase) || name.EndsWith("popup", StringComparison.OrdinalIgnoreCase)
				|| name.EndsWith("window", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>A blank object of that name, under the parent; a prefab is an asset outside the scene.</summary>
		internal static GameObject MakeObject(string name, GameObject parent, bool asset, string prefabKey = null)
		{
			var go = new GameObject(name) { isPlaceholder = true };
			if (asset) { go.isAsset = true; EngineLoop.RemoveRoot(go); }
			if (asset && parent != null) { go.transform.parentTransform = parent.transform; parent.transform.children.Add(go.transform); }
			else if (parent != null) go.transform.SetParent(parent.transform, false);
			Action<GameObject> build;
			if (asset && prefabs.TryGetValue(prefabKey ?? name, out build)) build(go);
			return go;
		}

		/// <summary>A blank object under the parent, as a scene holds one: its parts get blank contents.</summary>
		public static GameObject Make(string name, GameObject parent) { return MakeObject(name, parent, parent != null && parent.isAsset); }

		internal static Transform Child(GameObject parent, string name)
		{
			var go = new GameObject(name) { isPlaceholder = true, isAsset = parent.isAsset };
			EngineLoop.RemoveRoot(go);
			go.transform.parentTransform = parent.transform;
			parent.transform.children.Add(go.transform);
			return go.transform;
		}

		/// <summary>Blank art and assets of the asked type (textures, clips, fonts, atlases, prefabs).</summary>
		public static Object Asset(Type type, string name)
		{
			if (type == typeof(GameObject) || type == typeof(Object)) return MakeObject(name, null, true);
			if (typeof(Component).IsAssignableFrom(type))
				return type.IsAbstract ? null : MakeObject(name, null, true).AddComponent(type);
			if (type.IsAbstract) return null;
			var asset = (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}

		/// <summary>Fills the null serialized fields of a component that a scene or prefab would have set.</summary>
		static int nesting;

		public static void Fill(Component c)
		{
			if (c is Transform || nesting > MaxDepth) return;
			nesting++;
			try { FillObject(c, c.GetType(), c.gameObject, 0); }
			finally { nesting--; }
		}

		static void FillObject(object target, Type type, GameObject owner, int depth)
		{
			string ownerName = target.GetType().Name;
			foreach (FieldInfo f in Serialized.Fields(type))
			{
				// A field hidden from the inspector is not set in the scene: the code sets it.
				if (f.IsDefined(typeof(HideInInspector), true)) continue;
				var sized = f.GetValue(target) as Array;
				if (sized != null && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
				{
					// An array the code sized holds the scene's objects.
					for (int i = 0; i < sized.Length; i++)
						if (sized.GetValue(i) == null) sized.SetValue(Make(f.FieldType.GetElementType(), f.Name + i, owner, depth + 1, null), i);
					continue;
				}
				if (f.GetValue(target) != null) continue;
				object value = Make(f.FieldType, f.Name, owner, depth, ownerName + "." + f.Name);
				// A dialog's blank fade goes out to nothing when played back, as its prefab's does.
				if (value != null && IsKit(value.GetType(), "TweenAlpha") && IsHiddenName(ownerName)) value.GetType().GetField("from").SetValue(value, 0f);
				if (value != null) f.SetValue(target, value);
			}
		}

		static object Make(Type type, string fieldName, GameObject owner, int depth, string prefabKey)
		{
			if (type == typeof(string)) return string.Empty;
			if (type.IsArray)
			{
				// A scene's array of objects (icons, slots, tabs) holds a row of blank ones.
				Type element = type.GetElementType();
				bool objects = typeof(Object).IsAssignableFrom(element) && depth == 0;
				Array array = Array.CreateInstance(element, objects ? RowLength : 0);
				for (int i = 0; i < array.Length; i++) array.SetValue(Make(element, fieldName + i, owner, depth + 1, null), i);
				return array;
			}
			if (type.IsGenericType) return Activator.CreateInstance(type);
			if (Serialized.IsSerializableClass(type))
			{
				if (depth > 4 || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
				object inner = Activator.CreateInstance(type, true);
				FillObject(inner, type, owner, depth + 1);
				return inner;
			}
			if (!typeof(Object).IsAssignableFrom(type)) return null;
			bool isObject = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
			if (!isObject) return Asset(type, fieldName);
			type = Concrete(type);
			if (type == null) return null;
			bool own = type.Assembly.GetName().Name == "Assembly-CSharp";
			if (own)
			{
				// The project's own components are a scene's or prefab's controllers: a field finds the
				// one in the same tree, or the scene's one, before a new one is made.
				// The one of its kind, or the one named after the field when there are several.
				// A part the running code finds on a copied object belongs to that copy, or to what holds it.
				IEnumerable<Component> near = Found ? owner.transform.SelfAndDescendants().Concat(Ancestors(owner)).SelectMany(g => g.components)
					: owner.transform.root.SelfAndDescendants().SelectMany(g => g.components).Concat(Object.FindObjectsOfType(type).Cast<Component>());
				List<Component> candidates = near.Where(c => !c.destroyed && type.IsInstanceOfType(c)).Distinct().ToList();
				Component named = candidates.FirstOrDefault(c => string.Equals(c.gameObject.name, fieldName, StringComparison.OrdinalIgnoreCase));
				if (named != null) return named;
				if (candidates.Count == 1) return candidates[0];
			}
			string key = type.FullName + "/" + fieldName.ToLowerInvariant();
			Object found;
			bool share = sharing && !owner.isAsset;
			if (share && shared.TryGetValue(key, out found) && found)
			{
				MoveUnder(found, owner);
				return found;
			}
			if (Depth(owner) > MaxDepth) return null;
			// A prefab or art is an asset of its own; what a prefab holds sits in it.
			bool ownAsset = IsPrefabName(fieldName) || IsAssetType(type);
			GameObject go = ownAsset ? MakeObject(fieldName, null, true, prefabKey) : MakeObject(fieldName, owner, owner.isAsset);
			go.madeForField = !ownAsset;
			// A prefab's dialog starts hidden, even when the prefab is built while the running code looks a part up.
			if (!ownAsset && (!Found || owner.isAsset) && IsHiddenName(fieldName)) go.activeFlag = false;
			Object made = go;
			if (type == typeof(Transform)) made = go.transform;
			else if (type != typeof(GameObject)) made = go.AddComponent(type);
			if (share) shared[key] = made;
			return made;
		}

		static IEnumerable<GameObject> Ancestors(GameObject go)
		{
			for (Transform t = go.transform.parentTransform; t != null; t = t.parentTransform) yield return t.gameObject;
		}

		/// <summary>An object two owners refer to sits under the closest object they both sit under.</summary>
		static void MoveUnder(Object shared, GameObject owner)
		{
			GameObject go = shared as GameObject ?? ((Component)shared).gameObject;
			Transform parent = go.transform.parentTransform;
			if (parent == null || go.isAsset) return;
			for (Transform t = parent; t != null; t = t.parentTransform)
				if (owner.transform.IsChildOf(t))
				{
					if (t != parent) go.transform.SetParent(t, false);
					return;
				}
		}

		const int MaxDepth = 12;

		/// <summary>How many blank objects a scene's row of objects holds: a week, the longest the screens show.</summary>
		internal const int RowLength = 7;

		/// <summary>
		/// A blank object asked for the parts it would hold in a row (the kit's grids, sliders, tweens)
		/// grows them; of the project's own parts, only an object with nothing in it does, since the
		/// code makes its own cells and counts them.
		/// </summary>
		internal static bool GrowsRow(GameObject go, Type type)
		{
			if (!go.isPlaceholder || !typeof(Component).IsAssignableFrom(type)) return false;
			return type.Assembly.GetName().Name != "Assembly-CSharp" || go.transform.childCount == 0;
		}

		/// <summary>The row of children with that component that a blank object would hold.</summary>
		internal static Component[] Row(GameObject parent, Type type)
		{
			Type concrete = Concrete(type);
			if (concrete == null) return new Component[0];
			var row = new Component[RowLength];
			for (int i = 0; i < RowLength; i++)
			{
				GameObject child = Child(parent, concrete.Name + i).gameObject;
				row[i] = child.AddComponent(concrete);
			}
			return row;
		}

		static int Depth(GameObject go)
		{
			int depth = 0;
			for (Transform t = go.transform; t != null; t = t.parentTransform) depth++;
			return depth;
		}

		/// <summary>The type itself, or for an abstract one its first concrete subclass (the scene's object has some kind).</summary>
		internal static Type Concrete(Type type)
		{
			if (!type.IsAbstract) return type;
			return type.Assembly.GetTypes().Where(t => type.IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition)
				.OrderBy(t => t.MetadataToken).FirstOrDefault();
		}

		/// <summary>The kit's widgets (labels, sprites, textures), of which an object holds one.</summary>
		internal static bool IsWidget(Type type) { return IsKit(type, "UIWidget"); }

		/// <summary>A scene keeps its tweens switched off until the code plays them.</summary>
		internal static bool StartsDisabled(Type type) { return IsKit(type, "UITweener"); }

		/// <summary>Whether the type is or derives from the kit's class of that name (the kit is in another assembly).</summary>
		static bool IsKit(Type type, string kitClass)
		{
			for (Type t = type; t != null; t = t.BaseType) if (t.Name == kitClass) return true;
			return false;
		}

		/// <summary>Components that stand for art kept in prefabs (atlases, fonts) rather than scene objects.</summary>
		static bool IsAssetType(Type type) { return type.Name == "UIAtlas" || type.Name == "UIFont"; }
	}

	static class Cloner
	{
		internal static Object Instantiate(Object original)
		{
			var go = original as GameObject;
			var comp = original as Component;
			if (go == null && comp == null)
			{
				if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<Object, Object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject source = go ?? comp.gameObject;
			var map = new Dictionary<Object, Object>();
			EngineLoop.SuspendAwake(true);
			GameObject clone;
			try
			{
				clone = CloneTree(source, null, map);
				foreach (var pair in map.ToArray())
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			}
			finally { EngineLoop.SuspendAwake(false); }
			clone.name = source.name + "(Clone)";
			clone.transform.localPosition = source.transform.position;
			clone.transform.localRotation = source.transform.rotation;
			if (clone.activeInHierarchy) EngineLoop.Activate(clone);
			return go != null ? (Object)clone : map[comp];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var clone = new GameObject(source.name)
			{
				isPlaceholder = source.isPlaceholder,
				madeForField = source.madeForField,
				activeFlag = source.activeFlag,
				layer = source.layer,
				tag = source.tag,
			};
			map[source] = clone;
			map[source.transform] = clone.transform;
			if (parent != null) clone.transform.SetParent(parent, false);
			clone.transform.localPosition = source.transform.localPosition;
			clone.transform.localRotation = source.transform.localRotation;
			clone.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(clone);
				clone.components.Add(copy);
				var b = c as Behaviour;
				if (b != null) ((Behaviour)copy).enabledFlag = b.enabled;
				map[c] = copy;
				EngineLoop.ComponentAdded(copy);
			}
			foreach (Transform child in source.transform.children.ToArray())
				if (!child.destroyed) CloneTree(child.gameObject, clone.transform, map);
			return clone;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Serialized.Fields(from.GetType()))
				f.SetValue(to, CloneValue(f.GetValue(from), map, 0));
		}

		static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null) return null;
			var obj = value as Object;
			if (obj != null) { Object mapped; return map.TryGetValue(obj, out mapped) ? mapped : obj; }
			Type t = value.GetType();
			if (t.IsValueType || value is string) return value;
			var array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), map, depth), i);
				return copy;
			}
			var list = value as IList;
			if (list != null && t.IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(t);
				foreach (object item in list) copy.Add(CloneValue(item, map, depth));
				return copy;
			}
			if (depth > 6 || !Serialized.IsSerializableClass(t)) return value;
			object inner = Activator.CreateInstance(t, true);
			foreach (FieldInfo f in Serialized.Fields(t)) f.SetValue(inner, CloneValue(f.GetValue(value), map, depth + 1));
			return inner;
		}
	}
}
