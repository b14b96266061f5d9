/*
 * Reads and writes one field or property of an object through reflection, so a debug panel can
 * edit it by name. The object is held by a WeakReference, so watching it does not keep it alive;
 * once it is collected, Value reads null and writes are ignored.
 */
using System;
using UnityEngine;
using System.Linq.Expressions;
using System.Reflection;

public class DebugPointer {

	private WeakReference _parentInstance;
	private PropertyInfo   _propInfo;
	private FieldInfo	   _fieldInfo;
	public bool IsAlive
	{
		get
		{
			if(_parentInstance == null || _parentInstance.IsAlive == false)
			{
				return false;
			}
			
			return true;
		}
	}
	public string ValueName { get; private set; }

	public Type ValueType { get; private set; }

	public void InitValue<TParent, TType>(object parentInstance, System.Linq.Expressions.Expression<System.Func<TParent, TType>> propertyExpression) where TType : struct
	{
		_parentInstance = new WeakReference(parentInstance);
		// The lambda body must be a plain member access such as x => x.speed, or this cast throws;
		// one of the two infos then stays null.
		_propInfo = ((MemberExpression)propertyExpression.Body).Member as PropertyInfo;
		_fieldInfo = ((MemberExpression)propertyExpression.Body).Member as FieldInfo;

		ValueName = ((MemberExpression)propertyExpression.Body).Member.Name;
		ValueType = typeof(TType);
	}

	public object Value
	{
		get
		{
			if(IsAlive == false)
			{
				return null;
			}

			if(_fieldInfo != null)
			{
				return _fieldInfo.GetValue(_parentInstance.Target);
			}else
			{
				return _propInfo.GetValue(_parentInstance.Target, null);
			}
		}

		set
		{
			if(IsAlive == false)
			{
				return;
			}
			
			if(_fieldInfo != null)
			{
				_fieldInfo.SetValue(_parentInstance.Target, value);
			}else
			{
				_propInfo.SetValue(_parentInstance.Target, value, null);
			}
		}
	}

}
