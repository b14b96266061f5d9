// Part of the start: the typed commands (wait, tap, call, type, drag, screen, quit) and the
// `screen` printout, which stands in for the renderer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Player
{
	public class Commands
	{
		readonly TextWriter output;

		public Commands(TextWriter output) { this.output = output; }

		/// <summary>Runs one command line; false after quit.</summary>
		public bool Run(string line)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) return true;
			string[] parts = line.Split(new[] { ' ' }, 2);
			string rest = parts.Length > 1 ? parts[1].Trim() : string.Empty;
			output.WriteLine("> " + line);
			switch (parts[0])
			{
				case "wait": EngineLoop.Run(float.Parse(rest, CultureInfo.InvariantCulture)); break;
				case "tap": Tap(rest); break;
				case "call": Call(rest); break;
				case "type": Type(rest); break;
				case "drag": Drag(rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)); break;
				case "screen": Screen(); break;
				case "quit": return false;
				default: output.WriteLine("unknown command: " + parts[0]); break;
			}
			output.Flush();
			return true;
		}

		/// <summary>The active object of that name, the latest made when there are several.</summary>
		/// <summary>The latest active object of that name, or with NAME#N the Nth in screen order.</summary>
		public static GameObject Find(string name)
		{
			int hash = name.LastIndexOf('#'), nth;
			if (hash > 0 && int.TryParse(name.Substring(hash + 1), out nth))
				return AllActive().Where(go => go.name == name.Substring(0, hash)).Skip(nth - 1).FirstOrDefault();
			return AllActive().Where(go => go.name == name).LastOrDefault();
		}

		static IEnumerable<GameObject> AllActive()
		{
			foreach (GameObject root in EngineLoop.Roots.ToArray())
				foreach (GameObject go in Tree(root))
					yield return go;
		}

		static IEnumerable<GameObject> Tree(GameObject go)
		{
			if (!go.activeInHierarchy) yield break;
			yield return go;
			foreach (Transform child in go.transform)
				foreach (GameObject d in Tree(child.gameObject)) yield return d;
		}

		void Step() { EngineLoop.Step(); }

		/// <summary>A press on the object, held for the seconds given, then its release and click, as the kit sends them.</summary>
		void Tap(string rest)
		{
			string[] parts = rest.Split(' ');
			GameObject target = Find(parts[0]);
			if (target == null) { output.WriteLine("no active object named " + parts[0]); return; }
			target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			if (parts.Length > 1)
			{
				// A long press holds the finger down where the object is.
				Vector3 point = Camera.main != null ? Camera.main.WorldToScreenPoint(target.transform.position) : Vector3.zero;
				Input.SetPointer(point, true);
				EngineLoop.Run(float.Parse(parts[1], CultureInfo.InvariantCulture));
				Input.SetPointer(point, false);
			}
			target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			Step();
		}

		/// <summary>A method of the latest active object of the type (or a static one), with the text
		/// argument converted to its parameter; parameters left out take their defaults. Where several
		/// objects hold the type, Type.Method@TEXT picks the one showing a label with that text, and
		/// Type.Method#N the Nth in the order `screen` prints them.</summary>
		void Call(string rest)
		{
			string[] parts = rest.Split(new[] { ' ' }, 2);
			string pick = null;
			int mark = parts[0].IndexOfAny(new[] { '@', '#' });
			if (mark > 0) { pick = parts[0].Substring(mark); parts[0] = parts[0].Substring(0, mark); }
			int dot = parts[0].LastIndexOf('.');
			if (dot < 0) { output.WriteLine("call Type.Method [arg]"); return; }
			string typeName = parts[0].Substring(0, dot), methodName = parts[0].Substring(dot + 1);
			System.Type type = typeof(MyPageController).Assembly.GetType(typeName) ?? typeof(UIWidget).Assembly.GetType(typeName)
				?? typeof(GameObject).Assembly.GetType("UnityEngine." + typeName);
			if (type == null) { output.WriteLine("no type " + typeName); return; }
			int given = parts.Length > 1 ? 1 : 0;
			MethodInfo method = null;
			for (System.Type t = type; t != null && method == null; t = t.BaseType)
				method = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length >= given && m.GetParameters().Count(p => !p.IsOptional) <= given);
			if (method == null) { output.WriteLine("no method " + parts[0] + " taking " + given + " argument(s)"); return; }
			object target = null;
			if (!method.IsStatic)
			{
				List<Component> all = AllActive().SelectMany(go => go.GetComponents(type)).ToList();
				int nth;
				if (pick == null) target = all.LastOrDefault();
				else if (pick[0] == '#' && int.TryParse(pick.Substring(1), out nth)) target = nth >= 1 && nth <= all.Count ? all[nth - 1] : null;
				else target = all.LastOrDefault(c => Tree(c.gameObject).Any(go => go.GetComponents<UILabel>().Any(l => l.text == pick.Substring(1))));
				if (target == null) { output.WriteLine("no active " + typeName + (pick ?? string.Empty)); return; }
			}
			ParameterInfo[] parameters = method.GetParameters();
			var args = new object[parameters.Length];
			for (int i = 0; i < parameters.Length; i++)
			{
				if (i >= given) { args[i] = parameters[i].DefaultValue; continue; }
				System.Type p = parameters[i].ParameterType;
				try { args[i] = p.IsEnum ? System.Enum.Parse(p, parts[1]) : Convert.ChangeType(parts[1], p, CultureInfo.InvariantCulture); }
				catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidCastException)
				{
					output.WriteLine("no " + p.Name + " " + parts[1]);
					return;
				}
			}
			Messages.Call(target, method, args);
			Step();
		}

		void Type(string rest)
		{
			string[] parts = rest.Split(new[] { ' ' }, 2);
			GameObject target = Find(parts[0]);
			// A label with no input of its own is typed into as its input shows it.
			if (target != null && target.GetComponents<UIInput>().Length == 0 && target.GetComponents<UILabel>().Length > 0)
			{
				target.GetComponent<UILabel>().text = parts.Length > 1 ? parts[1] : string.Empty;
				Step();
				return;
			}
			UIInput input = target == null ? null : target.GetComponent<UIInput>() ?? target.GetComponentInChildren<UIInput>();
			if (input == null) { output.WriteLine("no active input named " + parts[0]); return; }
			input.value = parts.Length > 1 ? parts[1] : string.Empty;
			input.Submit();
			Step();
		}

		/// <summary>Press on the first object, move through the others, release on the last.</summary>
		void Drag(string[] names)
		{
			var objects = new List<GameObject>();
			foreach (string name in names)
			{
				GameObject go = Find(name);
				if (go == null) { output.WriteLine("no active object named " + name); return; }
				objects.Add(go);
			}
			// A kit's drag-and-drop item is dragged as the kit's camera drags it: onto each object in turn.
			GameObject item = objects[0];
			if (item.GetComponents<UIDragDropItem>().Length > 0)
			{
				item.SendMessage("OnDragStart", SendMessageOptions.DontRequireReceiver);
				Step();
				foreach (GameObject target in objects.Skip(1))
				{
					item.SendMessage("OnDrag", (Vector2)(target.transform.position - item.transform.position), SendMessageOptions.DontRequireReceiver);
					Step();
				}
				item.SendMessage("OnDragEnd", SendMessageOptions.DontRequireReceiver);
				Step();
				return;
			}
			List<Vector3> points = objects.Select(go => Camera.main.WorldToScreenPoint(go.transform.position)).ToList();
			foreach (Vector3 p in points)
			{
				Input.SetPointer(p, true);
				Step();
			}
			Input.SetPointer(points[points.Count - 1], false);
			Step();
		}

		/// <summary>The active objects as a tree, with each label's text, sprite's name, texture and input.</summary>
		public void Screen()
		{
			foreach (GameObject root in EngineLoop.Roots.ToArray()) Print(root, 0);
			foreach (string line in GUI.Drawn) output.WriteLine("[gui] " + line);
		}

		void Print(GameObject go, int depth)
		{
			if (!go.activeInHierarchy) return;
			string details = string.Empty;
			foreach (Component c in go.GetComponents<Component>())
			{
				if (c is UILabel) details += " text=\"" + ((UILabel)c).text.Replace("\n", "\\n") + "\"";
				else if (c is UISprite && ((UISprite)c).spriteName != string.Empty) details += " sprite=" + ((UISprite)c).spriteName;
				else if (c is UITexture && ((UITexture)c).mainTexture != null) details += " texture=" + ((UITexture)c).mainTexture.name;
				else if (c is UIInput) details += " value=\"" + ((UIInput)c).value + "\"";
				else if (c is UIProgressBar) details += " value=" + ((UIProgressBar)c).value.ToString("0.##", CultureInfo.InvariantCulture);
			}
			output.WriteLine(new string(' ', depth * 2) + go.name + details);
			foreach (Transform child in go.transform) Print(child.gameObject, depth + 1);
		}
	}
}
