/*
 * Catalogue entry for a quality grade, holding an index that defaults to 1.
 */
using UnityEngine;


namespace Vellatix.Duels
{
	public class QualityInfo : DBItem
	{
		[DBItemMetaField]
		public int index = 1;
	}
}
