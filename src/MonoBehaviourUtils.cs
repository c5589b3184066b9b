using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Vellatix {
	public static class MonoBehaviourUtils {
		/// <summary>
		/// True when self is or becomes the global instance, which then survives scene loads. False
		/// when another one already holds it.
		/// </summary>
		public static bool CheckGlobalInstance<T>(T self, ref T instance) where T : MonoBehaviour {
			if (instance != null && instance != self) {
				return false;
			}
			instance = self;
			Object.DontDestroyOnLoad(self.gameObject);
			return true;
		}

		/// <summary>
		/// Runs action on owner after the given seconds.
		/// </summary>
		public static Coroutine WaitTime(MonoBehaviour owner, float seconds, Action action) {
			return owner.StartCoroutine(C_WaitTime(seconds, action));
		}

		private static IEnumerator C_WaitTime(float seconds, Action action) {
			yield return new WaitForSeconds(seconds);
			action.SafeInvoke();
		}

		/// <summary>
		/// Waits on owner while condition holds, then runs onFinish.
		/// </summary>
		public static Coroutine WaitWhile<T>(this T owner, Func<T, bool> condition, Action onFinish = null) where T : MonoBehaviour {
			return owner.StartCoroutine(C_WaitWhile(owner, condition, onFinish));
		}

		private static IEnumerator C_WaitWhile<T>(T owner, Func<T, bool> condition, Action onFinish) {
			while (condition(owner)) {
				yield return null;
			}
			onFinish.SafeInvoke();
		}

		/// <summary>
		/// Starts routine(arg) by its method name, so StopCoroutine with the same routine stops it.
		/// </summary>
		public static Coroutine StartCoroutine<T>(this MonoBehaviour owner, Func<T, IEnumerator> routine, T arg) {
			return owner.StartCoroutine(routine.Method.Name, arg);
		}

		public static void StopCoroutine<T>(this MonoBehaviour owner, Func<T, IEnumerator> routine) {
			owner.StopCoroutine(routine.Method.Name);
		}
	}
}
