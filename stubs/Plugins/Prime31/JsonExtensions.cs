// Stand-in for the Prime31 plug-ins' JSON helpers and event helpers (not served by a registry).
// Parsing is handed to LitJson; the result has the shapes the callers cast to: objects as
// Dictionary<string, object>, arrays as List<object>, whole numbers as long, others as double.
using System;
using System.Collections.Generic;
using LitJson;

namespace Prime31
{
	public static class JsonExtensions
	{
		/// <summary>The object the JSON text holds, or null when it is not a JSON object. What follows the
		/// value (such as the zero bytes a decrypted text ends with) is not read.</summary>
		public static Dictionary<string, object> dictionaryFromJson(this string json)
		{
			if (string.IsNullOrEmpty(json)) return null;
			try { return FromJsonData(JsonMapper.ToObject(json.TrimEnd('\0', ' ', '\r', '\n', '\t'))) as Dictionary<string, object>; }
			catch (JsonException) { return null; }
		}

		static object FromJsonData(JsonData data)
		{
			if (data == null) return null;
			if (data.IsObject)
			{
				var dict = new Dictionary<string, object>();
				foreach (string key in data.Keys) dict[key] = FromJsonData(data[key]);
				return dict;
			}
			if (data.IsArray)
			{
				var list = new List<object>();
				for (int i = 0; i < data.Count; i++) list.Add(FromJsonData(data[i]));
				return list;
			}
			if (data.IsString) return (string)data;
			if (data.IsBoolean) return (bool)data;
			if (data.IsInt) return (long)(int)data;
			if (data.IsLong) return (long)data;
			if (data.IsDouble) return (double)data;
			return null;
		}

		public static string toJson(this object obj) { return JsonMapper.ToJson(obj); }
	}

	public static class ActionExtensions
	{
		public static void fire(this Action handler) { if (handler != null) handler(); }
		public static void fire<T>(this Action<T> handler, T param) { if (handler != null) handler(param); }
		public static void fire<T, U>(this Action<T, U> handler, T first, U second) { if (handler != null) handler(first, second); }
	}
}
