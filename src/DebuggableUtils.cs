using UnityEngine;

namespace Vellatix {
	public static class DebuggableUtils {
		/// <summary>
		/// Written only when the object's debug settings ask for logs; warnings and errors always are.
		/// </summary>
		public static void Log(this IDebuggable debuggable, object message) {
			if (debuggable.debugSettings.log) {
				Debug.Log(message);
			}
		}

		public static void LogWarning(this IDebuggable debuggable, object message, Object context = null) {
			Debug.LogWarning(message, context);
		}

		public static void LogError(this IDebuggable debuggable, object message) {
			Debug.LogError(message);
		}
	}
}
