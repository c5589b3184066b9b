using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Duels
{
	/// <summary>
	/// A battle result modifier of a part or character: {"info": BattleResultModificatorInfo name, "value"}.
	/// </summary>
	public class BattleResultModificator : JsonInfoContainer<BattleResultModificatorInfo>
	{
		public float value { get; protected set; }

		public override void Decode(IDictionary<string, object> data)
		{
			base.Decode(data);
			value = data.GetSingle("value");
		}
	}
}
