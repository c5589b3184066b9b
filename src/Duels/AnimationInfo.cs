using UnityEngine;

namespace Vellatix.Duels
{
	/// <summary>
	/// An animation clip as an asset of its own, so battle animations, characters and the defaults can refer to it.
	/// </summary>
	[CreateAssetMenu( menuName = "Duels infos/Animation", fileName = "NewAnimation.asset")]
	public class AnimationInfo : ScriptableObject
	{
		[SerializeField]
		private AnimationClip _animation;

		public AnimationClip LoadAnimation()
		{
			return _animation;
		}
	}
}
