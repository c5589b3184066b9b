/*
 * Base for decoded rewards. A factory picks the subclass from the "type" string, and a helper
 * decodes a whole list of rewards.
 */
namespace Vellatix.Duels
{
	using System;
	using System.Collections.Generic;
	using Json;

	[System.Serializable]
	public abstract class Reward : IJsonDecoding
	{
		public bool isWinstreakReward;
		
		public string type { get; set; }

		protected Reward(){}

		public virtual void Decode(IDictionary<string, object> jsonObject)
		{
			type = jsonObject.GetString("type");
		}

		/// <summary>
		/// Matches "CharacterPart", "MasteryPoint", "Key" and "Relegation" by exact, case-sensitive
		/// string comparison; any other type returns null.
		/// </summary>
		public static Reward ByType(IDictionary<string, object> jsonObject)
		{
			string rewardType = jsonObject.GetString("type");

			if(rewardType == "CharacterPart")
			{
				return jsonObject.CreateDecoding<CharacterPartReward>();
			}
			if(rewardType == "MasteryPoint")
			{
				return jsonObject.CreateDecoding<MasteryPointReward>();
			}
			if (rewardType == "Key")
			{
				return jsonObject.CreateDecoding<KeyReward>();
			}
			if (rewardType == "Relegation")
			{
				return jsonObject.CreateDecoding<RelegationReward>();
			}
			return null;
		}


		/// <summary>
		/// Each child object under the key goes through ByType, and unknown types are dropped, so
		/// the array keeps the JSON order but can be shorter than the list.
		/// </summary>
		public static Reward[] GetRewardDecodings(IDictionary<string, object> json, string key)
		{
			List<Reward> rewards = new List<Reward>();
			json.GetChildren<IDictionary<string, object>>(key).ForEach(child =>
			{
				Reward createdReward = ByType(child);
				if (createdReward != null)
				{
					rewards.Add(createdReward);
				}
			});
			return rewards.ToArray();
		}
	}

}
