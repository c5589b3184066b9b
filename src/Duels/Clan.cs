/*
 * Holds one clan's full state decoded from a JSON dictionary: the base clan fields, then the
 * member, chat, system, brag and storage lists and an online count. Each Decode call builds every
 * list afresh, so it replaces the previous contents instead of merging into them.
 */
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Duels
{
    public class Clan : BaseClan
    {
        public int membersOnline { get; set; }

        public List<ClanMember> members { get; private set; }

        public List<ChatPlayerMessage> messages { get; private set; }

        public List<ChatJoinLeaveMessage> systemMessages { get; private set; }

        public List<ChatPartMessage> partMessages { get; private set; }

        public List<ClanCharacterPart> storage { get; private set; }

        public override void Decode(IDictionary<string, object> data)
        {
            base.Decode(data);

            // The JSON keys differ from the property names: player chat comes from "msgs", join
            // and leave messages from "sysmsgs" and part messages from "brags".
            members = JsonCodingUtils.GetDecodings<ClanMember>(data, "members").ToList<ClanMember>();
            messages = JsonCodingUtils.GetDecodings<ChatPlayerMessage>(data, "msgs").ToList<ChatPlayerMessage>();
            systemMessages =JsonCodingUtils.GetDecodings<ChatJoinLeaveMessage>(data, "sysmsgs").ToList<ChatJoinLeaveMessage>();
            partMessages =JsonCodingUtils.GetDecodings<ChatPartMessage>(data, "brags").ToList<ChatPartMessage>();
            storage =JsonCodingUtils.GetDecodings<ClanCharacterPart>(data, "storage").ToList<ClanCharacterPart>();

            // A missing count decodes as 0. The clan screen later shifts this value in place as
            // online deltas arrive, until the next Decode overwrites it.
            membersOnline = JsonValuesUtils.GetInt32(data, "membersOnline", 0);
        }
    }
}
