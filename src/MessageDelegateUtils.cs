/*
 * Extension methods that invoke each message in an array in turn. A message that is not yet
 * initialized is first initialized for zero arguments, or for one argument when a value is passed.
 */
namespace Vellatix
{
	public static class MessageDelegateUtils
	{
		public static void Invoke<T>(this T[] messages)
			where T : MessageDelegateBase
		{
			for (var i = 0; i < messages.Length; i++)
			{
				Invoke(messages[i]);
			}
		}

		public static void Invoke<T>(this T[] messages, object value)
			where T : MessageDelegateBase
		{
			for (var i = 0; i < messages.Length; i++)
			{
				Invoke(messages[i], value);
			}
		}

		private static void Invoke(MessageDelegateBase message)
		{
			InvokeUnsafe(message);
		}

		private static void InvokeUnsafe(MessageDelegateBase message)
		{
			if (!message.isInitialized)
			{
				message.Initialize(0);
			}

			message.Invoke();
		}

		private static void Invoke(MessageDelegateBase message, object value)
		{
			InvokeUnsafe(message, value);
		}

		private static void InvokeUnsafe(MessageDelegateBase message, object value)
		{
			if (!message.isInitialized)
			{
				message.Initialize(1);
			}

			// The value goes through Invoke(object), so the message must have been built for one
			// parameter.
			message.Invoke(value);
		}
	}
}
