/*
 * Builds a Profile from a hand-made hash and checks that equipping swaps parts between the
 * character and the inventory.
 */
using System.Linq;
using Vellatix.Duels;
using Vellatix.Json;
using Xunit;

namespace Duels.Tests {
	public class ProfileTests : Scene {
		/// <summary>
		/// Parts share rarity, quality and stat, so only id and info tell them apart.
		/// </summary>
		private static Hash Part(string id, string info) {
			return new Hash { { "__id", id }, { "info", info }, { "rarity", "Rarity_Common" }, { "quality", "Quality_Normal" }, { "stat", new Hash { { "info", "Stat_Health" }, { "value", 5L } } } };
		}

		[Fact]
		public void EquipSwapsAnInventoryPartWithTheCharactersPartOfItsType() {
			var profile = new Profile(new Hash {
				{ "_id", "p1" },
				{ "character", new Hash { { "name", "Hero" }, { "parts", new object[] { Part("a", "Helmet_Leather"), Part("b", "Sword_Wooden") } } } },
				{ "inventory", new Hash { { "parts", new object[] { Part("c", "Helmet_Iron") } }, { "capacity", 1L } } } });
			// One part in a capacity of 1 leaves no room, yet Equip still succeeds because it
			// swaps.
			Assert.False(profile.inventory.canAddItems);
			var iron = profile.inventory.parts.Single();

			Assert.True(profile.Equip(iron));
			Assert.Equal(new[] { "b", "c" }, profile.character.parts.Select(p => p.id).OrderBy(id => id));
			Assert.Equal("a", profile.inventory.parts.Single().id);
			// Once equipped, the part is gone from the inventory, so a second Equip returns false.
			Assert.False(profile.Equip(iron));
		}
	}
}
