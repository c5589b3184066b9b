/*
 * Checks fights end to end by sending commands with Program.Execute and reading the game's state
 * from Program.Screen text and its singleton instances. Every test first goes through LogInToMenu,
 * which drops any pending crate reward so the fight menu can show. A test then moves from a fight
 * button to the versus popup and into the battle. ShowLootVersus or a Fight command has to come
 * before StartBattle, because StartBattle presses the versus screen's button. The loot test
 * records every action through BattleController.DamageDealt and compares the record with the
 * battle's own action list and final health, while the ranked test compares mmr before and after.
 */
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Vellatix;
using Vellatix.Duels;
using Xunit;

namespace Duels.Tests {
	/// <summary>Battles against the stand-in game server, from the versus screen back to the menu.</summary>
	public class BattleTests : ServerScene {
		/// <summary>Logs in and drops the starting crate, if any, so that the menu with its fight buttons shows.</summary>
		private void LogInToMenu() {
			LogIn();
			// A pending reward covers the menu, so it is dropped first; without a pending reward
			// no command is sent.
			if (App.instance.profile.unclaimedReward != null) {
				Program.Execute("call CrateRewardGUIView Drop");
			}
			Assert.True(WaitFor(InMenu));
		}

		/// <summary>
		/// Both conditions are needed, so this stays false while a finished battle's controller
		/// still exists behind the menu.
		/// </summary>
		private static bool InMenu() {
			return Program.Screen().Contains("LootFightGUIView") && BattleController.instance == null;
		}

		private static bool Playing(BattleCharacterController fighter, string state) {
			// Only animator layer 0 is read, so a state playing on another layer would never
			// match.
			return fighter.animatorTransform.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);
		}

		/// <summary>Finds a loot opponent, whose versus screen shows.</summary>
		private static VersusGUIView ShowLootVersus() {
			Program.Execute("call LootFightGUIView Fight");
			Assert.True(WaitFor(() => Showing("Versus")));
			return Popup<VersusGUIView>("Versus");
		}

		/// <summary>Starts the battle of the versus screen.</summary>
		private static BaseBattle StartBattle() {
			Program.Execute("call VersusGUIView StartBattle");
			// The wait is for battleStarted rather than just for a controller to exist, so the
			// battle returned is the one that is running.
			Assert.True(WaitFor(() => BattleController.instance != null && BattleController.instance.battleStarted));
			return BattleController.instance.battle;
		}

		[Fact]
		public void LootBattleReplaysEveryActionAndEndsWithTheServersWinner() {
			LogInToMenu();
			var played = new List<BattleAction>();
			// Every action the controller reports is appended to played, for comparison with the
			// battle's action list.
			BattleController.DamageDealt += played.Add;
			// Loot opponents are random: the player fights until a battle is won, whose rewards show.
			for (var fight = 1; ; fight++) {
				// Ten fights at most, so a run of random losses fails the test instead of looping
				// forever.
				Assert.True(fight <= 10, "no loot battle won");
				// played is emptied for each fight, so a lost fight's actions never mix into the
				// next comparison.
				played.Clear();
				Program.Execute("call LootFightGUIView Fight");
				Assert.True(WaitFor(() => Program.Screen().Contains("VersusGUIView")));
				var battle = StartBattle();
				var controller = BattleController.instance;
				// isWin is seen from player 1's side: when it is true, player1Controller must
				// reach Victory and player2Controller Defeat, and the other way round otherwise.
				var winner = battle.isWin ? controller.player1Controller : controller.player2Controller;
				var loser = battle.isWin ? controller.player2Controller : controller.player1Controller;
				Assert.True(WaitFor(() => Playing(winner, "Victory") && Playing(loser, "Defeat"), 30));
				Assert.Equal(battle.actions, played);
				// Player 1's expected health is the battle's starting health, minus the Offensive
				// values player 2 dealt, plus the Defensive values player 1 gained; for example
				// 100 - (12 + 8) + 5 = 85 must equal the controller's health.
				Assert.Equal(battle.player1Health - played.Where(a => a.player == 2 && a.info.type == BattleValueType.Offensive).Sum(a => a.value)
					+ played.Where(a => a.player == 1 && a.info.type == BattleValueType.Defensive).Sum(a => a.value), controller.player1Controller.health);
				// A lost fight goes back to the menu without rewards, and the next fight may start
				// only once InMenu holds again.
				if (!battle.isWin) {
					Assert.True(WaitFor(InMenu));
					continue;
				}
				// The part count is read before any reward is taken, so the final count can be
				// compared against it.
				var parts = App.instance.profile.inventory.parts.Count;
				var rewards = ((LootBattle)battle).rewards.ToList();
				Assert.NotEmpty(rewards);
				foreach (var reward in rewards) {
					// Rewards show one at a time in the battle's order, and each must be taken
					// before the next one appears.
					Assert.True(WaitFor(() => Program.Screen().Contains("RewardGUIView reward=" + reward)));
					Program.Execute("call RewardGUIView Take");
				}
				// A won battle brings the loot crate to open.
				Assert.True(WaitFor(() => BattleController.instance == null && Program.Screen().Contains("CrateRewardGUIView")));
				Assert.NotNull(App.instance.profile.unclaimedReward);
				// Only character-part rewards add parts: with 3 parts before and 2
				// CharacterPartReward among the rewards, 5 are expected, and key rewards add
				// nothing.
				Assert.Equal(parts + rewards.OfType<CharacterPartReward>().Count(), App.instance.profile.inventory.parts.Count);
				BattleController.DamageDealt -= played.Add;
				return;
			}
		}

