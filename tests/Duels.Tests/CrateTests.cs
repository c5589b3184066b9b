/*
 * Covers the crate a fresh login leaves pending, the rewards list, dropping a crate, buying one in
 * the crate shop, the full-inventory warning, keeping a crate part, and decoding and comparing
 * parts. keys reads the key currency the game holds at the moment. Helmet builds a part Hash in
 * the server's format that tests either decode with ToDecoding or wrap as a reward. Every server
 * test starts with LogIn and then steers by commands and screen text.
 */
using System.Linq;
using UnityEngine;
using Vellatix;
using Vellatix.Duels;
using Vellatix.Json;
using Xunit;

namespace Duels.Tests {
	/// <summary>Crates, their rewards and the crate shop, against the stand-in game server.</summary>
	public class CrateTests : ServerScene {
		private static int keys => GameDefaults.instance.keyCurrencyInfo.value;

		/// <summary>
		/// The resistance argument sets the Resist_Physical value, and the health stat is 10 more:
		/// Helmet(4) gives resistance 4 and health 14.
		/// </summary>
		private static Hash Helmet(int resistance) {
			return new Hash { { "__id", "h" }, { "info", "Helmet_Iron" }, { "rarity", "Rarity_Rare" }, { "quality", "Quality_Normal" },
				{ "stat", new Hash { { "info", "Stat_Health" }, { "value", 10L + resistance } } },
				{ "resistances", new object[] { new Hash { { "info", "Resist_Physical" }, { "value", (long)resistance } } } } };
		}

		[Fact]
		public void OpeningTheRewardCrateShowsItsPartsThenAddsThemToTheInventory() {
			LogIn();
			// After login the pending crate is a wooden one that costs 1 key.
			Assert.Contains("CrateRewardGUIView crateInfo=Crate_Wooden, cratePrice=1", Program.Screen());
			Program.Execute("call CrateRewardGUIView Open");
			Assert.True(WaitFor(() => Showing("PartReward")));
			var part = ((CharacterPartReward)profile.unclaimedCrate.rewards.Single()).characterPart;
			Assert.Contains("CharacterPartGUIView part=" + part.info.name + ", rarity=" + part.rarity.name, Program.Screen());
			// The key count is checked while the part reward is still showing, before it is taken.
			Assert.Equal(2, keys);

			Program.Execute("call RewardGUIView Take");
			// Taking the part lets the Locker popup go, and the inventory then holds that very
			// part object.
			Assert.True(WaitFor(() => !Showing("Locker")));
			Assert.Same(part, profile.inventory.parts.Single());
			Assert.Null(profile.unclaimedCrate);
			// After the first crate the game moves to the TutorialMenu frame.
			Assert.Equal("TutorialMenu", GUIFrames.instance.GetCurrentFrameInfo().name);
		}

		[Fact]
		public void ARewardsListShowsEachRewardInTurnAndAnEmptyOneIsClaimedAtOnce() {
			LogIn();
			var claimed = false;
			// An empty list runs its callback before ShowRewardsList returns.
			RewardsController.instance.ShowRewardsList(new Reward[0], () => claimed = true);
			Assert.True(claimed);
			Assert.True(WaitFor(() => !Showing("Locker")));

			// Two rewards, a part and then 2 keys: the part shows first, and only after it is
			// taken do the keys show.
			RewardsController.instance.ShowRewardsList(Reward.GetRewardDecodings(new Hash { { "rewards", new object[] {
				new Hash { { "type", "CharacterPart" }, { "reward", Helmet(1) } }, new Hash { { "type", "Key" }, { "reward", 2L } } } } }, "rewards"));
			Assert.True(WaitFor(() => Program.Screen().Contains("isPart=True")));
			Program.Execute("call RewardGUIView Take");
			Assert.True(WaitFor(() => Program.Screen().Contains("isKeys=True")));
			Assert.Contains("isPart=False", Program.Screen());
		}

		[Fact]
		public void TooFewKeysOpenTheShopInsteadOfTheCrate() {
			LogIn();
			// Keys are set to 0 through the "Key@Value" sync entry, which is below the crate's
			// price of 1.
			SyncController.instance.UpdateValues(new Hash { { "Key@Value", 0L } });
			Program.Execute("call CrateRewardGUIView Open");
			Assert.True(Showing("Shop"));
			// The reward stays unclaimed while the shop shows instead.
			Assert.NotNull(profile.unclaimedReward);
			Assert.Contains("CrateShopGUIView receipt=", Program.Screen());
		}

