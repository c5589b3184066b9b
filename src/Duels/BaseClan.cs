/*
 * Holds one clan's summary decoded from a JSON-style dictionary: its identity, badge and country
 * references, member counts and level progress. Decode fills every property from its key and falls
 * back to a default when the key is missing. The private setters leave Decode as the only writer.
 */
using Vellatix.Json;

namespace Vellatix.Duels
{
	public class BaseClan : IJsonDecoding
	{
		public BaseClan()
		{
		}

		public string id { get; private set; }
		public string name { get; private set; }
		public IconInfo badgeInfo { get; private set; }
		public CountryInfo countryInfo { get; private set; }
		public int currentMembers { get; private set; }
		public int maxMembers { get; private set; }

		public int exp { get; private set; }
		public int lvl { get; private set; }
		public int expToNextLvl { get; private set; }

		/// <summary>
		/// Subclasses can override this to decode more keys. The id comes from "_id". A missing
		/// maxMembers becomes 50, the other counters 0, the strings empty and the references null.
		/// </summary>
		public virtual void Decode(System.Collections.Generic.IDictionary<string, object> data)
		{
			this.id = JsonValuesUtils.GetString(data, "_id", string.Empty);
			this.name = JsonValuesUtils.GetString(data, "name", string.Empty);
			this.badgeInfo = JsonDBItemUtils.GetDBItem<IconInfo>(data, "badgeInfo", null);
			this.countryInfo = JsonDBItemUtils.GetDBItem<CountryInfo>(data, "countryInfo", null);

			this.currentMembers = JsonValuesUtils.GetInt32(data, "currentMembers", 0);
			this.maxMembers = JsonValuesUtils.GetInt32(data, "maxMembers", 50);
			this.exp = JsonValuesUtils.GetInt32(data, "exp", 0);
			this.lvl = JsonValuesUtils.GetInt32(data, "lvl", 0);
			this.expToNextLvl = JsonValuesUtils.GetInt32(data, "expToNextLvl", 0);
		}
	}
}
