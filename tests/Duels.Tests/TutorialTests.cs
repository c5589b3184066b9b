using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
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
			Assert.Contains(App.instance.profile.character.parts, p => p.id == part.id);
			Assert.True(WaitFor(() => RankingController.instance.rankBase.isActive));
		}

		[Fact]
		public void TheServerEndsTheTutorialOnlyAfterItsBattlesWithAPartOfItsCrate() {
			var server = new GameServerStandIn.Server((JsonObject)JsonNode.Parse(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "catalogue.json"))));
			var login = server.Handle("POST", "/general/login", new JsonObject { ["ids"] = new JsonArray("device") });
			var id = (string)login["profile"]["_id"];
			var partId = (string)login["tutorial"]["partCrate"]["rewards"][0]["reward"]["__id"];
			JsonObject Post(string route, JsonObject body) { body["id"] = id; return server.Handle("POST", route, body); }
			JsonObject Complete(string name, string part) => Post("/general/tutorial/complete", new JsonObject { ["name"] = name, ["partId"] = part });
			string Error(JsonObject reply) => (string)reply["error"]?["msg"];

			Assert.Equal("The tutorial's battles are not done", Error(Complete("Hero", partId)));
			for (var i = 0; i < 3; i++) {
				Assert.Null(Error(Post("/battle/random/complete", new JsonObject())));
				Post("/crates/cancel", new JsonObject());
			}
			Assert.Equal("No active battle to complete", Error(Post("/battle/random/complete", new JsonObject())));
			Assert.Equal("Empty name", Error(Complete(" ", partId)));
			Assert.StartsWith("Unknown part", Error(Complete("Hero", "other")));
			var character = Complete("Hero", partId)["character"];
			Assert.Equal("Hero", (string)character["name"]);
			Assert.Contains(character["parts"].AsArray(), p => (string)p["__id"] == partId);
			Assert.Null(server.Handle("POST", "/general/login", new JsonObject { ["id"] = id })["tutorial"]);
		}
	}
}
