using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Duels
{
	/// <summary>
	/// The clip overrides of an AnimatorOverrideController, each reached by the name of the clip it replaces.
	/// </summary>
	public class AnimatorClipOverrides : List<KeyValuePair<AnimationClip, AnimationClip>>
	{
		public AnimatorClipOverrides(int capacity) : base(capacity)
		{
		}

		/// <summary>
		/// Null for an unknown name; setting an unknown name does nothing.
		/// </summary>
		public AnimationClip this[string name]
		{
			get { return Find(x => x.Key.name == name).Value; }
			set
			{
				int index = FindIndex(x => x.Key.name == name);
				if (index != -1)
				{
					this[index] = new KeyValuePair<AnimationClip, AnimationClip>(this[index].Key, value);
				}
			}
		}
	}
}
