using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Duels
{
	/// <summary>
	/// Shows one part: its info, rarity, stat and resistances; inside the compare popup its affix rows
	/// mark what beats the other part.
	/// </summary>
	public class CharacterPartGUIView : GUIItemView
	{
		public CharacterPart part
		{
			get { return GetItem<CharacterPart>(); }
		}

		public RarityInfo rarity
		{
			get { return part.rarity; }
		}

		public Color rarityColor
		{
			get { return part.rarity.color; }
		}

		public CharacterStatInfo statInfo
		{
			get { return part.statInfo; }
		}

		public int statValue
		{
			get { return part.statValue; }
		}

		public List<ResistanceAffix> resistances
		{
			get { return part.resistances; }
		}

		private CharacterPartCompareGUIView compareGUIView
		{
			get { return GetComponentInParent<CharacterPartCompareGUIView>(); }
		}

		/// <summary>
		/// False when the view is not inside the compare popup.
		/// </summary>
		public bool IsBetter(ResistanceAffix affix)
		{
			return compareGUIView != null && compareGUIView.IsBetter(part, affix);
		}

		public void ShowDetails()
		{
			GUIGame.instance.PartDetails(part);
		}

		public void Compare()
		{
			GUIGame.instance.CompareParts(part);
		}

		/// <summary>
		/// Keeps the crate's part: it goes on the character in place of the part of its type.
		/// </summary>
		public void Apply()
		{
			RewardsController.instance.ApplyPart(part);
		}
	}
}
