using System.Collections.Generic;
using System.Linq;

namespace Vellatix.Duels
{
	/// <summary>
	/// The parts of one type: the equipped one and those in the inventory; the character's
	/// resistances show how they would change with the selected part in place of the equipped one.
	/// </summary>
	public class CharacterPartTypeDetailGUIView : GUIItemView
	{
		private CharacterPartTypeInfo typeInfo
		{
			get { return GetItem<CharacterPartTypeInfo>(); }
		}

		private Character character
		{
			get { return App.instance.profile.character; }
		}

		public CharacterPart equippedPart
		{
			get { return character.PartByType(typeInfo); }
		}

		public List<CharacterPart> parts
		{
			get { return App.instance.profile.inventory.parts.Where(p => p.info.type == typeInfo).ToList(); }
		}

		public CharacterPart selectedPart { get; private set; }

		public List<ResistanceAffix> resistances
		{
			get { return character.resistances; }
		}

		protected override void OnUpdateItem()
		{
			selectedPart = null;
		}

		/// <summary>
		/// The selection message of the parts list.
		/// </summary>
		public void OnSelect(object part)
		{
			selectedPart = part as CharacterPart;
			OnDataChanged();
		}

		/// <summary>
		/// The equipped value while nothing is selected.
		/// </summary>
		public int GetChangedResistanceValue(ResistanceAffixInfo info)
		{
			var changed = character.parts.Where(p => selectedPart == null || p.info.type != typeInfo).ToList();
			if (selectedPart != null)
			{
				changed.Add(selectedPart);
			}
			return changed.SelectMany(p => p.resistances).Where(r => r.info == info).Sum(r => r.value);
		}
	}
}
