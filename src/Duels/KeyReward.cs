/*
 * Reward whose "reward" entry is read as a 32-bit integer amount, after the base decode sets the
 * type.
 */
namespace Vellatix.Duels
{
	using System.Collections.Generic;
	using Json;

	public class KeyReward : Reward
	{
		public int amount { get; private set; }

		public override void Decode(IDictionary<string, object> jsonObject)
		{
			base.Decode(jsonObject);
			amount = jsonObject.GetInt32("reward");
		}
	}
}
