/*
 * Damage kinds; as written, Physical is 0 and Holy is 5.
 */
namespace Vellatix.Duels
{
	public enum DamageType
	{
		Physical,
		Fire,
		Lighting,
		Poison,
		Cold,
		Holy
	}
}
