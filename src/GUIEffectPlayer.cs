/*
 * Plays the GUIEffect found on the same object over time using coroutines. The public entry points
 * choose a play mode: one C_Play pass, a repeated pass for loop or ping-pong, or, for the global
 * modes, a running clock mapped onto progress. The effect reference is fetched once, and starting
 * any play stops what was running before. Time comes from scaled, unscaled or real clocks and is
 * stepped at Update, LateUpdate or FixedUpdate, and finished listeners are told when a single pass
 * ends.
 */
using System;
using System.Collections;
using System.Threading;
using UnityEngine;

namespace Vellatix
{
	public class GUIEffectPlayer : MonoBehaviour
	{
		public event Action finished
		{
			// Subscribes without a lock by retrying the compare-exchange until no other thread has
			// swapped the delegate between the read and the write.
			add
			{
				Action current = this._finished;
				Action expected;
				do
				{
					expected = current;
					current = Interlocked.CompareExchange<Action>(ref this._finished, (Action)Delegate.Combine(expected, value), current);
				}
				while (current != expected);
			}
			remove
			{
				Action current = this._finished;
				Action expected;
				do
				{
					expected = current;
					current = Interlocked.CompareExchange<Action>(ref this._finished, (Action)Delegate.Remove(expected, value), current);
				}
				while (current != expected);
			}
		}

		/// <summary>
		/// Does its work at most once, so a GUIEffect added later is not picked up, and a null
		/// result stays cached.
		/// </summary>
		private void CheckInitialization()
		{
			if (this._initialized)
			{
				return;
			}
			this._effect = base.GetComponent<GUIEffect>();
			this._initialized = true;
		}

		private IEnumerator C_PingPong(bool forward)
		{
			for (;;)
			{
				yield return this.PlayEffect(forward);
				yield return this.PlayEffect(!forward);
			}
		}

		private IEnumerator C_Loop(bool forward)
		{
			for (;;)
			{
				yield return this.PlayEffect(forward);
				// C_Play resumes from the effect's current progress, so without this reset the
				// next forward pass would begin already at the end.
				this._effect.SetProgress(forward, 0f);
			}
		}

		public void PlayWithDirection(bool forward)
		{
			this.CheckInitialization();
			// Stops the earlier mode first, so its coroutine no longer drives the effect.
			this.StopEffect();
			switch (this.playMode)
			{
			case GUIEffectPlayer.PlayMode.Once:
				this.PlayEffect(forward);
				return;
			case GUIEffectPlayer.PlayMode.Loop:
				base.StartCoroutine(this.C_Loop(forward));
				return;
			case GUIEffectPlayer.PlayMode.PingPong:
				base.StartCoroutine(this.C_PingPong(forward));
				return;
			case GUIEffectPlayer.PlayMode.LoopGlobal:
				// The global modes use defaultTime as the length of one cycle.
				base.StartCoroutine(this.C_PlayGlobal(forward, false, this._effect, this._effect.defaultTime));
				return;
			case GUIEffectPlayer.PlayMode.PingPongGlobal:
				base.StartCoroutine(this.C_PlayGlobal(forward, true, this._effect, this._effect.defaultTime));
				return;
			default:
				Debug.LogWarning("Unknown play mode: " + this.playMode);
				return;
			}
		}

		private void InternalStop()
		{
			if (this._playing)
			{
				base.StopAllCoroutines();
				this._playing = false;
			}
		}

		public Coroutine PlayEffect(bool forward)
		{
			this.CheckInitialization();
			return this.PlayEffect(forward, this._effect.defaultTime);
		}

		public Coroutine PlayEffect(bool forward, float time)
		{
			this.CheckInitialization();
			this.InternalStop();
			// A zero or negative time jumps straight to the end and returns null, and finished is
			// not raised.
			if (time <= 0f)
			{
				this._effect.SetProgress(forward, 1f);
				return null;
			}
			return base.StartCoroutine(this.C_Play(forward, this._effect, time));
		}

		public float GetTimer()
		{
			// useRealtime takes precedence over both updateMode and useTimeScale.
			if (!this.useRealtime)
			{
				return GUIEffectPlayer.GetTimer(this.updateMode, !this.useTimeScale);
			}
			return Time.realtimeSinceStartup;
		}

		/// <summary>
		/// Resumes from the effect's current progress, mirrored for backward play. With progress
		/// 0.3, backward play starts at 0.7, and with a length of 2 it reaches 1 after 0.6 s,
		/// because each second adds 1/length.
		/// </summary>
		protected IEnumerator C_Play(bool forward, GUIEffect effect, float length)
		{
			this._playing = true;
            float startTime = GetTimer();
			float startEffectTime = effect.progress;
			if (!forward)
			{
				startEffectTime = 1f - startEffectTime;
			}
			float effectTime = startEffectTime;
			while (effectTime < 1f)
			{
                float currentTime = GetTimer();
				float deltaTime = currentTime - startTime;
				effectTime = Mathf.Clamp01(deltaTime / length + startEffectTime);
				effect.SetProgress(forward, effectTime);
				yield return GUIEffectPlayer.SkipFrame(this.updateMode);
			}
			effect.SetProgress(forward, 1f);
			// The flag is cleared before notifying, so a listener that calls PlayEffect does not
			// trigger StopAllCoroutines through InternalStop.
			this._playing = false;
			CommonUtils.SafeInvoke(this._finished);
			yield break;
		}

