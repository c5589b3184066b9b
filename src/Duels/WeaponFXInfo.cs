using UnityEngine;

namespace Vellatix.Duels
{
	/// <summary>
	/// A weapon's effect: its effect object is put on the weapon's mesh.
	/// </summary>
	public class WeaponFXInfo : ScriptableObject
	{
		[SerializeField]
		private WeaponFXv3 _fx;

		public void Setup(GameObject weapon)
		{
			if (_fx != null)
			{
				_fx.Clone().transform.ResetPRS(weapon.transform);
			}
		}
	}
}
