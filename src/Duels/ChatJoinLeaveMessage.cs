/*
 * Realtime event announcing that a member joined or left the clan. It is decoded after the base
 * event fields, and "join" set to true means the member joined.
 */
using Vellatix.Json;

namespace Vellatix.Duels
{
	public class ChatJoinLeaveMessage : RealtimeEvent
	{
		public ChatJoinLeaveMessage()
		{
		}

		public string id { get; private set; }

		public string name { get; private set; }

		public bool isJoin { get; private set; }

		public override void Decode(System.Collections.Generic.IDictionary<string, object> data)
		{
			base.Decode(data);
			this.id = JsonValuesUtils.GetString(data, "id");
			this.name = JsonValuesUtils.GetString(data, "name");
			this.isJoin = JsonValuesUtils.GetBool(data, "join");
		}
	}
}
