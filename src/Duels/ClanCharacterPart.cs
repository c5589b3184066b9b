/*
 * Decodes one item held in a clan's storage: who put it there, when, and the character part
 * itself.
 */
using Vellatix.Json;
using System;
using System.Collections.Generic;

namespace Vellatix.Duels
{
    public class ClanCharacterPart : IJsonDecoding, IClanStorageContent
    {
        public string author { get; private set; }

        public DateTime date { get; private set; }

        public CharacterPart part { get; private set; }

        /// <summary>
        /// Index mirrors the part's stat value, so reading it throws NullReferenceException when
        /// "part" was absent and decoded as null.
        /// </summary>
        public int index => part.statValue;

        public virtual void Decode(IDictionary<string, object> data)
        {
            // Absent keys fall back to an empty author, DateTime's default date and a null part.
            author = JsonValuesUtils.GetString(data, "author", String.Empty);
            date = WheelchairUtils.GetDateTime(data, "date", default);
            part = JsonCodingUtils.GetDecoding<CharacterPart>(data, "part", null);
        }
    }
}
