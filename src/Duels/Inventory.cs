using System;
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Duels
{
	/// <summary>
	/// The parts the player owns but does not wear, decoded from {"parts": [CharacterPart], "capacity"}.
	/// </summary>
	public class Inventory : IJsonDecoding
	{
		/// <summary>
		/// Raised for a part added as new (a reward), not for one taken off the character.
		/// </summary>
		public static event Action<CharacterPart> CompletelyNewItemAdded;

		private int _capacity;

		public List<CharacterPart> parts { get; private set; }

		public bool canAddItems { get { return parts.Count < _capacity; } }

		public void Decode(IDictionary<string, object> data)
		{
			parts = data.GetDecodings<CharacterPart>("parts").ToList();
			_capacity = data.GetInt32("capacity");
		}

		public void AddPart(CharacterPart part, bool isNew)
		{
			// Profile.Equip passes null when the character had no part of that type.
			if (part == null)
			{
				return;
			}
			parts.Add(part);
			if (isNew)
			{
				CommonUtils.SafeInvoke(CompletelyNewItemAdded, part);
			}
		}

		public void RemovePart(CharacterPart part)
		{
			parts.Remove(part);
		}
	}
}
