/*
 * Builds getter and setter delegates for a property that read and write values as a requested type
 * T. Initialize<T> resolves property and target, fetches or fills a static DelegateCache keyed by
 * property and T, then binds the accessors to the target. A property whose type equals T binds
 * directly as Func<T> or Action<T>; for reading, a reference type convertible to T also binds
 * directly. Other properties bind with their own type and are wrapped by a
 * PropertyDelegateConverter that converts through ValueConverter. GetValue and SetValue cast to
 * Func<T> and Action<T>, so they need the same T as Initialize.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Vellatix
{
	public abstract class PropertyDelegateBase : MemberDelegateBase
	{
		public abstract class PropertyDelegateConverter
		{
			public abstract Func<T> CreateGetter<T>(Delegate del);

			public abstract Action<T> CreateSetter<T>(Delegate del);
		}

		/// <summary>
		/// Example: an int property initialized for T = string reads through Func&lt;int&gt; and
		/// passes each int to ValueConverter&lt;string&gt;.Convert.
		/// </summary>
		public class PropertyDelegateConverter<TSource> : PropertyDelegateConverter
		{
			public override Func<T> CreateGetter<T>(Delegate del)
			{
				Func<TSource> source = (Func<TSource>)del;
				return () => ValueConverter<T>.Convert(source());
			}

			public override Action<T> CreateSetter<T>(Delegate del)
			{
				Action<TSource> source = (Action<TSource>)del;
				return (v) => source(ValueConverter<TSource>.Convert(v));
			}
		}

		/// <summary>
		/// Holds the target-independent part of a binding, so each Initialize only has to call
		/// Delegate.CreateDelegate with its own target.
		/// </summary>
		private class DelegateCache
		{
			public PropertyInfo propertyInfo;
			public Type convertType;

			public Type getterType;
			public MethodInfo getterMethod;
			public PropertyDelegateConverter getterConverter;

			public Type setterType;
			public MethodInfo setterMethod;
			public PropertyDelegateConverter setterConverter;
		}

		/// <summary>
		/// Shared by all instances and keyed by a hash merged from the PropertyInfo and T.
		/// </summary>
		private static Dictionary<int, DelegateCache> _delegatesCache = new Dictionary<int, DelegateCache>(500);

		[NonSerialized]
		private Delegate _getter;

		[NonSerialized]
		private Delegate _setter;

		[NonSerialized]
		private bool _initialized;

		[NonSerialized]
		private bool _error;

		public bool isInitialized
		{
			get
			{
				return _initialized;
			}
		}

		public bool error
		{
			get
			{
				return _error;
			}
		}

		public bool canRead
		{
			get
			{
				return _getter != null;
			}
		}

		public bool canWrite
		{
			get
			{
				return _setter != null;
			}
		}

		public virtual bool canCheckTargetInEditor
		{
			get
			{
				return true;
			}
		}

		public override MemberInfo GetMemberInfo(Type type, string memberName)
		{
			return ReflectionUtils.FindPropertyInfo(type, memberName);
		}

		public override IEnumerable<Type> GetGenericRuntimeTypes()
		{
			var propertyInfo = (PropertyInfo)GetMemberInfo();
			var propertyType = propertyInfo.PropertyType;
			if (propertyInfo.CanRead)
			{
				yield return typeof(Func<>).MakeGenericType(propertyType);
			}
			if (propertyInfo.CanWrite)
			{
				yield return typeof(Action<>).MakeGenericType(propertyType);
			}
			yield return typeof(PropertyDelegateConverter<>).MakeGenericType(propertyType);
			yield return typeof(ValueConverter<>).MakeGenericType(propertyType);
		}

		/// <summary>
		/// Also resets _error, so a later Initialize can retry.
		/// </summary>
		public void Clear()
		{
			_getter = null;
			_setter = null;
			_initialized = false;
			_error = false;
		}

		public bool Initialize<T>()
		{
			return Initialize<T>(true);
		}

		public bool Initialize<T>(bool log)
		{
			Clear();
			object target;
			PropertyInfo member;
			if (!TryGetMemberInfo(out member, out target, log))
			{
				// With _error set, PropertyDelegateUtils stops trying to initialize this delegate.
				_error = true;
				return false;
			}
			var cache = GetOrCreateDelegateCache<T>(member);
			// A missing accessor leaves its delegate null, and initialization still succeeds;
			// canRead and canWrite reflect the result.
			TryCreateGetter<T>(cache, target, out _getter);
			TryCreateSetter<T>(cache, target, out _setter);
			_initialized = true;
			return true;
		}

		private static DelegateCache GetOrCreateDelegateCache<T>(PropertyInfo propertyInfo)
		{
			var convertType = typeof(T);
			var hash = propertyInfo.GetHashCode().MergeHashcode(convertType);
			DelegateCache cache;
			if (!_delegatesCache.TryGetValue(hash, out cache))
			{
				cache = new DelegateCache()
				{
					propertyInfo = propertyInfo,
					convertType = convertType,
				};
				_delegatesCache.Add(hash, cache);
				// A null PropertyInfo is cached with no accessors.
				if (cache.propertyInfo != null)
				{
					InitializeGetter<T>(cache);
					InitializeSetter<T>(cache);
				}
			}
			return cache;
		}

		private static PropertyInfo GetPropertyInfo(Type type, string name)
		{
			for (; type != null && type != typeof(object); type = type.BaseType)
			{
				var property = type.GetProperty(name);
				if (property != null)
				{
					return property;
				}
			}

			return null;
		}

		private static bool InitializeGetter<T>(DelegateCache cache)
		{
			var property = cache.propertyInfo;
			if (!property.CanRead)
			{
				return false;
			}
			cache.getterMethod = property.GetGetMethod();
			if (cache.getterMethod == null)
			{
				return false;
			}
			var type = property.PropertyType;
			var convertType = typeof(T);
			// Func<T> is covariant for reference types, so a string property read as object binds
			// directly as Func<object>. A value-type property needs an exact match, otherwise it
			// goes through the converter.
			if (type == convertType || (!type.IsValueType && ReflectionUtils.CanConvert(type, convertType)))
			{
				cache.getterType = typeof(Func<T>);
			}
			else
			{
				cache.getterConverter = CreateConverter(cache);
				cache.getterType = typeof(Func<>).MakeGenericType(type);
			}
			return true;
		}

		private static bool TryCreateGetter<T>(DelegateCache cache, object target, out Delegate getter)
		{
			getter = null;
			var methodInfo = cache.getterMethod;
			var delType = cache.getterType;
			if (methodInfo == null || delType == null)
			{
				return false;
			}
			// throwOnBindFailure is true, so a target that does not fit the accessor throws here
			// rather than yielding null.
			getter = Delegate.CreateDelegate(delType, target, methodInfo, true);
			if (cache.getterConverter != null)
			{
				getter = cache.getterConverter.CreateGetter<T>(getter);
			}
			return getter != null;
		}

		private static bool InitializeSetter<T>(DelegateCache cache)
		{
			var property = cache.propertyInfo;
			if (!property.CanWrite)
			{
				return false;
			}
			cache.setterMethod = property.GetSetMethod();
			if (cache.setterMethod == null)
			{
				return false;
			}
			var type = property.PropertyType;
			var convertType = typeof(T);
			// Only an exact match binds directly; any other T, such as object written into a
			// string property, is converted with ValueConverter of the property type.
			if (type == convertType)
			{
				cache.setterType = typeof(Action<T>);
			}
			else
			{
				cache.setterConverter = CreateConverter(cache);
				cache.setterType = typeof(Action<>).MakeGenericType(type);
			}
			return true;
		}

		private static bool TryCreateSetter<T>(DelegateCache cache, object target, out Delegate setter)
		{
			setter = null;
			var methodInfo = cache.setterMethod;
			var delType = cache.setterType;
			if (methodInfo == null || delType == null)
			{
				return false;
			}
			setter = Delegate.CreateDelegate(delType, target, methodInfo, true);
			if (cache.setterConverter != null)
			{
				setter = cache.setterConverter.CreateSetter<T>(setter);
			}
			return setter != null;
		}

		private static PropertyDelegateConverter CreateConverter(DelegateCache cache)
		{
			var sourceType = cache.propertyInfo.PropertyType;
			var converterType = typeof(PropertyDelegateConverter<>).MakeGenericType(sourceType);
			return (PropertyDelegateConverter)Activator.CreateInstance(converterType);
		}

		/// <summary>
		/// Needs a readable property and the T used in Initialize; otherwise invoking the null
		/// delegate or the cast throws.
		/// </summary>
		public T GetValue<T>()
		{
			return ((Func<T>)_getter)();
		}

		public void SetValue<T>(T value)
		{
			((Action<T>)_setter)(value);
		}

		/// <summary>
		/// Checks only canRead, not whether Initialize ran or which T it used.
		/// </summary>
		public bool TryGetValue<T>(out T value, T defaultValue = default(T))
		{
			value = defaultValue;
			if (!canRead)
			{
				return false;
			}
			value = GetValue<T>();
			return true;
		}

		public bool TrySetValue<T>(T value)
		{
			if (!canWrite)
			{
				return false;
			}
			SetValue(value);
			return true;
		}
	}
}
