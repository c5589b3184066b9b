/*
 * Rebuilds this object's UI layout at once instead of waiting for the next layout pass.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Vellatix.Duels
{
	public class LayoutForceRebuilder : MonoBehaviour 
	{
		public void RebuildImmediate()
		{
			LayoutRebuilder.ForceRebuildLayoutImmediate(transform as RectTransform);
		}
	}
}
