/*
 * Runs in edit mode and only holds an Animator and an AnimationInfo, with no logic of its own.
 */
using UnityEngine;

namespace Vellatix.Duels
{
[ExecuteInEditMode]
public class BattleAnimationTester : MonoBehaviour
{
	public Animator animator;
	public AnimationInfo animationInfo;
}
}
