/*
 * Builds the scripted tutorial from a JSON dictionary. Tutorial reads an index, three
 * TutorialBattle children and a crate decoded from the "partCrate" key. Each TutorialBattle
 * extends BaseBattle and picks up its crate reward only when changes are applied.
 */
using System.Collections.Generic;

using Vellatix.Json;

namespace Vellatix.Duels
{
    public class Tutorial
	{
		public int index;
		public TutorialBattle battle1;
		public TutorialBattle battle2;
		public TutorialBattle battle3;
		public Crate crate;
        /// <summary>
        /// The constructor does not set this, so it stays null until something assigns it.
        /// </summary>
        public CharacterPart choosedPart;

        public Tutorial(IDictionary<string, object> data)
		{
			index = data.GetInt32("index");
			battle1 = new TutorialBattle(data.GetChild<IDictionary<string, object>>("battle1"));
			battle2 = new TutorialBattle(data.GetChild<IDictionary<string, object>>("battle2"));
			battle3 = new TutorialBattle(data.GetChild<IDictionary<string, object>>("battle3"));
			crate = data.GetDecoding<Crate>("partCrate");
		}
	}
	
	public class TutorialBattle: BaseBattle
	{
		public TutorialBattle (IDictionary<string, object> data) : base (data)
		{
		}

		public CrateReward crateReward { get; private set; }

		/// <summary>
		/// The base changes are applied first, and then the reward is read from the "reward" key of
		/// the same JSON.
		/// </summary>
		public override void ApplyChanges(IDictionary<string, object> json)
		{
			base.ApplyChanges (json);
			crateReward = json.GetDecoding<CrateReward> ("reward");
		}
	}
}
