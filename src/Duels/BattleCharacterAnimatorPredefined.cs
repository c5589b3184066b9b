/*
 * A battle animator variant that swaps an action's animation for a per-character replacement
 * configured in the inspector, matched by the action's AnimationInfo. Responses use the base
 * behavior unchanged.
 */
using UnityEngine;

namespace Vellatix.Duels
{
public class BattleCharacterAnimatorPredefined : BattleCharacterAnimator
{
	[SerializeField]
	BattleAnimationRedefines[] _actionAnimationReplacements;

	public override void SetNextAction(BattleAction action)
    {
		Debug.Log("Set next action overrides + " + action.info.name);
		_currentActionResult = action.result;

		// With no matching entry, FirstOrDefault returns a default struct whose replacement is
		// null, so the action's own animation is loaded.
		AnimationInfo replace = _actionAnimationReplacements
			.Where(r => r.origin == action.info.animation.animation)
			.FirstOrDefault().replacement;
		_animatorClipOverrides["Action"] = replace == null ? action.info.animation.LoadAnimation() : replace.LoadAnimation();
		_animatorOverrideController.ApplyOverrides(_animatorClipOverrides);
		DoOnNextAction(action);
	}

    public override void SetNextResponse(BattleAction action)
    {
		base.SetNextResponse(action);
    }

    [System.Serializable]
	public struct BattleAnimationRedefines
    {
		public AnimationInfo origin;
		public AnimationInfo replacement;
    }
}
}
