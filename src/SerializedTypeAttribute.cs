/*
 * Field attribute holding options for a serialized type: includeInvisiable, excludeStatic and
 * canBeUndefined flags, plus baseTypes, which is empty or the one type given.
 */
using System;
using UnityEngine;

namespace Vellatix
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializedTypeAttribute : PropertyAttribute
	{
		public bool includeInvisiable { get; set; }

		public bool excludeStatic { get; set; }

		public Type[] baseTypes { get; set; }

		public bool canBeUndefined;

		public SerializedTypeAttribute()
		{
			baseTypes = ArrayUtils.EmptyArray<Type>();
		}

		public SerializedTypeAttribute(Type baseType)
		{
			baseTypes = new[] { baseType };
		}
	}
}
