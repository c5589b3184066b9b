/*
 * Chat message carrying a decoded CharacterPart from the "part" key, read after the shared sender
 * fields.
 */
using Vellatix.Json;

namespace Vellatix.Duels
{
	public class ChatPartMessage : ChatMessage
	{
		public ChatPartMessage()
		{
		}

		public CharacterPart part { get; private set; }

		public override void Decode(System.Collections.Generic.IDictionary<string, object> data)
		{
			base.Decode(data);
			this.part = JsonCodingUtils.GetDecoding<CharacterPart>(data, "part");
		}
	}
}
