/*
 * Represents one equippable character part decoded from server data: its catalogue info, rarity,
 * quality, a single stat, resistance affixes, battle-result modifiers, an optional action and a
 * level. The catalogue info can be swapped for a replacement that GameDefaults configures by part
 * type. A view is attached only when the part is built with a parent transform. CompareTo orders
 * parts by their stat value.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Vellatix.Json;

namespace Vellatix.Duels
{
	public class CharacterPart : IJsonDecoding
	{
		/// <summary>
		/// Both lists start empty, so a part built by a constructor never has null lists. Decode
		/// replaces both.
		/// </summary>
		public List<ResistanceAffix> resistances = new List<ResistanceAffix>();
		public List<BattleResultModificator> battleResultModifiers = new List<BattleResultModificator>();


		public CharacterPart()
		{
		}

		public CharacterPart(CharacterPartInfo info)
		{
			this.info = info;
		}

		/// <summary>
		/// CharacterPartView.Create reads info for the object name, so info is assigned first.
		/// </summary>
		public CharacterPart(CharacterPartInfo info, Transform viewParent)
		{
			this.info = info;
			this.view = CharacterPartView.Create(viewParent, this);
		}

		public CharacterPartInfo info { get; private set; }
		public RarityInfo rarity { get; private set; }
		public QualityInfo quality { get; private set; }
		public CharacterPartView view { get; private set; }
		public string id { get; private set; }
		public CharacterStatInfo statInfo { get; private set; }
		public int statValue { get; private set; }

        public int lvl { get; private set; }

		public StatusInfo battleActionStatusInfo { get; private set; }

		public CharacterAction action { get; private set; }

		public int mpdpoints { get; private set; }

		void IJsonDecoding.Decode(IDictionary<string, object> data)
		{
			this.id = JsonValuesUtils.GetString(data, "__id");
			this.info = JsonDBItemUtils.GetDBItem<CharacterPartInfo>(data, "info");
			this.rarity = JsonDBItemUtils.GetDBItem<RarityInfo>(data, "rarity");
			this.quality = JsonDBItemUtils.GetDBItem<QualityInfo>(data, "quality");

			// The replacement lookup uses the decoded info's type, so info must be read first.
			// With no replacement table or no match, the server's info stays.
			var replacedPart = GameDefaults.instance.partsReplacements != null ? GameDefaults.instance.partsReplacements.GetReplacementPart(this.info.type) : null;
			if (replacedPart != null)
			{
				this.info = replacedPart;
			}

			// The stat is a nested object with its own "info" and "value" keys.
			var stat = JsonValuesUtils.GetChild<IDictionary<string, object>>(data, "stat");
			this.statInfo = JsonDBItemUtils.GetDBItem<CharacterStatInfo>(stat, "info");
			this.statValue = JsonValuesUtils.GetInt32(stat, "value");

			this.resistances = JsonCodingUtils.GetDecodings<ResistanceAffix>(data, "resistances").ToList();
			this.battleResultModifiers = JsonCodingUtils.GetDecodings<BattleResultModificator>(data, "brms").ToList();

			this.action = JsonCodingUtils.GetDecoding<CharacterAction>(data, "action", null);
			this.mpdpoints = JsonValuesUtils.GetInt32(data, "mpdpoints");
            // A missing level defaults to 1, not 0.
            this.lvl = JsonValuesUtils.GetInt32(data, "lvl", 1);
        }

		/// <summary>
		/// The result is positive when this part's stat is higher: 20 against 12 gives 8.
		/// </summary>
		public int CompareTo(CharacterPart compareTo)
		{
			return this.statValue - compareTo.statValue;
		}
	}
}
