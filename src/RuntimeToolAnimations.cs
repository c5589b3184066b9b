/*
 * Runtime debug tool that shows one button per battle animation replacement and plays the chosen
 * clip on the character. On first use, Show gets the replacement info, the character's Animator
 * and a new override controller based on the default battle controller, and it caches that
 * controller's overrides. Pressing a button swaps the "Action" clip, applies the overrides and
 * fires the "Action" trigger.
 */
using Vellatix;
using System.Collections.Generic;
using Vellatix.Duels;
using UnityEngine;

public class RuntimeToolAnimations : RuntimeToolCharacterBased
{
	private ActionAnimationsReplacementInfo _replacements;
	private Animator _animator; 
	private AnimatorOverrideController _controller;
	private BattleAnimationInfo[] _allBattleAnimations;
	private AnimatorClipOverrides _animatorClipOverrides;
	
	public override void Show()
	{
		if (_replacements == null)
		{
			_replacements = ActionAnimationsReplacementInfo.instance;
		}

		if (_animator == null)
		{
			_animator = GetCharacterView().GetComponentInChildren<Animator>();
		}

		if (_controller == null)
		{
			_controller = new AnimatorOverrideController(ActionAnimationsReplacementInfo.instance.battleDefaultController);
			_animator.runtimeAnimatorController = _controller;
			// Sized to the controller's override count and filled once; later button presses edit
			// this cached list.
			_animatorClipOverrides = new AnimatorClipOverrides(_controller.overridesCount);
			_controller.GetOverrides(_animatorClipOverrides);
		}

		_replacements.battleAnimation.ForEach(info =>
		{
			if (Button(info.name))
			{
				_animatorClipOverrides["Action"] = info.LoadAnimation();
				_controller.ApplyOverrides(_animatorClipOverrides);
				_animator.SetTrigger("Action");
			}
		});
	}

	/// <summary>
	/// Keeps only the override pairs whose original clip is among the loaded strike animations, in
	/// their original order.
	/// </summary>
	private List<KeyValuePair<AnimationClip, AnimationClip>> GetFightAnimations(List<KeyValuePair<AnimationClip, AnimationClip>> overrides)
	{
		AnimationClip[] allStrikeAnimations = _allBattleAnimations.Select(info => info.animation.LoadAnimation()).ToArray();

		List<KeyValuePair<AnimationClip, AnimationClip>> allStrikeAnimationsClips = new List<KeyValuePair<AnimationClip, AnimationClip>>();
		overrides.ForEach(kvp =>
		{
			if (allStrikeAnimations.Contains(kvp.Key))
			{
				allStrikeAnimationsClips.Add(kvp);
			}
		});
		return allStrikeAnimationsClips;
	}

}
