/*
 * Binds a public instance method, looked up by name and parameter count, to a delegate that is
 * called with boxed object arguments. Initialize clears state, records the argument count and
 * resolves method and target through TryGetMemberInfo. TryCreateMessage then binds the delegate.
 * Parameterless methods returning void or a class bind directly as Action or Func<object>. Any
 * other method with at most four parameters is wrapped by a DelegateConverter so that it takes and
 * returns object. The Invoke overloads cast the stored delegate back to that object-based shape,
 * so the argument count given to Initialize must match the overload used.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Vellatix
{
	public abstract class MessageDelegateBase : MemberDelegateBase
	{
		/// <summary>
		/// Create* binds a strongly typed delegate to the method. Convert* wraps that delegate in
		/// one whose parameters and result are object, so Invoke can call it without knowing the
		/// types.
		/// </summary>
		public interface IDelegateConverter
		{
			Delegate CreateAction(MethodInfo methodInfo, object target);

			Delegate CreateFunc(MethodInfo methodInfo, object target);

			Delegate ConvertAction(Delegate del);

			Delegate ConvertFunc(Delegate del);
		}

		/// <summary>
		/// Converter for parameterless methods whose return is a value type. For void returns
		/// ConvertAction returns the Action unchanged, because there are no arguments to convert.
		/// </summary>
		public class DelegateConverter<TResult> : IDelegateConverter
		{
			public Delegate CreateAction(MethodInfo methodInfo, object target)
			{
				return ReflectionUtils.CreateDelegate<Action>(methodInfo, target, false);
			}

			public Delegate CreateFunc(MethodInfo methodInfo, object target)
			{
				return ReflectionUtils.CreateDelegate<Func<TResult>>(methodInfo, target, false);
			}

			public Delegate ConvertFunc(Delegate del)
			{
				// Func<int> is not variant to Func<object> because variance does not apply to
				// value types, so the call goes through this lambda; an int result of 5 comes back
				// as a boxed 5.
				Func<object> customFunction = () => ((Func<TResult>)del)();
				return customFunction;
			}

			public Delegate ConvertAction(Delegate del)
			{
				return (Action)del;
			}
		}

		/// <summary>
		/// Each object argument is passed through ValueConverter&lt;T1&gt;.Convert to get the T1
		/// that the typed delegate needs. TResult is object for void or class returns, as set by
		/// GetConverterType.
		/// </summary>
		public class DelegateConverter<T1, TResult> : IDelegateConverter
		{
			public Delegate CreateAction(MethodInfo methodInfo, object target)
			{
				return ReflectionUtils.CreateDelegate<Action<T1>>(methodInfo, target, false);
			}

			public Delegate CreateFunc(MethodInfo methodInfo, object target)
			{
				return ReflectionUtils.CreateDelegate<Func<T1, TResult>>(methodInfo, target, false);
			}

			public Delegate ConvertFunc(Delegate del)
			{
				Func<object, object> customFunction = (arg1) => ((Func<T1, TResult>)del)(ValueConverter<T1>.Convert(arg1));
				return customFunction;
			}

			public Delegate ConvertAction(Delegate del)
			{
				Action<object> customFunction = (arg1) => ((Action<T1>)del)(ValueConverter<T1>.Convert(arg1));
				return customFunction;
			}
		}

		public class DelegateConverter<T1, T2, TResult> : IDelegateConverter
		{
			public Delegate CreateAction(MethodInfo methodInfo, object target)
			{
				return ReflectionUtils.CreateDelegate<Action<T1, T2>>(methodInfo, target, false);
			}

			public Delegate CreateFunc(MethodInfo methodInfo, object target)
			{
				return ReflectionUtils.CreateDelegate<Func<T1, T2, TResult>>(methodInfo, target, false);
			}

			public Delegate ConvertFunc(Delegate del)
			{
				Func<object, object, object> customFunction = (arg1, arg2) => ((Func<T1, T2, TResult>)del)(
					ValueConverter<T1>.Convert(arg1),
					ValueConverter<T2>.Convert(arg2));
				return customFunction;
			}

			public Delegate ConvertAction(Delegate del)
			{
				Action<object, object> customFunction = (arg1, arg2) => ((Action<T1, T2>)del)(
					ValueConverter<T1>.Convert(arg1),
					ValueConverter<T2>.Convert(arg2));
				return customFunction;
			}
		}

		public class DelegateConverter<T1, T2, T3, TResult> : IDelegateConverter
		{
			public Delegate CreateAction(MethodInfo methodInfo, object target)
			{
				return ReflectionUtils.CreateDelegate<Action<T1, T2, T3>>(methodInfo, target, false);
			}

			public Delegate CreateFunc(MethodInfo methodInfo, object target)
			{
				return ReflectionUtils.CreateDelegate<Func<T1, T2, T3, TResult>>(methodInfo, target, false);
			}

			public Delegate ConvertFunc(Delegate del)
			{
				Func<object, object, object, object> customFunction = (arg1, arg2, arg3) => ((Func<T1, T2, T3, TResult>)del)(
					ValueConverter<T1>.Convert(arg1),
					ValueConverter<T2>.Convert(arg2),
					ValueConverter<T3>.Convert(arg3));
				return customFunction;
			}

			public Delegate ConvertAction(Delegate del)
			{
				Action<object, object, object> customFunction = (arg1, arg2, arg3) => ((Action<T1, T2, T3>)del)(
					ValueConverter<T1>.Convert(arg1),
					ValueConverter<T2>.Convert(arg2),
					ValueConverter<T3>.Convert(arg3));
				return customFunction;
			}
		}

		public class DelegateConverter<T1, T2, T3, T4, TResult> : IDelegateConverter
		{
			public Delegate CreateAction(MethodInfo methodInfo, object target)
			{
				return ReflectionUtils.CreateDelegate<Action<T1, T2, T3, T4>>(methodInfo, target, false);
			}

			public Delegate CreateFunc(MethodInfo methodInfo, object target)
			{
				return ReflectionUtils.CreateDelegate<Func<T1, T2, T3, T4, TResult>>(methodInfo, target, false);
			}

			public Delegate ConvertFunc(Delegate del)
			{
				Func<object, object, object, object, object> customFunction = (arg1, arg2, arg3, arg4) => ((Func<T1, T2, T3, T4, TResult>)del)(
					ValueConverter<T1>.Convert(arg1),
					ValueConverter<T2>.Convert(arg2),
					ValueConverter<T3>.Convert(arg3),
					ValueConverter<T4>.Convert(arg4));
				return customFunction;
			}

			public Delegate ConvertAction(Delegate del)
			{
				Action<object, object, object, object> customFunction = (arg1, arg2, arg3, arg4) => ((Action<T1, T2, T3, T4>)del)(
					ValueConverter<T1>.Convert(arg1),
					ValueConverter<T2>.Convert(arg2),
					ValueConverter<T3>.Convert(arg3),
					ValueConverter<T4>.Convert(arg4));
				return customFunction;
			}
		}

		/// <summary>
		/// Indexed by parameter count: index 0 takes only TResult and index 4 takes four parameters
		/// plus TResult, so only methods with zero to four parameters get a converter.
		/// </summary>
		private static Type[] _converterTypes =
		{
			typeof (DelegateConverter<>),
			typeof (DelegateConverter<,>),
			typeof (DelegateConverter<,,>),
			typeof (DelegateConverter<,,,>),
			typeof (DelegateConverter<,,,,>),
		};

		[NonSerialized]
		private MethodInfo _methodInfo;

		[NonSerialized]
		private Delegate _messageDelegate;

		[NonSerialized]
		private bool _initialized;

		[NonSerialized]
		private bool _hasReturnValue;

		/// <summary>
		/// Argument count from the last Initialize call; it is null after Clear, so
		/// GetActualArgCount falls back to GetArgsCount.
		/// </summary>
		[NonSerialized]
		private int? _initArgCount;

		/// <summary>
		/// Keyed by a hash merged from type, method name and count. Null lookups are stored too, so
		/// a missing method is not searched for again.
		/// </summary>
		private Dictionary<int, MethodInfo> _methodsCache = new Dictionary<int, MethodInfo>();

		public bool isInitialized
		{
			get
			{
				return _initialized;
			}
		}

		/// <summary>
		/// True once a method was found, even if no delegate could be built; hasDelegate says
		/// whether the fast Invoke path exists.
		/// </summary>
		public bool canInvoke
		{
			get
			{
				return _methodInfo != null;
			}
		}

		public bool hasDelegate
		{
			get
			{
				return _messageDelegate != null;
			}
		}

		public bool hasReturnValue
		{
			get
			{
				return _hasReturnValue;
			}
		}

		/// <summary>
		/// Default parameter count used when Initialize is not given one.
		/// </summary>
		public abstract int GetArgsCount();

		public override MemberInfo GetMemberInfo(Type type, string memberName)
		{
			return GetMethodInfo(type, memberName, GetActualArgCount());
		}

		/// <summary>
		/// Yields the closed generic types that TryCreateMessage would build for this method. A
		/// parameterless void method yields nothing. A parameterless class return yields
		/// Func&lt;object&gt;. A parameterless value return yields Func&lt;T&gt; and
		/// DelegateConverter&lt;T&gt;. Otherwise it yields the converter plus one ValueConverter
		/// per parameter, or nothing beyond four parameters.
		/// </summary>
		public override IEnumerable<Type> GetGenericRuntimeTypes()
		{
			// Expects the member to resolve to a method.
			var methodInfo = (MethodInfo)GetMemberInfo();
			var parameters = methodInfo.GetParameters();
			var returnType = methodInfo.ReturnType;
			if (parameters.Length == 0)
			{
				if (returnType != typeof(void))
				{
					if (returnType.IsClass)
					{
						yield return typeof(Func<object>);
					}
					else
					{
						yield return typeof(System.Func<>).MakeGenericType(returnType);
						yield return GetConverterType(parameters, returnType);
					}
				}
			}
			else
			{
				var converterType = GetConverterType(parameters, returnType);
				if (converterType == null)
				{
					yield break;
				}

				yield return converterType;
				foreach (var parameter in parameters)
				{
					yield return typeof(ValueConverter<>).MakeGenericType(parameter.ParameterType);
				}
			}
		}

		public int GetActualArgCount()
		{
			return _initArgCount ?? GetArgsCount();
		}

		/// <summary>
		/// _hasReturnValue and _methodsCache are kept; Initialize recomputes _hasReturnValue once a
		/// method is found.
		/// </summary>
		public void Clear()
		{
			_methodInfo = null;
			_messageDelegate = null;
			_initialized = false;
			_initArgCount = null;
		}

		/// <summary>
		/// Only public instance methods are searched, and the first one with the name and exact
		/// parameter count wins. Overloads with the same count therefore resolve in the order
		/// GetMethods lists them.
		/// </summary>
		private MethodInfo FindMethodInfo(Type type, string methodName, int argsCount)
		{
			var methods = type.GetMethods(BindingFlags.Instance | BindingFlags.Public);
			return LinqReplacement.FirstOrDefault(methods,
				m => m.Name == methodName && m.GetParameters().Length == argsCount);
		}

		/// <summary>
		/// Example: a method (int, string) returning bool gives DelegateConverter&lt;int, string,
		/// bool&gt;. The same method returning string or void gives DelegateConverter&lt;int,
		/// string, object&gt;. Five or more parameters give null.
		/// </summary>
		private static Type GetConverterType(ParameterInfo[] parameters, Type returnType)
		{
			if (parameters.Length >= _converterTypes.Length)
			{
				return null;
			}

			var genericTypeDef = _converterTypes[parameters.Length];
			var types = new Type[parameters.Length + 1];
			for (var i = 0; i < parameters.Length; i++)
			{
				types[i] = parameters[i].ParameterType;
			}

			// Void also maps to object; TResult is unused then, because only the Action path runs.
			if (returnType.IsClass || returnType == typeof(void))
			{
				returnType = typeof(object); // Can cast to any class.
			}

			types[types.Length - 1] = returnType;

			return genericTypeDef.MakeGenericType(types);
		}

		private MethodInfo GetMethodInfo(Type type, string methodName, int argsCount)
		{
			int hash = type.GetHashCode().MergeHashcode(methodName).MergeHashcode(argsCount);
			MethodInfo method;
			if (!_methodsCache.TryGetValue(hash, out method))
			{
				method = FindMethodInfo(type, methodName, argsCount);
				_methodsCache.Add(hash, method);
			}

			return method;
		}

		public bool Initialize(bool log)
		{
			return Initialize(log, GetArgsCount());
		}

		public bool Initialize(int argCount)
		{
			return Initialize(true, argCount);
		}

		/// <summary>
		/// Clear comes first so a failed lookup leaves isInitialized false. argCount is stored
		/// before the lookup so that GetActualArgCount, which GetMemberInfo uses, returns it.
		/// </summary>
		public bool Initialize(bool log, int argCount)
		{
			Clear();
			_initArgCount = argCount;
			object target;
			if (!TryGetMemberInfo(out _methodInfo, out target, log))
			{
				return false;
			}
			_hasReturnValue = _methodInfo.ReturnType != typeof(void);
			// isInitialized becomes true even if no delegate was built; hasDelegate reports that
			// case.
			TryCreateMessage(_methodInfo, target, out _messageDelegate);
			_initialized = true;
			return true;
		}

		/// <summary>
		/// Example: void Foo() binds as Action, string Name() as Func&lt;object&gt;, int Count()
		/// through DelegateConverter&lt;int&gt;, and void Set(float) as Action&lt;float&gt; wrapped
		/// into Action&lt;object&gt;.
		/// </summary>
		private static bool TryCreateMessage(MethodInfo methodInfo, object target, out Delegate del)
		{
			del = null;
			var returnType = methodInfo.ReturnType;
			var hasReturnValue = returnType != typeof(void);
			var parameters = methodInfo.GetParameters();
			if (parameters.Length == 0)
			{
				if (!hasReturnValue)
				{
					del = ReflectionUtils.CreateDelegate<Action>(methodInfo, target, false);
					return del != null;
				}

				// A parameterless value-type return falls through to DelegateConverter<T>, which
				// boxes the result.
				if (returnType.IsClass)
				{
					del = ReflectionUtils.CreateDelegate<Func<object>>(methodInfo, target, false);
					return del != null;
				}
			}

			if (parameters.Length > _converterTypes.Length)
			{
				return false;
			}

			var converterType = GetConverterType(parameters, returnType);
			if (converterType == null)
			{
				return false;
			}

			// The closed converter type is created by reflection, and every DelegateConverter
			// implements IDelegateConverter.
			var converter = (IDelegateConverter)Activator.CreateInstance(converterType);
			if (!hasReturnValue)
			{
				del = converter.CreateAction(methodInfo, target);
				if (del != null)
				{
					del = converter.ConvertAction(del);
				}
			}
			else
			{
				del = converter.CreateFunc(methodInfo, target);
				if (del != null)
				{
					del = converter.ConvertFunc(del);
				}
			}
			return del != null;
		}

		/// <summary>
		/// The cast must match the delegate's shape. A delegate built for one parameter is
		/// Action&lt;object&gt; or Func&lt;object, object&gt;, and calling this overload on it
		/// throws InvalidCastException.
		/// </summary>
		public object Invoke()
		{
			if (_hasReturnValue)
			{
				return ((Func<object>)_messageDelegate)();
			}

			((Action)_messageDelegate)();
			return null;
		}

		public object Invoke(object arg1)
		{
			if (_hasReturnValue)
			{
				return ((Func<object, object>)_messageDelegate)(arg1);
			}

			((Action<object>)_messageDelegate)(arg1);
			return null;
		}

		public object Invoke(object arg1, object arg2)
		{
			if (_hasReturnValue)
			{
				return ((Func<object, object, object>)_messageDelegate)(arg1, arg2);
			}

			((Action<object, object>)_messageDelegate)(arg1, arg2);
			return null;
		}

		public object Invoke(object arg1, object arg2, object arg3)
		{
			if (_hasReturnValue)
			{
				return ((Func<object, object, object, object>)_messageDelegate)(arg1, arg2, arg3);
			}

			((Action<object, object, object>)_messageDelegate)(arg1, arg2, arg3);
			return null;
		}

		public object Invoke(object arg1, object arg2, object arg3, object arg4)
		{
			if (_hasReturnValue)
			{
				return ((Func<object, object, object, object, object>)_messageDelegate)(arg1, arg2, arg3, arg4);
			}

			((Action<object, object, object, object>)_messageDelegate)(arg1, arg2, arg3, arg4);
			return null;
		}

		/// <summary>
		/// Zero to four arguments use the delegate path. More arguments call the method through
		/// reflection on GetTarget(), since no delegate exists for such methods.
		/// </summary>
		public object InvokeArgs(params object[] args)
		{
			switch (args.Length)
			{
				case 0:
					return Invoke();
				case 1:
					return Invoke(args[0]);
				case 2:
					return Invoke(args[0], args[1]);
				case 3:
					return Invoke(args[0], args[1], args[2]);
				case 4:
					return Invoke(args[0], args[1], args[2], args[3]);
			}

			return _methodInfo.Invoke(GetTarget(), args);
		}
	}
}
