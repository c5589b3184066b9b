/*
 * Catalogue entry that only identifies a part type and adds no fields to DBItem.
 */
namespace Vellatix.Duels
{
	public class CharacterPartTypeInfo : DBItem
	{
		
	}
}