		[Fact]
		public void DroppingTheCrateCancelsItOnTheServer() {
			LogIn();
			Program.Execute("call CrateRewardGUIView Drop");
			// Drop clears the reward at once, before the server has answered.
			Assert.Null(profile.unclaimedReward);
			Assert.True(WaitFor(() => !Showing("Connecting")));
			App.instance.OpenCrate();
			// Once the crate is dropped, the server has no active crate left to open.
			Assert.True(WaitFor(() => Program.Screen().Contains("No active crate to open")));
		}

		[Fact]
		public void BuyingACrateWithKeysOpensItsFrame() {
			LogIn();
			Program.Execute("call GUIGame ShowShopPopup");
			Program.Execute("call CrateShopGUIView Buy");
			// BuyCrate is called directly on the details popup that the Buy command opened.
			Popup<CrateShopGUIView>("CrateDetails").BuyCrate();
			Assert.True(WaitFor(() => profile.unclaimedCrate != null));
			Assert.Equal("Crate_Wooden", profile.unclaimedCrate.info.name);
			Assert.Equal(0, keys);
			Assert.Equal("MainMenuCrate", GUIFrames.instance.GetCurrentFrameInfo().name);
			Assert.False(Showing("Shop"));
		}

		[Fact]
		public void AFullInventoryWarnsInsteadOfShowingTheCrate() {
			LogIn();
			// Copies of the first equipped part are added until the inventory reports it is full.
			while (profile.inventory.canAddItems) {
				profile.inventory.AddPart(profile.character.parts[0], false);
			}
			Program.Execute("call GUIGame ShowShopPopup");
			Program.Execute("call CrateShopGUIView Buy");
			Assert.False(Showing("CrateDetails"));
			Assert.Contains("items limit", Program.Screen());
		}

		[Fact]
		public void KeepingACratePartEquipsItAndStoresTheOldOne() {
			LogIn();
			Program.Execute("call CrateRewardGUIView Open");
			Assert.True(WaitFor(() => Showing("PartReward")));
			Program.Execute("call RewardGUIView Take");
			var part = profile.inventory.parts.Single();
			// The equipped part of the same type is taken before ApplyCrate, so its object can be
			// found in the inventory afterwards.
			var old = profile.character.PartByType(part.info.type);
			App.instance.ApplyCrate(part.id);
			Assert.True(WaitFor(() => profile.character.parts.Any(p => p.id == part.id)));
			// The part that was equipped moves into the inventory as the same object.
			Assert.Same(old, profile.inventory.parts.Single());
		}

		[Fact]
		public void ComparePopupMarksTheBetterResistance() {
			LogIn();
			GUIGame.instance.CompareParts(Helmet(4).ToDecoding<CharacterPart>());
			var rows = Popup<CharacterPartCompareGUIView>("PartCompare").GetComponentsInChildren<ResistanceAffixGUIItemView>();
			// The rows give the new part's resistance 4 first and the other part's 1 second; only
			// the higher one is marked better.
			Assert.Equal(new[] { true, false }, rows.Select(r => r.isBetter));
			Assert.Equal(new[] { 4, 1 }, rows.Select(r => r.value));
		}

		[Fact]
		public void PartsDecodeWithTheReplacementTableAndCompareByStat() {
			// The replacement table lists only Helmet_Leather.
			var replacements = ScriptableObject.CreateInstance<PartsReplacementInfo>();
			replacements.parts = new[] { DB.GetItem<CharacterPartInfo>("Helmet_Leather") };
			var iron = Helmet(4).ToDecoding<CharacterPart>();
			// iron was decoded before the table was set and stays Helmet_Iron; replaced is decoded
			// afterwards and comes out as Helmet_Leather, with its rarity kept.
			GameDefaults.instance.partsReplacements = replacements;
			var replaced = Helmet(2).ToDecoding<CharacterPart>();

			Assert.Equal("Helmet_Iron", iron.info.name);
			Assert.Equal("Helmet_Leather", replaced.info.name);
			Assert.Equal("Rarity_Rare", replaced.rarity.name);
			Assert.Equal(4, iron.resistances.Single().value);
			// Parts compare by stat: iron's health 14 minus replaced's 12 gives 2.
			Assert.Equal(2, iron.CompareTo(replaced));
		}
	}
}
