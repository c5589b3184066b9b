/*
 * References closed generic types of the delegate converters and common Action and Func
 * signatures. IL2CPP compiles ahead of time and emits code only for the generic instantiations it
 * finds referenced, so listing them here makes sure these instantiations are generated.
 */
using System;

public class il2cpp_extra_types
{
	/// <summary>
	/// Only the presence of these typeof references matters. A new value type bound through the
	/// converters needs its converter and delegate entries added here.
	/// </summary>
	Type[] _types = new Type[]
	{
		typeof(Vellatix.EventDelegateBase.EventDelegateConverter<int>),
		typeof(Vellatix.MessageDelegateBase.DelegateConverter<int>),
		typeof(Vellatix.MemberDelegateBase.ValueConverter<bool>),
		typeof(Vellatix.MemberDelegateBase.ValueConverter<int>),
		typeof(Vellatix.MemberDelegateBase.ValueConverter<float>),
		typeof(Vellatix.MemberDelegateBase.ValueConverter<TimeSpan>),
		typeof(Vellatix.MemberDelegateBase.ValueConverter<UnityEngine.Color>),
		typeof(Vellatix.MemberDelegateBase.ValueConverter<UnityEngine.Vector3>),
		typeof(Vellatix.MemberDelegateBase.ValueConverter<UnityEngine.Vector2>),
		typeof(Vellatix.PropertyDelegateBase.PropertyDelegateConverter<bool>),
		typeof(Vellatix.PropertyDelegateBase.PropertyDelegateConverter<int>),
		typeof(Vellatix.PropertyDelegateBase.PropertyDelegateConverter<float>),
		typeof(Vellatix.PropertyDelegateBase.PropertyDelegateConverter<TimeSpan>),
		typeof(Vellatix.PropertyDelegateBase.PropertyDelegateConverter<UnityEngine.Color>),
		typeof(Vellatix.PropertyDelegateBase.PropertyDelegateConverter<UnityEngine.Vector3>),
		typeof(Vellatix.PropertyDelegateBase.PropertyDelegateConverter<UnityEngine.Vector2>),
		typeof(Action<Action<int>>),
		typeof(Action<bool>),
		typeof(Action<int>),
		typeof(Action<float>),
		typeof(Action<UnityEngine.Color>),
		typeof(Action<UnityEngine.Vector3>),
		typeof(Func<bool>),
		typeof(Func<int>),
		typeof(Func<float>),
		typeof(Func<TimeSpan>),
		typeof(Func<UnityEngine.Color>),
		typeof(Func<UnityEngine.Vector3>),
		typeof(Func<UnityEngine.Vector2>)
	};
}
