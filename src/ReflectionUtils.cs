using System;
using System.Reflection;

namespace Vellatix
{
	public static class ReflectionUtils
	{
		/// <summary>
		/// Binds the method to the target as a T; with throwOnBindFailure false a mismatch gives null.
		/// </summary>
		public static T CreateDelegate<T>(MethodInfo method, object target, bool throwOnBindFailure)
			where T : class
		{
			return Delegate.CreateDelegate(typeof(T), target, method, throwOnBindFailure) as T;
		}

		/// <summary>
		/// Public instance or static property, the most derived declaration first.
		/// </summary>
		public static PropertyInfo FindPropertyInfo(Type type, string name)
		{
			for (; type != null; type = type.BaseType)
			{
				var property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly);
				if (property != null)
				{
					return property;
				}
			}

			return null;
		}

		public static bool CanConvert(this Type from, Type to)
		{
			return to.IsAssignableFrom(from);
		}
	}
}
