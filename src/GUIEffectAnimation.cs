/*
 * Drives a legacy Animation clip by a progress value instead of normal playback: Initialize finds
 * the Animation, picks the clip, looks up its state and freezes it. SetProgress then passes each
 * percent and that state to AnimationUtils.
 */
using UnityEngine;

namespace Vellatix
{
	public class GUIEffectAnimation : GUIEffect
	{
		protected override void SetProgress(float percent)
		{
			AnimationUtils.SetClipProgress(this._animation, this._state, percent);
		}

		protected override bool Initialize()
		{
			if (this._animation == null)
			{
				this._animation = base.GetComponentInChildren<Animation>();
			}
			if (this._animation == null)
			{
				return false;
			}
			this._clip = this._customClip;
			if (this._clip == null)
			{
				this._clip = this._animation.clip;
			}
			if (this._clip == null)
			{
				return false;
			}
			this._state = this._animation[this._clip.name];
			if (this._state == null)
			{
				return false;
			}
			// At speed zero the state does not advance by itself, so only SetProgress moves it.
			this._state.speed = 0f;
			return true;
		}

		[SerializeField]
		[Header("Empty for animation.clip")]
		private AnimationClip _customClip;

		private Animation _animation;

		private AnimationClip _clip;

		private AnimationState _state;
	}
}
