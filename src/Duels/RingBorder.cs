using UnityEngine;

namespace Vellatix.Duels
{
	/// <summary>
	/// Marks a wall of the ring: a fighter whose trigger touches it is walled and cannot be pushed further.
	/// </summary>
	public class RingBorder : MonoBehaviour
	{
	}
}
