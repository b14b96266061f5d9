/*
 * Static entry point that forwards debug-value registration to DebugValuesWatcher, with a default
 * step of 1.0 when none is given.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public static class DebugTools
{

	/// <summary>
	/// The lambda must be a member access, and TType is limited to value types.
	/// </summary>
	public static void AddDebugValue<TParent, TType>(object parentInstance, System.Linq.Expressions.Expression<System.Func<TParent, TType>> propertyExpression, float step) where TType : struct
	{
		DebugValuesWatcher.AddDebugValue(parentInstance, propertyExpression, step);
	}

	public static void AddDebugValue<TParent, TType>(object parentInstance, System.Linq.Expressions.Expression<System.Func<TParent, TType>> propertyExpression) where TType : struct
	{
		AddDebugValue(parentInstance, propertyExpression, 1.0f);
	}
}
