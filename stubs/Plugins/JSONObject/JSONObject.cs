// Stand-in for the JSONObject plug-in (not served by a registry): parses JSON text, through
// LitJson, into the tree the callers walk: type, list and keys of an object or array, str, n, b.
using System.Collections.Generic;
using System.Globalization;
using LitJson;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	public List<JSONObject> list;
	public List<string> keys;
	public string str;
	public float n;
	public bool b;

	JSONObject() { }

	/// <summary>The tree of the JSON text, up to the zero bytes a decrypted text ends with; text that is not JSON gives a NULL object.</summary>
	public JSONObject(string json)
	{
		JsonData data;
		try { data = JsonMapper.ToObject((json ?? string.Empty).TrimEnd('\0', ' ', '\r', '\n', '\t')); }
		catch (JsonException) { return; }
		Read(this, data);
	}

	static void Read(JSONObject node, JsonData data)
	{
		if (data == null) return;
		if (data.IsObject)
		{
			node.type = Type.OBJECT;
			node.list = new List<JSONObject>();
			node.keys = new List<string>();
			foreach (string key in data.Keys) { node.keys.Add(key); node.list.Add(Child(data[key])); }
		}
		else if (data.IsArray)
		{
			node.type = Type.ARRAY;
			node.list = new List<JSONObject>();
			for (int i = 0; i < data.Count; i++) node.list.Add(Child(data[i]));
		}
		else if (data.IsString) { node.type = Type.STRING; node.str = (string)data; }
		else if (data.IsBoolean) { node.type = Type.BOOL; node.b = (bool)data; }
		else
		{
			node.type = Type.NUMBER;
			node.n = data.IsDouble ? (float)(double)data : data.IsLong ? (long)data : (int)data;
		}
	}

	static JSONObject Child(JsonData data)
	{
		var child = new JSONObject();
		Read(child, data);
		return child;
	}

	/// <summary>The object's fields of string, number and bool type, as text.</summary>
	public Dictionary<string, string> ToDictionary()
	{
		var result = new Dictionary<string, string>();
		if (type != Type.OBJECT) return result;
		for (int i = 0; i < list.Count; i++)
		{
			JSONObject v = list[i];
			if (v.type == Type.STRING) result[keys[i]] = v.str;
			else if (v.type == Type.NUMBER) result[keys[i]] = v.n.ToString(CultureInfo.InvariantCulture);
			else if (v.type == Type.BOOL) result[keys[i]] = v.b ? "true" : "false";
		}
		return result;
	}
}
