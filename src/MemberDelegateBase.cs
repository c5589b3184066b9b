using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// Names a member of a target by string; subclasses say where the target and name come from and
	/// how the member is looked up.
	/// </summary>
	[Serializable]
	public abstract class MemberDelegateBase
	{
		/// <summary>
		/// Turns a boxed value into T: null gives default, numbers and enums are converted.
		/// </summary>
		public static class ValueConverter<T>
		{
			public static T Convert(object value)
			{
				if (value == null)
				{
					return default(T);
				}

				if (value is T)
				{
					return (T)value;
				}

				if (typeof(T).IsEnum)
				{
					return (T)Enum.ToObject(typeof(T), value);
				}

				return (T)System.Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
			}
		}

		public virtual bool targetCanBeNull
		{
			get
			{
				return false;
			}
		}

		public abstract object GetTarget();

		public abstract string GetMemberName();

		public virtual Type GetTargetType()
		{
			var target = GetTarget();
			return target.IsNull() ? null : target.GetType();
		}

		public abstract MemberInfo GetMemberInfo(Type type, string memberName);

		public MemberInfo GetMemberInfo()
		{
			return GetMemberInfo(GetTargetType(), GetMemberName());
		}

		public abstract IEnumerable<Type> GetGenericRuntimeTypes();

		protected bool TryGetMemberInfo<TMember>(out TMember member, out object target, bool log)
			where TMember : MemberInfo
		{
			member = null;
			target = GetTarget();
			var type = GetTargetType();
			string error = null;
			if (target.IsNull() && !targetCanBeNull)
			{
				error = "no target";
			}
			else if (type == null)
			{
				error = "no target type";
			}
			else if ((member = GetMemberInfo(type, GetMemberName()) as TMember) == null)
			{
				error = "no " + typeof(TMember).Name;
			}

			if (error != null && log)
			{
				Debug.LogErrorFormat("{0}: {1} for {2}.{3}", GetType().Name, error, type, GetMemberName());
			}
			return error == null;
		}
	}
}
