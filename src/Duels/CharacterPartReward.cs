/*
 * Reward that carries a character part, read from the "reward" entry after the base decode sets
 * the type.
 */
namespace Vellatix.Duels
{
	using System.Collections.Generic;
	using Json;

	public class CharacterPartReward : Reward
	{
		public CharacterPart characterPart { get; private set; }

		public override void Decode(IDictionary<string, object> jsonObject)
		{
			base.Decode(jsonObject);
			characterPart = jsonObject.GetDecoding<CharacterPart>("reward");
		}
	}
}
