// Stand-in for the Unity engine's Java bridge (AndroidJavaClass, AndroidJavaObject). There is no
// Java here: a Java class name is looked up as the C# type of the same full name (the host-activity
// stand-in in stubs/Plugins/Native), and Call/GetStatic reach its members by name.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
		protected Type type;
		protected object target;

		internal AndroidJavaObject(object target) { this.target = target; type = target.GetType(); }
		protected AndroidJavaObject() { }

		public AndroidJavaObject(string className, params object[] args)
		{
			type = Resolve(className);
			target = Activator.CreateInstance(type, args);
		}

		protected static Type Resolve(string className)
		{
			Type t = EngineLoop.FindType(className);
			if (t == null) throw new Exception("java.lang.ClassNotFoundException: " + className);
			return t;
		}

		object Invoke(string methodName, object[] args)
		{
			args = args ?? new object[0];
			// The first method with this name and argument count is taken, whatever the argument
			// types, unlike Unity, which matches the Java signature built from the arguments'
			// types.
			MethodInfo m = type.GetMethods(Any).FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
			if (m == null) throw new Exception("java.lang.NoSuchMethodError: " + methodName);
			return m.Invoke(m.IsStatic ? null : target, args);
		}

		static T Wrap<T>(object value)
		{
			if (typeof(T) == typeof(AndroidJavaObject) && value != null && !(value is AndroidJavaObject)) return (T)(object)new AndroidJavaObject(value);
			return value == null ? default(T) : (T)value;
		}

		public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return Wrap<T>(Invoke(methodName, args)); }
		public void CallStatic(string methodName, params object[] args) { Invoke(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return Wrap<T>(Invoke(methodName, args)); }

		public T GetStatic<T>(string fieldName)
		{
			FieldInfo f = type.GetField(fieldName, Any);
			if (f != null) return Wrap<T>(f.GetValue(null));
			PropertyInfo p = type.GetProperty(fieldName, Any);
			if (p == null) throw new Exception("java.lang.NoSuchFieldError: " + fieldName);
			return Wrap<T>(p.GetValue(null, null));
		}

		/// <summary>
		/// Nothing is released in this stub; in Unity, Dispose frees the Java reference.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { type = Resolve(className); }
	}
}
