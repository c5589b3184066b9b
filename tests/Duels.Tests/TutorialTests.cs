/*
 * Plays a new player's server tutorial end to end: three fights that each bring a crate, choosing
 * a part, and completing with a name. Each step waits for the rendered screen text before calling
 * the next GUI method, and the running battle is read from BattleController.
 */
using System.Linq;
using Vellatix;
using Vellatix.Duels;
using Xunit;

namespace Duels.Tests {
	/// <summary>The server tutorial of a new player: its three battles, the part of its crate, its completion.</summary>
	public class TutorialTests : ServerScene {
		[Fact]
		public void TheServerTutorialFromLoginToItsCompletion() {
			LogIn();
			Assert.True(App.instance.isTutorial);
			// The crate shown at login is dropped before step 0 is awaited.
			Program.Execute("call CrateRewardGUIView Drop");
			for (var step = 0; step < 3; step++) {
				Assert.True(WaitFor(() => Program.Screen().Contains("TutorialGUIView step=" + step + ", canFight=True")));
				Program.Execute("call TutorialGUIView Fight");
				Assert.True(WaitFor(() => Program.Screen().Contains("VersusGUIView")));
				Program.Execute("call VersusGUIView StartBattle");
				Assert.True(WaitFor(() => BattleController.instance != null && BattleController.instance.battleStarted));
				var battle = (TutorialBattle)BattleController.instance.battle;
				Assert.NotEmpty(battle.actions);
				// Won or lost, the battle brings its crate.
				Assert.True(WaitFor(() => BattleController.instance == null && Program.Screen().Contains("TutorialMenuCrate"), 30));
				Assert.Equal(battle.crateReward.info, App.instance.profile.unclaimedReward.info);
				Program.Execute("call CrateRewardGUIView Drop");
			}
			Assert.True(WaitFor(() => Program.Screen().Contains("canChoosePart=True")));
			Program.Execute("call TutorialGUIView ChoosePart");
			Assert.Contains("parts=[Sword_Iron, Helmet_Iron]", Program.Screen());
			// #1 picks the second listed part, Helmet_Iron.
			Program.Execute("call CharacterPartGUIView#1 Apply");
			var part = App.instance.tutorial.choosedPart;
			Assert.Equal("Helmet_Iron", part.info.name);
			Assert.Contains("canComplete=True", Program.Screen());

			// No name typed: the server refuses, the tutorial goes on.
			Program.Execute("call TutorialGUIView Complete");
			Assert.True(WaitFor(() => Program.Screen().Contains("ErrorOverlay")));
			Assert.True(App.instance.isTutorial);
			Program.Execute("type TutorialGUIView _nameInputField Hero");
			Program.Execute("call TutorialGUIView Complete");
			Assert.True(WaitFor(() => GUIFrames.instance.GetCurrentFrameInfo().name == "MainMenu"));
			Assert.False(App.instance.isTutorial);
			Assert.Equal("Hero", App.instance.profile.character.name);
			// The chosen part ends up on the character after completion.
			Assert.Contains(App.instance.profile.character.parts, p => p.id == part.id);
			Assert.True(WaitFor(() => RankingController.instance.rankBase.isActive));
		}
	}
}
