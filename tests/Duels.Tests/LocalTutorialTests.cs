using System.Linq;
using System.Reflection;
using UnityEngine;
using Vellatix;
using Vellatix.Duels;
using Vellatix.uGUI;
using Xunit;

namespace Duels.Tests {
	/// <summary>The inventory page's tips (a two-step local tutorial kept in ProfileLocalData), against the stand-in game server.</summary>
	public class LocalTutorialTests : ServerScene {
		private static bool Tip(string step) {
			return Program.Screen().Contains("TutorialStepGUIView step=" + step + ",");
		}

		private static void OpenMainMenu() {
			GUIGame.instance.ShowMainMenu();
			// Leaving the rank page reads the ranking, which comes in after the login.
			Assert.True(WaitFor(() => Object.FindObjectOfType<MainMenuGUIView>() != null && Object.FindObjectOfType<MainMenuGUIView>().loaded
				&& RankingController.instance.rankBase != null));
		}

		[Fact]
		public void TipShowsOnceAndNotAgainAfterItIsCompleted() {
			LogIn();
			OpenMainMenu();
			Assert.True(WaitFor(() => Tip("InventoryParts")));
			// The masteries page stays locked until the last tip is done.
			var pages = Object.FindObjectOfType<ScrollrectAutoCloser>();
			pages.page = 2;
			Assert.Equal(0, pages.page);

			Object.FindObjectOfType<TutorialStepGUIView>().CompleteStep();
			Assert.True(WaitFor(() => Tip("InventoryEquip")));
			Object.FindObjectOfType<TutorialStepGUIView>().CompleteStep();
			Assert.True(WaitFor(() => !Program.Screen().Contains("TutorialTip")));
			pages.page = 2;
			Assert.Equal(2, pages.page);

			// A restart on the same device: the completed steps come back from ProfileLocalData.
			EngineHost.Quit();
			EngineHost.Reset();
			DB.Clear();
			typeof(GameServerHostInfo).GetField("_port", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(DB.GetItem<GameServerHostInfo>(), serverPort);
			LogIn();
			OpenMainMenu();
			EngineHost.RunSeconds(1);
			Assert.DoesNotContain("TutorialTip", Program.Screen());
		}
	}
}
