/*
 * Stores the data for one battle animation as a Unity asset: modifier flags, a range, the main
 * clip info, per-hit response clips with damage percents, and which weapons to hide. Its two
 * methods load clips by delegating to AnimationInfo.LoadAnimation.
 */
using UnityEngine;

namespace Vellatix.Duels
{
[CreateAssetMenu( menuName = "Duels infos/Battle animation", fileName = "NewBattleAnimation.asset")]
public class BattleAnimationInfo : ScriptableObject
{
	[System.FlagsAttribute]
	public enum BattleAnimationModificators
	{
		None      = 0x1
		,CustomResponse  = 0x2
		,Ranged = 0x4
		,Projectile = 0x8
		,Magic      = 0x10
	}
	[System.FlagsAttribute]
	public enum WeaponHide
	{
		Weapon = 0x2
        ,Offhand = 0x4
	}
    [EnumFlag]
	public BattleAnimationModificators modificators;
	public float range;
	public AnimationInfo animation;

    public AnimationInfo[] responseAnimations;
    public float[] responseDamagePercents;
    [EnumFlag]
    public WeaponHide weaponHideFlags;


	public AnimationClip LoadAnimation()
	{
		return animation.LoadAnimation ();
	}

	/// <summary>
	/// An index past the end falls back to the first response. For example, with 2 responses, index
	/// 5 loads responseAnimations[0]. It returns null when the array is empty or its first entry is
	/// null.
	/// </summary>
	public AnimationClip LoadResponseAnimation(int index)
	{
        if ( index >= responseAnimations.Length )
        {
            if ( responseAnimations.Length == 0 || responseAnimations[0] == null )
            {
                return null;
            }
            return responseAnimations[0].LoadAnimation();
        }
        return responseAnimations[index].LoadAnimation();
	}
}
}