		private IEnumerator C_PlayGlobal(bool forward, bool pingPong, GUIEffect effect, float length)
		{
			this._playing = true;
			for (;;)
			{
				// A non-positive length pins progress at 0 instead of dividing by zero.
				float effectTime = (!(length > 0f)) ? 0f : (this.GetGlobalEffectTime(pingPong, length) / length);
				effect.SetProgress(forward, effectTime);
				yield return GUIEffectPlayer.SkipFrame(this.updateMode);
			}
		}

		/// <summary>
		/// Looping wraps time into [0, length), so time 5 with length 2 gives 1. Ping-pong forms a
		/// triangle wave: with length 2, times 0.5 and 3.5 both give 0.5, and time 2 gives the peak
		/// of 2.
		/// </summary>
		private float GetGlobalEffectTime(bool pingPong, float length)
		{
			float time = this.GetTimer();
			if (!pingPong)
			{
				return Mathf.Repeat(time, length);
			}
			float doubleLength = 2f * length;
			float repeated = Mathf.Repeat(time, doubleLength);
			return length * (1f - Mathf.Abs(1f - repeated / length));
		}

		public static float GetDeltaTime(GUIEffectPlayer.UpdateMode mode, bool unscaled)
		{
			switch (mode)
			{
			case GUIEffectPlayer.UpdateMode.Update:
			case GUIEffectPlayer.UpdateMode.LateUpdate:
				return (!unscaled) ? Time.deltaTime : Time.unscaledDeltaTime;
			case GUIEffectPlayer.UpdateMode.FixedUpdate:
				return (!unscaled) ? Time.fixedDeltaTime : Time.fixedUnscaledDeltaTime;
			default:
				return 0f;
			}
		}

		/// <summary>
		/// Null resumes after the next Update, the LateUpdate option waits for the end of the
		/// frame, and FixedUpdate waits for the next physics step.
		/// </summary>
		public static object SkipFrame(GUIEffectPlayer.UpdateMode mode)
		{
			switch (mode)
			{
			case GUIEffectPlayer.UpdateMode.Update:
				return null;
			case GUIEffectPlayer.UpdateMode.LateUpdate:
				return new WaitForEndOfFrame();
			case GUIEffectPlayer.UpdateMode.FixedUpdate:
				return new WaitForFixedUpdate();
			default:
				return null;
			}
		}

		public static float GetTimer(GUIEffectPlayer.UpdateMode mode, bool unscaled)
		{
			switch (mode)
			{
			case GUIEffectPlayer.UpdateMode.Update:
			case GUIEffectPlayer.UpdateMode.LateUpdate:
				return (!unscaled) ? Time.time : Time.unscaledTime;
			case GUIEffectPlayer.UpdateMode.FixedUpdate:
				return (!unscaled) ? Time.fixedTime : Time.fixedUnscaledTime;
			default:
				return 0f;
			}
		}

		public void PlayEffect()
		{
			this.PlayWithDirection(true);
		}

		public void PlayEffectInverse()
		{
			this.PlayWithDirection(false);
		}

		public void StopEffect()
		{
			// Stops coroutines unconditionally, because loop coroutines may run while _playing is
			// false; InternalStop then clears the flag.
			base.StopAllCoroutines();
			this.InternalStop();
		}

		public void SetEffectToStart()
		{
			this.CheckInitialization();
			this._effect.SetProgress(true, 0f);
		}

		public void SetEffectToEnd()
		{
			this.CheckInitialization();
			this._effect.SetProgress(true, 1f);
		}

		public void ResetEffect()
		{
			this.StopEffect();
			this.SetEffectToStart();
		}

		public void RestartEffect()
		{
			this.ResetEffect();
			this.PlayEffect();
		}

		private void OnDisable()
		{
			// Playback halts, and the effect stays at its current progress.
			this.StopEffect();
		}

		private Action _finished;

		public GUIEffectPlayer.UpdateMode updateMode;

		public bool useRealtime;

		/// <summary>
		/// GetTimer passes the inverse of this flag as unscaled, so the default of false reads
		/// unscaled time.
		/// </summary>
		public bool useTimeScale;

		private GUIEffect _effect;

		private bool _initialized;

		private bool _playing;

		public GUIEffectPlayer.PlayMode playMode = GUIEffectPlayer.PlayMode.Once;

		/// <summary>
		/// Values start at 1, so a zero value matches no mode and PlayWithDirection logs a warning.
		/// </summary>
		public enum PlayMode
		{
			Once = 1,
			Loop,
			PingPong,
			LoopGlobal,
			PingPongGlobal
		}

		public enum UpdateMode
		{
			Update,
			LateUpdate,
			FixedUpdate
		}
	}
}
