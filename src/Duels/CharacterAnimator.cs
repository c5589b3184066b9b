using System.Collections;
using UnityEngine;

namespace Vellatix.Duels
{
	/// <summary>
	/// Drives a character's Animator through an override controller, so single clips can be swapped by the name
	/// of the clip they replace, and reports when the animator enters or leaves a state.
	/// </summary>
	public class CharacterAnimator : MonoBehaviour
	{
		[SerializeField]
		protected Animator _animator;

		protected AnimatorOverrideController _animatorOverrideController;
		protected AnimatorClipOverrides _animatorClipOverrides;

		private AnimatorStateInfo _state;
		private bool _hasState;

		/// <summary>
		/// The animator's controller is replaced by an override controller of it.
		/// </summary>
		protected virtual void Start()
		{
			if (_animator == null)
			{
				_animator = GetComponent<Animator>();
			}
			_animatorOverrideController = new AnimatorOverrideController(_animator.runtimeAnimatorController);
			_animator.runtimeAnimatorController = _animatorOverrideController;
			_animatorClipOverrides = new AnimatorClipOverrides(_animatorOverrideController.overridesCount);
			_animatorOverrideController.GetOverrides(_animatorClipOverrides);
		}

		/// <summary>
		/// A change of the current state is reported as the old state's exit, then the new one's enter.
		/// </summary>
		private void Update()
		{
			var state = _animator.GetCurrentAnimatorStateInfo(0);
			if (_hasState && state.shortNameHash == _state.shortNameHash)
			{
				return;
			}
			if (_hasState)
			{
				OnExitState(_animator, _state, 0);
			}
			_state = state;
			_hasState = true;
			OnEnterState(_animator, state, 0);
		}

		protected virtual void OnEnterState(Animator animator, AnimatorStateInfo state, int layerIndex)
		{
		}

		protected virtual void OnExitState(Animator animator, AnimatorStateInfo state, int layerIndex)
		{
		}

		private bool IsInState(string stateName)
		{
			return _animator.GetCurrentAnimatorStateInfo(0).IsName(stateName);
		}

		/// <summary>
		/// Ends once the animator is in the state.
		/// </summary>
		protected IEnumerator WaitForEnter(string stateName)
		{
			while (!IsInState(stateName))
			{
				yield return null;
			}
		}

		/// <summary>
		/// Ends once the animator is out of the state; at once when it is not in it.
		/// </summary>
		protected IEnumerator WaitForExit(string stateName)
		{
			while (IsInState(stateName))
			{
				yield return null;
			}
		}
	}
}
