/*
 * Describes the parameter types and return type expected of a message field. Missing or null
 * entries become object, and the count constructor yields that many object parameters.
 */
using System;

namespace Vellatix
{
	public class MessageDelegateSettingsAttribute : Attribute
	{
		public readonly Type[] parameters;
		public Type returnType;

		public MessageDelegateSettingsAttribute(params Type[] args)
		{
			if (args == null || args.Length == 0)
			{
				parameters = ArrayUtils.EmptyArray<Type>();
			}
			else
			{
				parameters = args.SelectArray(t => t ?? typeof(object));
			}
		}

		public MessageDelegateSettingsAttribute(int argsCount)
			: this(new Type[argsCount])
		{
		}

		public MessageDelegateSettingsAttribute()
			: this(0)
		{
		}

		public int parametersCount
		{
			get
			{
				return parameters.Length;
			}
		}
	}
}
