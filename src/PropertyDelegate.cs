/*
 * Serializable reference to a property, either on an instance target or as a static member of a
 * type stored by full name. Instances made through Create hold the raw target or Type at runtime,
 * and these take precedence over the serialized fields.
 */
using System;
using UnityEngine;

namespace Vellatix
{
	[Serializable]
	public class PropertyDelegate : PropertyDelegateBase
	{
		[SerializeField]
		private bool _staticMember;

		[SerializeField]
		private string _typeFullName;

		[SerializeField]
		private UnityEngine.Object _target;

		[SerializeField]
		private string _propertyName;

		[NonSerialized]
		private object _runtimeTarget;

		[NonSerialized]
		private Type _runtimeType;

		public override bool targetCanBeNull
		{
			get
			{
				return _staticMember;
			}
		}

		public override object GetTarget()
		{
			if (_staticMember)
			{
				return null;
			}

			// Create stores any target here, but _target keeps it only when it is a
			// UnityEngine.Object, so the runtime field is checked first.
			return _runtimeTarget ?? _target;
		}

		public override string GetMemberName()
		{
			return _propertyName;
		}

		public override Type GetTargetType()
		{
			if (_staticMember)
			{
				// When no runtime Type was supplied, such as after deserialization, Type.GetType
				// resolves the stored full name.
				return _runtimeType ?? Type.GetType(_typeFullName);
			}

			return base.GetTargetType();
		}

		public static PropertyDelegate Create(object target, string property)
		{
			var d = new PropertyDelegate();
			d._runtimeTarget = target;
			d._target = target as UnityEngine.Object;
			d._propertyName = property;
			return d;
		}

		public static PropertyDelegate Create(Type type, string property)
		{
			var d = new PropertyDelegate();
			d._staticMember = true;
			d._runtimeType = type;
			d._propertyName = property;
			return d;
		}
	}
}
