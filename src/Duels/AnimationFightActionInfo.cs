using UnityEngine;

namespace Vellatix.Duels
{
	/// <summary>
	/// A fight animation of a part (CharacterPartInfo.animations); nothing reads it yet.
	/// </summary>
	public class AnimationFightActionInfo : ScriptableObject
	{
	}
}
