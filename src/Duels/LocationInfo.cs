/*
 * A DBItem subclass that adds nothing; everything comes from DBItem.
 */
namespace Vellatix.Duels
{
	public class LocationInfo : DBItem
	{
	}
}
