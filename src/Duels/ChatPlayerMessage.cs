/*
 * Chat message carrying plain text from "msg", read after the shared sender fields.
 */
using Vellatix.Json;

namespace Vellatix.Duels
{
	public class ChatPlayerMessage : ChatMessage
	{
		public ChatPlayerMessage()
		{
		}

		public string msg { get; private set; }

		public override void Decode(System.Collections.Generic.IDictionary<string, object> data)
		{
			base.Decode(data);
			this.msg = JsonValuesUtils.GetString(data, "msg");
		}
	}
}
