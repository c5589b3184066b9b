using System.Collections;
using UnityEngine;

namespace Vellatix.Duels
{
	/// <summary>
	/// One fighter of the arena: shows its character, keeps its health and plays its actions and answers through
	/// its animator.
	/// </summary>
	public class BattleCharacterController : MonoBehaviour
	{
		[SerializeField]
		private BattleCharacterAnimator _animator;

		[SerializeField]
		private CharacterView _characterView;

		public BattleCharacterAnimator animator
		{
			get { return _animator; }
		}

		/// <summary>
		/// The moving body; the camera follows its "CameraPoint" child.
		/// </summary>
		public Transform animatorTransform
		{
			get { return _animator.transform; }
		}

		public int health { get; private set; }

		/// <summary>
		/// True while the fighter plays an action of its own.
		/// </summary>
		public bool isPerformingAction { get; private set; }

		public void Init(Character character, int health)
		{
			_characterView.character = character;
			this.health = health;
		}

		/// <summary>
		/// The target answers by the action's result as the action starts, and loses the action's value of health
		/// then; a defensive action gives its value back to this fighter instead.
		/// </summary>
		public IEnumerator PerformAction(BattleAction action, BattleCharacterController target)
		{
			isPerformingAction = true;
			var offensive = action.info.type == BattleValueType.Offensive;
			_animator.SetNextAction(action);
			if (offensive)
			{
				target._animator.SetNextResponse(action);
			}
			// Out of the action's range the fighter steps forward first.
			_animator.NeedForward(offensive && Vector3.Distance(animatorTransform.position, target.animatorTransform.position) > action.info.animation.range);
			_animator.CanAction(true);

			Coroutine response = null;
			yield return StartCoroutine(_animator.ProcessAction(() =>
			{
				if (offensive)
				{
					response = StartCoroutine(target.TakeAction(action));
				}
				else
				{
					health += action.value;
				}
			}));
			_animator.CanAction(false);
			_animator.NeedForward(false);
			if (response != null)
			{
				yield return response;
			}
			isPerformingAction = false;
		}

		private IEnumerator TakeAction(BattleAction action)
		{
			health = Mathf.Max(0, health - action.value);
			yield return _animator.PlayResponse();
		}
	}
}