		[Fact]
		public void RerollGivesANewOpponentOnlyForAWatchedVideo() {
			LogInToMenu();
			var versus = ShowLootVersus();
			var opponent = versus.opponentCharacter;
			// With no watched video, the reroll must leave the opponent unchanged. Nothing can be
			// awaited here, so 30 frames are run to give any change time to happen before the
			// same-object check.
			RewardBasedVideoAd.Instance.watched = false;
			Program.Execute("call VersusGUIView RerollCharacter");
			EngineHost.RunFrames(30);
			Assert.Same(opponent, versus.opponentCharacter);

			// Once a video counts as watched, the reroll must swap in a different opponent object,
			// which may take several frames.
			RewardBasedVideoAd.Instance.watched = true;
			Program.Execute("call VersusGUIView RerollCharacter");
			Assert.True(WaitFor(() => versus.opponentCharacter != opponent));
		}

		[Fact]
		public void VersusScreenShowsEachNewOpponentAndEmptyBarsWithoutResistances() {
			LogInToMenu();
			var versus = ShowLootVersus();
			var opponent = versus.opponentCharacter;
			// Resistances are cleared on both characters' parts, and every resistance row must
			// then show zero for both bars, with no frames run in between.
			versus.playerCharacter.parts.Concat(opponent.parts).ToList().ForEach(p => p.resistances.Clear());
			Assert.All(versus.resistsList, w => Assert.Equal((0f, 0f), (w.progressPlayer, w.progressOpponent)));

			// Hiding the versus screen and showing it again must bring a new opponent object.
			GUIGame.instance.HideVersusScreen();
			Assert.NotSame(opponent, ShowLootVersus().opponentCharacter);
		}

		[Fact]
		public void RankedBattleCompletesWithItsMmrChange() {
			LogInToMenu();
			Program.Execute("call RankBaseGUIView ShowRankingGroup");
			Assert.True(WaitFor(() => Program.Screen().Contains("RankGUIView")));
			// The group object shown now is kept, because the end of the test expects this same
			// instance to take the new mmr.
			var group = RankingController.instance.rankingGroup;
			var ranks = group.ranks;
			var mmr = ranks.First(r => r.isPlayer).mmr;
			// The index of the first rank that is not the player's is added after '#', which picks
			// the RankGUIView whose Fight is called.
			Program.Execute("call RankGUIView#" + ranks.FindIndex(r => !r.isPlayer) + " Fight");
			Assert.True(WaitFor(() => Program.Screen().Contains("VersusGUIView")));
			var battle = (RankedBattle)StartBattle();
			// The new total must equal the old mmr plus the delta, for example 1200 + (-15) =
			// 1185.
			Assert.Equal(mmr + battle.mmrDelta, battle.mmrTotal);
			Assert.True(WaitFor(() => Program.Screen().Contains("RankedFightWinGUIView"), 30));
			// The win screen's text must carry the same isWin and mmrDelta that the battle object
			// holds.
			Assert.Contains("isWin=" + battle.isWin + ", mmrDelta=" + battle.mmrDelta, Program.Screen());

			Program.Execute("call RankedFightWinGUIView CompleteBattle");
			if (battle.isWin) {
				// A win's keys show before the menu.
				Assert.True(WaitFor(() => Program.Screen().Contains("isKeys=True")));
				Program.Execute("call RewardGUIView Take");
			}
			Assert.True(WaitFor(InMenu));
			// The group shown before has heard of the change over the realtime link and come again.
			Assert.True(WaitFor(() => group.ranks.First(r => r.isPlayer).mmr == battle.mmrTotal));
			Program.Execute("call RankBaseGUIView ShowRankingGroup");
			// The group loaded again after reopening must also show the new total.
			Assert.True(WaitFor(() => RankingController.instance.rankingGroup.ranks.First(r => r.isPlayer).mmr == battle.mmrTotal));
		}
	}
}
