/*
 * Rarity catalogue entry: a meta-data index, plus a display color and title text.
 */
using System;
using UnityEngine;

namespace Vellatix.Duels
{
	public class RarityInfo : DBItem
	{
		[DBItemMetaField]
		public int index;
		public Color color;
		public String title_temp;
	}
}
