/*
 * Extension methods that initialize a property delegate for T on first use and then read or write
 * it. Get and Set log on failure and call through anyway. GetOrDefault, TryGet and TrySet stay
 * silent and check readability or writability first.
 */
namespace Vellatix
{
	public static class PropertyDelegateUtils
	{
		private static bool CheckInitialization<T>(PropertyDelegateBase property, bool log)
		{
			// Once error is set, no retry happens until Clear. An already initialized delegate is
			// used as is, whatever T it was built for.
			return !property.error && (property.isInitialized || property.Initialize<T>(log));
		}

		public static T Get<T>(this PropertyDelegateBase property)
		{
			CheckInitialization<T>(property, true);
			return property.GetValue<T>();
		}

		public static T GetOrDefault<T>(this PropertyDelegateBase property, T defaultValue = default(T))
		{
			return !CheckInitialization<T>(property, false) || !property.canRead ? defaultValue : property.GetValue<T>();
		}

		public static void Set<T>(this PropertyDelegateBase property, T value)
		{
			CheckInitialization<T>(property, true);
			property.SetValue(value);
		}

		public static bool TryGet<T>(this PropertyDelegateBase property, out T value, T defaultValue = default(T))
		{
			value = defaultValue;
			if (CheckInitialization<T>(property, false) && property.canRead)
			{
				value = property.GetValue<T>();
				return true;
			}

			return false;
		}

		public static bool TrySet<T>(this PropertyDelegateBase property, T value)
		{
			if (CheckInitialization<T>(property, false) && property.canWrite)
			{
				property.SetValue(value);
				return true;
			}

			return false;
		}
	}
}
