/*
 * Drives a duel character's Animator override controller. SetNextAction swaps the Action clip for
 * the action's animation. SetNextResponse swaps the Response clip, taken from the action's
 * response list by hit count or from a random default, and picks a random Crit clip. The
 * ProcessAction and PlayResponse coroutines set triggers and wait for the matching states to be
 * entered and left. Start fills the Defeat, Victory and Crit overrides and the default response
 * and crit pools from GameDefaults, so it must run before a response is set without its own list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Duels
{
public class BattleCharacterAnimator : CharacterAnimator {

	public event Action<BattleAction> OnNextAction;
	public event Action<AnimationClip> OnAnimationStarted;
	public event Action<AnimationClip> OnAnimationEnds;

	private List<AnimationClip> _responseAnimations = new List<AnimationClip>();
	private List<AnimationClip> _critAnimations = new List<AnimationClip>();

	protected DamageResult _currentActionResult;

    protected override void Start()
    {
        base.Start();
		
		AnimationInfo victory = GameDefaults.instance.GetRandomVictoryAnimation();
		_animatorClipOverrides["Defeat"] = GameDefaults.instance.GetRandomDefeatAnimation().LoadAnimation();
		_animatorClipOverrides["Victory"] = GameDefaults.instance.GetRandomVictoryAnimation().LoadAnimation();
		_animatorClipOverrides["Crit"] = GameDefaults.instance.GetRandomCritAnimation().LoadAnimation();
		// Overrides take effect only once applied; each Set method below reapplies the whole
		// dictionary after changing entries.
		_animatorOverrideController.ApplyOverrides(_animatorClipOverrides);

		GameDefaults.instance.GetResponseAnimations().ForEach(responseAnimation =>
		{
			_responseAnimations.Add(responseAnimation.LoadAnimation());
		});

		GameDefaults.instance.GetCritAnimations().ForEach(critAnimation =>
		{
			_critAnimations.Add(critAnimation.LoadAnimation());
		});
	}

    /// <summary>
    /// Sets the Action trigger. If onStart is given, it waits for the Action state to be entered
    /// and calls onStart. It then waits for the state to be left, so a caller yielding on this
    /// covers the whole animation.
    /// </summary>
    public IEnumerator ProcessAction(Action onStart)
    {
		Debug.Log("Play action");
		_animator.SetTrigger("Action");
		if (onStart != null)
        {
			yield return StartCoroutine(WaitForEnter("Action"));
			onStart();
        }
        yield return StartCoroutine(WaitForExit("Action"));
	}

	/// <summary>
	/// Hashes compared against AnimatorStateInfo.shortNameHash, the hash of the state name without
	/// its layer path.
	/// </summary>
	private static int ACTION = Animator.StringToHash("Action");
	private static int RESPONSE = Animator.StringToHash("Response");
	private static int CONVERGENCE = Animator.StringToHash("Convergence");
	private static int VICTORY = Animator.StringToHash("Victory");
	private static int BLOCK = Animator.StringToHash("Block");
	private static int DODGE = Animator.StringToHash("Dodge");
	private static int DEFEAT = Animator.StringToHash("Defeat");

	protected override void OnEnterState(Animator animator, AnimatorStateInfo state, int layerIndex)
	{
		base.OnEnterState(animator, state, layerIndex);
		if (state.shortNameHash == ACTION)
		{
			// Reports the clip now overriding Action, as set by the last SetNextAction.
			CommonUtils.SafeInvoke(OnAnimationStarted, _animatorClipOverrides["Action"]);
		}
	}

	protected override void OnExitState(Animator animator, AnimatorStateInfo state, int layerIndex)
	{
		base.OnExitState(animator, state, layerIndex);
		if (state.shortNameHash == ACTION)
		{
			CommonUtils.SafeInvoke(OnAnimationEnds, _animatorClipOverrides["Action"]);
		}
	}

	# region Action processing

	public void NeedBack(bool back)
	{
		_animator.SetBool("Back", back);
	}

	public void NeedForward(bool forward)
	{
		_animator.SetBool("Forward", forward);
	}

	public void CanAction(bool canAction)
	{
		_animator.SetBool("CanAction", canAction);
	}

	/// <summary>
	/// Clears Forward and Back first so locomotion does not compete with the reaction. The trigger
	/// follows the result stored by the last SetNextAction or SetNextResponse; any other result
	/// plays nothing and the coroutine ends at once.
	/// </summary>
	public IEnumerator PlayResponse()
	{
		string trigger = null;
		_animator.SetBool("Forward", false);
		_animator.SetBool("Back", false);
		if (_currentActionResult == DamageResult.Success)
        {
            trigger = "Response";
        }
		else if (_currentActionResult == DamageResult.Critical)
        {
			trigger = "Crit";
        }
		else if (_currentActionResult == DamageResult.Dodge)
        {
			trigger = "Dodge";
        }
		else if (_currentActionResult == DamageResult.Block)
        {
			trigger = "Block";
        }
		if (trigger != null)
		{
			_animator.SetTrigger(trigger);
			yield return StartCoroutine(WaitForExit(trigger));
		}
	}

    #endregion


    #region Event triggers
    public virtual void SetNextAction(BattleAction action)
	{
		Debug.Log("Set next action overrides + " + action.info.name);
		_currentActionResult = action.result;
		_animatorClipOverrides["Action"] = action.info.animation.LoadAnimation();
		_animatorOverrideController.ApplyOverrides(_animatorClipOverrides);
		DoOnNextAction(action);
	}
	/// <summary>
	/// Set response that must play next
	/// </summary>
	/// <param name="action"></param>
	public virtual void SetNextResponse(BattleAction action)
	{
		_currentActionResult = action.result;
		var ai = action.info.animation;
		if (ai.responseAnimations != null && ai.responseAnimations.Length > 0)
		{
			// Picks the response clip by hit count. Past the end it falls back to entry 0; for
			// example, hitCount 3 on a 2-entry list loads entry 0.
			_animatorClipOverrides["Response"] = ai.LoadResponseAnimation(action.hitCount);
		}
		else
		{
			_animatorClipOverrides["Response"] = GetDefaultResponse();
		}
		// A new random crit clip is chosen on every response, replacing the one set in Start.
		_animatorClipOverrides["Crit"] = GetDefaultCrit();
		_animatorOverrideController.ApplyOverrides(_animatorClipOverrides);
	}
	public void PlayVictory()
	{
		_animator.SetTrigger(VICTORY);
	}
	public void PlayDefeat()
	{
		// Root motion is switched on before the defeat trigger so that animation can move the
		// character.
		_animator.applyRootMotion = true;
		_animator.SetTrigger(DEFEAT);
	}
	#endregion

	protected void DoOnNextAction(BattleAction action)
	{
		CommonUtils.SafeInvoke(OnNextAction, action);
	}

	private AnimationClip GetDefaultResponse()
    {
		return _responseAnimations.RandomItem();
    }

	private AnimationClip GetDefaultCrit()
    {
		return _critAnimations.RandomItem();
    }
}
}
