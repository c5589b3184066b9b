/*
 * Base for chat messages that have a sender: decodes the sender's id, author and role after the
 * base event fields. isPlayer compares the sender id with the current profile's id on each read,
 * so App's profile must be loaded.
 */
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Duels
{
	public class ChatMessage : RealtimeEvent
	{
		public ChatMessage()
		{
		}

		public bool isPlayer { get { return Singleton<App>.instance.profile.id == this.id; } }
		public string id { get; private set; }

		public string author { get; private set; }
		public string role { get; private set; }

		public override void Decode(IDictionary<string, object> data)
		{
			base.Decode(data);
			this.id = JsonValuesUtils.GetString(data, "id");
			this.author = JsonValuesUtils.GetString(data, "author");
			this.role = JsonValuesUtils.GetString(data, "role");
		}
	}
}
