using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Debug panel of the values registered through DebugTools.AddDebugValue: each line shows a value
/// with "-" and "+" buttons that change it by its step. Values whose object is gone are dropped.
/// </summary>
public class DebugValuesWatcher : ADebugWatcher {

	private class WatchedValue
	{
		public DebugPointer Pointer;
		public float Step;
	}

	static List<WatchedValue> Values = new List<WatchedValue>();

	public static void AddDebugValue<TParent, TType>(object parentInstance, System.Linq.Expressions.Expression<System.Func<TParent, TType>> propertyExpression, float step) where TType : struct
	{
		DebugPointer pointer = new DebugPointer();
		pointer.InitValue(parentInstance, propertyExpression);
		Values.Add(new WatchedValue { Pointer = pointer, Step = step });
	}

	public override void Update()
	{
		Values.RemoveAll(v => !v.Pointer.IsAlive);
	}

	public override void OnDisplay()
	{
		GUILayout.BeginVertical("Box");
		GUILayout.Label("Values", DebugMenu.Instance.TitleStyle);
		foreach (WatchedValue v in Values.ToArray())
		{
			GUILayout.BeginHorizontal();
			GUILayout.Label(v.Pointer.ValueName + " = " + v.Pointer.Value);
			if (GUILayout.Button("-"))
			{
				change(v, -v.Step);
			}
			if (GUILayout.Button("+"))
			{
				change(v, v.Step);
			}
			GUILayout.EndHorizontal();
		}
		GUILayout.EndVertical();
	}

	/// <summary>
	/// Booleans flip; numbers move by the step and keep their type.
	/// </summary>
	static void change(WatchedValue v, float delta)
	{
		if (v.Pointer.ValueType == typeof(bool))
		{
			v.Pointer.Value = !(bool)v.Pointer.Value;
			return;
		}
		double value = Convert.ToDouble(v.Pointer.Value) + delta;
		v.Pointer.Value = Convert.ChangeType(value, v.Pointer.ValueType);
	}
}
