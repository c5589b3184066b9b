using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Duels
{
	/// <summary>
	/// Points spent on one mastery: {"info": MasteryInfo name, "points"}.
	/// </summary>
	public class Mastery : JsonInfoContainer<MasteryInfo>
	{
		public int points { get; set; }

		public override void Decode(IDictionary<string, object> data)
		{
			base.Decode(data);
			points = data.GetInt32("points");
		}

		public override void Encode(IDictionary<string, object> data)
		{
			base.Encode(data);
			data.Set("points", points);
		}
	}
}
