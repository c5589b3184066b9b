/*
 * Exercises the game's action, mastery, inventory and notice screens against GameServer.instance,
 * checking both the client profile and the server's own copy of it. Each test logs in, acts
 * through GUI views, console commands run by Program.Execute, or App calls, and then polls with
 * WaitFor until the asynchronous server reply has been applied. The helpers find views by scanning
 * every scene root, and they read the server's copy of the profile from the "profile" child of a
 * fresh Login reply. Tests that subscribe to static Profile events remove their handlers in
 * finally, so the handlers do not outlive the test.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using GameAnalyticsSDK;
using Vellatix;
using Vellatix.Duels;
using Vellatix.Duels.Notices;
using Vellatix.Json;
using Xunit;

namespace Duels.Tests {
	/// <summary>Battle actions, masteries, inventory parts and notices, against the stand-in game server.</summary>
	public class ActionTests : ServerScene {
		/// <summary>
		/// Read from GameDefaults on every access rather than cached, so each assert sees the value
		/// from the latest reply.
		/// </summary>
		private static int masteryPoints => GameDefaults.instance.masteryPoints.value;

		/// <summary>
		/// Searches the hierarchy under every scene root, so it finds views wherever the GUI has
		/// placed them.
		/// </summary>
		private static T[] Shown<T>() where T : Component {
			return EngineHost.roots.SelectMany(r => r.GetComponentsInChildren<T>()).ToArray();
		}

		/// <summary>
		/// Single throws unless exactly one row shows that action, so a missing or duplicated row
		/// fails the test here.
		/// </summary>
		private static ProfileActionGUIListItemView Row(string info) {
			return Shown<ProfileActionGUIListItemView>().Single(r => r.info.name == info);
		}

		/// <summary>
		/// Looks in the client profile, not the server's copy, and also requires exactly one match.
		/// </summary>
		private static ProfileAction Action(string info) {
			return profile.actions.Single(a => a.info.name == info);
		}

		/// <summary>The player's profile as the server keeps it, from a new login reply; null while the server is busy.</summary>
		private static IDictionary<string, object> ServerProfile() {
			// Login answers through a callback, so the reply is stored and polled for; the assert
			// fails the test if it never arrives.
			GameServerResponse response = null;
			GameServer.instance.Login(r => response = r);
			Assert.True(WaitFor(() => response != null));
			return response.json.GetChild<IDictionary<string, object>>("profile");
		}

		private static int ServerHandIndex(string info) {
			var server = ServerProfile();
			// Returns -2 when the server gives no profile, a value distinct from any hand slot and
			// from the -1 of an action out of hand. A WaitFor that polls this therefore keeps
			// waiting instead of throwing.
			return server == null ? -2 : server.GetChildren<IDictionary<string, object>>("actions").Single(a => a.GetString("info") == info).GetInt32("index");
		}

		private void OpenActionsPage() {
			LogIn();
			GUIGame.instance.ShowMainMenu();
			// A new player's page shows four action rows; the tests below rely on them being
			// built.
			Assert.True(WaitFor(() => Shown<ProfileActionGUIListItemView>().Length == 4));
		}

		/// <summary>Opens the crate of a new player and keeps its part in the inventory.</summary>
		private CharacterPart TakeCratePart() {
			// Both steps are console commands. A new player's inventory is otherwise empty, so
			// Single finds exactly the crate's part.
			Program.Execute("call CrateRewardGUIView Open");
			Assert.True(WaitFor(() => Showing("PartReward")));
			Program.Execute("call RewardGUIView Take");
			return profile.inventory.parts.Single();
		}

		[Fact]
		public void ActionsPageListsTheHandAndEachDamageType() {
			OpenActionsPage();
			var lists = Shown<ProfileActionsGUIView>().Single().transform;
			// The hand list holds its rows in slot order: Slash in slot 0, Heal in slot 1.
			Assert.Equal(new[] { "Action_Slash", "Action_Heal" }, lists.Find("InHand").GetComponentsInChildren<ProfileActionGUIListItemView>().Select(r => r.info.name));
			Assert.Equal("Action_Fireball", lists.Find("Fire").GetComponentInChildren<ProfileActionGUIListItemView>().info.name);
			Assert.Empty(lists.Find("Physical").GetComponentsInChildren<ProfileActionGUIListItemView>());
			// Stat_Strength 10 of the wooden sword times 1.2.
			Assert.Contains("damageValue=12, lvl=1, nextLvl=10, nextLvlProgress=0.4, baseAction=Action_Fireball, info=Action_Fireball, icon=null, damageType=DamageType_Fire", Program.Screen());
			// Clicking a row opens its details, and the screen dump then shows the heal effect.
			Row("Action_Heal").OnClick();
			Assert.Contains("valuePercent=50, affectedStatInfo=Stat_Health, valueType=Heal", Program.Screen());
		}

		[Fact]
		public void ReplacingAnActionInHandGivesItsSlotToThePickedOne() {
			OpenActionsPage();
			// StartReplacing enters replace mode, and the next row clicked takes the replaced
			// action's slot.
			Row("Action_Slash").StartReplacing();
			Assert.True(Shown<ProfileActionsGUIView>().Single().replaceMode);
			Row("Action_Fireball").OnClick();

			// The local swap is immediate, but the server copy is saved asynchronously, so it is
			// polled. After that, Slash must be out of hand (-1) there too.
			Assert.Equal(0, Action("Action_Fireball").inHandIndex);
			Assert.False(Action("Action_Slash").isInHand);
			Assert.False(Row("Action_Slash").isInHand);
			Assert.True(WaitFor(() => ServerHandIndex("Action_Fireball") == 0));
			Assert.Equal(-1, ServerHandIndex("Action_Slash"));
		}

		[Fact]
		public void PickingAnActionInHandLeavesReplaceModeWithoutAChange() {
			OpenActionsPage();
			Row("Action_Slash").StartReplacing();
			// Picking an action that is already in hand only leaves replace mode; Slash and Heal
			// keep slots 0 and 1.
			Row("Action_Heal").OnClick();
			Assert.False(Shown<ProfileActionsGUIView>().Single().replaceMode);
			Assert.Equal(new[] { 0, 1 }, new[] { Action("Action_Slash").inHandIndex, Action("Action_Heal").inHandIndex });
		}

		[Fact]
		public void LevellingUpAnActionShowsTheLevelUpPopup() {
			OpenActionsPage();
			// The old object is kept to show that levelling up replaces the entry in
			// profile.actions instead of updating it.
			var slash = Action("Action_Slash");
			Row("Action_Slash").OnClick();
			Assert.Contains("isUpgradable=True", Program.Screen());
			Program.Execute("call ProfileActionGUIPopupItemView LevelUp");
			Assert.True(WaitFor(() => Showing("ActionLevelUp")));

			var levelUp = Shown<ProfileActionLevelUpGUIItemView>().Single();
			// The multiplier is shown as a percent, 100 before and 125 after; the damage values
			// come from the sword's Stat_Strength 10.
			Assert.Equal(("100", "125", 10, 12), (levelUp.multiplierBeforeString, levelUp.multiplierAfterString, levelUp.damageValueBefore, levelUp.damageValueAfter));
			Assert.DoesNotContain(slash, profile.actions);
			// At level 2 the next-level threshold is 30, where level 1 showed nextLvl=10.
			Assert.Equal((2, 30), (Action("Action_Slash").lvl, Action("Action_Slash").nextLvl));
			Assert.Equal(2, Row("Action_Slash").lvl);
			Assert.False(Shown<ProfileActionGUIPopupItemView>().Single().isUpgradable);
			// Without the sword, the character has no Stat_Strength to deal damage with.
			profile.character.parts.RemoveAll(p => p.statInfo.name == "Stat_Strength");
			// Both damage values fall to 0 once the strength part is gone, so the popup computes
			// them from the current character instead of storing them at level-up.
			Assert.Equal((0, 0), (levelUp.damageValueBefore, levelUp.damageValueAfter));
			levelUp.Skip();
			Assert.False(Showing("ActionLevelUp"));
		}

		[Fact]
		public void ActionDetailsShowTheActionAtItsCurrentLevel() {
			LogIn();
			// The details are built from the catalogue entry wrapped for the mastery screen, at
			// level 1 with 100 percent damage; after LevelUp they show the level 2 value of 125.
			GUIGame.instance.ShowActionDetails(new MasteryDetailGUIItemView.MasteryBattleActionGUIWrapper(DB.GetItem<BattleActionInfo>("Action_Slash")));
			Assert.True(Showing("ActionDetails"));
			Assert.Contains("valuePercent=100, affectedStatInfo=Stat_Strength, valueType=Damage", Program.Screen());

			Program.Execute("call ProfileActionGUIPopupItemView LevelUp");
			Assert.True(WaitFor(() => Showing("ActionLevelUp")));
			Assert.Contains("valuePercent=125", Program.Screen());
		}

		[Fact]
		public void EquippingAPartMovesTheWornOneToTheInventory() {
			LogIn();
			var part = TakeCratePart();
			// This is the part of the same type the character wears now; equipping the new part
			// must move it into the inventory.
			var worn = profile.character.PartByType(part.info.type);
			App.instance.Equip(part);
			Assert.True(WaitFor(() => profile.character.parts.Contains(part)));
			Assert.Same(worn, profile.inventory.parts.Single());
			var server = ServerProfile();
			// The server's character lists its parts by "__id".
			Assert.Contains(part.id, server.GetChild<IDictionary<string, object>>("character").GetChildren<IDictionary<string, object>>("parts").Select(p => p.GetString("__id")));

			// The part is already worn and no longer in the inventory, so a second Equip ends in
			// an "Unknown part" message.
			App.instance.Equip(part);
			Assert.True(WaitFor(() => Program.Screen().Contains("Unknown part")));
		}

		[Fact]
		public void DisassemblingAPartGivesItsMasteryPointsAndLightsTheMasteriesNotice() {
			LogIn();
			var notice = NoticeController.instance.GetNotice(DB.GetItem<NoticeInfo>("Notice_Masteries"));
			// The notice is cleared first, so the final assert proves that disassembling lit it.
			notice.ClearNotices();
			Assert.False(notice.HasNotices());
			var part = TakeCratePart();
			var acquired = 0;
			System.Action<int> onAcquired = n => acquired += n;
			// OnMasteryAcquired is static, so the handler is removed in finally to keep it out of
			// later tests.
			Profile.OnMasteryAcquired += onAcquired;
			try {
				App.instance.Disassemble(part);
				Assert.True(WaitFor(() => acquired > 0));
			} finally {
				Profile.OnMasteryAcquired -= onAcquired;
			}
			Assert.Equal(part.mpdpoints, acquired);
			// A new player has 3 free points; the next test spends 2 of them and leaves 1.
			Assert.Equal(3 + part.mpdpoints, masteryPoints);
			Assert.Empty(profile.inventory.parts);
			Assert.True(notice.HasNotices());
		}

		[Fact]
		public void ChangingMasteriesSpendsTheFreePointsOrFailsWithoutThem() {
			LogIn();
			var verified = 0;
			System.Action onVerified = () => verified++;
			Profile.OnMasteriesVerified += onVerified;
			try {
				// Puts 2 points into the first mastery. OnMasteriesVerified fires once the server
				// accepts the change.
				profile.masteries[0].points = 2;
				App.instance.ChangeMasteries();
				Assert.True(WaitFor(() => verified == 1));
				Assert.Equal(1, masteryPoints);
				Assert.Equal(3, profile.earnedMasteryPoints);
				// The spend is also recorded as a GameAnalytics resource sink of 2 MasteryPoint,
				// naming the mastery.
				Assert.Contains("Resource Sink currency=MasteryPoint amount=2 itemType=MasteryChanged itemId=" + profile.masteries[0].info.name, GameAnalytics.recorded);

				// Only 1 free point is left, so asking 2 more for the second mastery fails and
				// verified stays at 1.
				profile.masteries[1].points = 2;
				App.instance.ChangeMasteries();
				Assert.True(WaitFor(() => Program.Screen().Contains("Not enough mastery points")));
				Assert.Equal(1, verified);
			} finally {
				Profile.OnMasteriesVerified -= onVerified;
			}
		}

		[Fact]
		public void ANewPartLightsTheInventoryNoticeUntilItIsSeen() {
			LogIn();
			var notice = NoticeController.instance.GetNotice(DB.GetItem<NoticeInfo>("Notice_Inventory"));
			Assert.False(notice.HasNotices());
			var part = TakeCratePart();
			Assert.True(notice.HasNotices());
			// The tabs are read only after the main menu reports that it has loaded.
			Assert.True(WaitFor(() => Shown<MainMenuGUIView>().Any(m => m.loaded)));
			var tab = Shown<MainMenuTabGUIView>().Single(t => t.noticeInfo.name == "Notice_Inventory");
			var model = tab.GetComponentInChildren<ItemModelNoticeInfo>();
			Assert.True(model.hasNotices);
			Assert.True(tab.hasNewStuff);
			// The active Badge object is what shows the notice on the tab.
			Assert.True(model.transform.Find("Badge").gameObject.activeSelf);

			// Comparing the part counts as seeing it, which clears the notice and hides the badge.
			GUIGame.instance.CompareParts(part);
			Assert.False(notice.HasNotices());
			Assert.False(model.transform.Find("Badge").gameObject.activeSelf);
		}

		[Fact]
		public void TheMainMenuShownAgainListensOnceForRankingRefreshes() {
			LogIn();
			GUIGame.instance.ShowMainMenu();
			Assert.True(WaitFor(() => Shown<MainMenuGUIView>().Any(m => m.loaded)));
			// Showing clans removes the main menu, so the menu shown next is a fresh
			// MainMenuGUIView.
			App.instance.ShowClans();
			Assert.True(WaitFor(() => !Shown<MainMenuGUIView>().Any()));
			GUIGame.instance.ShowMainMenu();
			Assert.True(WaitFor(() => Shown<MainMenuGUIView>().Any(m => m.loaded)));
			// OnRefresh is a private static delegate read by reflection. Exactly one of its
			// handlers may target a menu, so the first menu must have stopped listening.
			var onRefresh = (System.Action)typeof(RankingController).GetField("OnRefresh", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			Assert.Single(onRefresh.GetInvocationList(), d => d.Target is MainMenuGUIView);
		}

		[Fact]
		public void TheRankNoticeIsOnWhileTheSeenPlaceDiffers() {
			LogIn();
			// Waits until the ranking has arrived before the notice is checked.
			Assert.True(WaitFor(() => RankingController.instance.rankBase != null));
			var notice = NoticeController.instance.GetNotice(DB.GetItem<NoticeInfo>("Notice_RankPlace"));
			// A seen place that differs from the current one keeps the notice on.
			ProfileLocalData.instance.rankSeen = 4;
			Assert.True(notice.HasNotices());
			notice.ClearNotices();
			Assert.False(notice.HasNotices());
			// Clearing the notice stores -1 as the seen place.
			Assert.Equal(-1, ProfileLocalData.instance.rankSeen);
		}
	}
}
