/*
 * Reward whose "reward" entry is resolved as a DivisionInfo database item after the base decode
 * reads the type.
 */
namespace Vellatix.Duels
{
	using System.Collections.Generic;
	using Json;

	public class RelegationReward : Reward
	{
		public DivisionInfo divisionInfo { get; set; }

		public override void Decode(IDictionary<string, object> jsonObject)
		{
			base.Decode(jsonObject);
			divisionInfo = jsonObject.GetDBItem<DivisionInfo>("reward");
		}
	}
}
