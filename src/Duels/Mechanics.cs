using UnityEngine;

namespace DuelPvp
{
	public static class Mechanics
	{
		/// <summary>
		/// Damage is dealt in whole points.
		/// </summary>
		public static int RoundDamage(float damage)
		{
			return Mathf.RoundToInt(damage);
		}
	}
}
