/*
 * Exercises clan creation, joining, leaving, chat, member previews and clan storage, both through
 * game commands and through HTTP posts plus a second Socket.IO client that acts as another member
 * on the same server. CreateClan and JoinIronWolves each log in and finish on the "Clan" frame
 * with Realtime connected, so the tests that use them can count on chat traffic arriving. Post
 * sends a JSON body to serverPort, blocks on the reply and parses it as a JSON object. frame and
 * clanScreen are read again on every use, so they always reflect whatever frame is current.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Vellatix;
using Vellatix.Duels;
using Xunit;

namespace Duels.Tests {
	/// <summary>Clans and the clan chat, against the stand-in game server and its realtime endpoint.</summary>
	public class ClanTests : ServerScene {

		/// <summary>
		/// Null when no frame info is current, so the comparisons against frame names simply fail
		/// instead of throwing.
		/// </summary>
		private static string frame => GUIFrames.instance.GetCurrentFrameInfo()?.name;

		private static ClanGUIView clanScreen => GUIFrames.instance.GetCurrentFrame().GetComponent<ClanGUIView>();

		private void CreateClan(string name) {
			LogIn();
			App.instance.ShowClans();
			Assert.True(WaitFor(() => frame == "ClanSearch"));
			Program.Execute("call ClanSearchFrameGUIView Create");
			// Pressing NextBadge once moves off the first badge, which is why
			// ACreatedClanIsThePlayersClan expects Badge_Lion.
			Program.Execute("call ClanCreationGUIView NextBadge");
			Program.Execute("type ClanCreationGUIView clanNameInputField " + name);
			Program.Execute("call ClanCreationGUIView Create");
			// Both conditions are waited for, because the chat tests need messages to arrive over
			// the realtime link.
			Assert.True(WaitFor(() => frame == "Clan" && Realtime.instance.isConnected));
		}

		private void JoinIronWolves() {
			LogIn();
			App.instance.ShowClans();
			Assert.True(WaitFor(() => frame == "ClanSearch"));
			// The server is expected to already hold Iron Wolves, with a single member out of 50
			// places.
			Assert.Contains("BaseClanGUIView name=Iron Wolves, badgeInfo=Badge_Wolf, maxMembers=50, currentMembers=1", Program.Screen());
			Program.Execute("call BaseClanGUIView ShowInfo");
			Assert.True(WaitFor(() => Showing("ClanInfo")));
			Assert.Contains("ClanMemberGUIView name=Wolfgar, role=leader", Program.Screen());
			Program.Execute("call ClanInfoGUIView Join");
			Assert.True(WaitFor(() => frame == "Clan" && Realtime.instance.isConnected));
		}

		private JsonObject Post(string route, JsonObject body) {
			using var http = new HttpClient();
			// The async calls are blocked on with .Result; the reply must be a JSON object, or the
			// cast below throws.
			var reply = http.PostAsync($"http://127.0.0.1:{serverPort}{route}", new StringContent(body.ToJsonString(), Encoding.UTF8, "application/json")).Result;
			return (JsonObject)JsonNode.Parse(reply.Content.ReadAsStringAsync().Result);
		}

		[Fact]
		public void ACreatedClanIsThePlayersClan() {
			CreateClan("Night Owls");
			Assert.Equal("Night Owls", profile.clan.name);
			Assert.Equal("Badge_Lion", profile.clan.badgeInfo.name);
			// The creator is the only member and holds the leader role.
			Assert.Equal("leader", profile.clan.members.Single().role);
			// The creator's join notice must already be on screen when CreateClan returns.
			Assert.Contains("ChatJoinLeaveMessageGUIView isJoin=True, text=" + profile.GetString("name") + " has joined clan", Program.Screen());
			Clan refreshed = null;
			// GetClan answers through its callback later, so refreshed is polled until it is set.
			App.instance.GetClan(c => refreshed = c);
			Assert.True(WaitFor(() => refreshed != null));
			Assert.Equal(profile.clan.id, refreshed.id);
		}

		[Fact]
		public void JoiningThenLeavingAClan() {
			JoinIronWolves();
			Assert.False(Showing("ClanInfo"));
			// The existing leader is listed first and the joining player after them.
			Assert.Equal(new[] { "Wolfgar", profile.GetString("name") }, profile.clan.members.Select(m => m.name));
			// Only the joining player is connected, so the count reads 1 of 2.
			Assert.Contains("onlineString=online : 1/2", Program.Screen());

			Program.Execute("call ClanGUIView Leave");
			// The wait needs both the clan to be cleared and the frame to move off "Clan".
			Assert.True(WaitFor(() => profile.clan == null && frame != "Clan"));
			App.instance.ShowClans();
			Assert.True(WaitFor(() => frame == "ClanSearch"));
			// After the player leaves, the clan is back to one member.
			Assert.Contains("name=Iron Wolves, badgeInfo=Badge_Wolf, maxMembers=50, currentMembers=1", Program.Screen());
		}

		[Fact]
		public void AWrittenMessageComesBackOverTheRealtimeLink() {
			CreateClan("Night Owls");
			Program.Execute("type ClanGUIView _chatInputField Hello clan");
			Program.Execute("call ClanGUIView Write");
			// Written at once, the two lines would reach the server side by side, and the one it is busy for comes after.
			Assert.True(WaitFor(() => clanScreen.messages.Count == 2));
			Program.Execute("type ClanGUIView _chatInputField Second line");
			Program.Execute("call ClanGUIView Write");
			Assert.True(WaitFor(() => clanScreen.messages.Count == 3));
			// Skip(1) drops the join notice; every remaining message must be a ChatPlayerMessage,
			// or Cast throws.
			var messages = clanScreen.messages.Skip(1).Cast<ChatPlayerMessage>();
			Assert.Equal(new[] { "Hello clan", "Second line" }, messages.Select(m => m.msg));
			Assert.True(messages.All(m => m.isPlayer));
			Assert.Contains("ChatPlayerMessageGUIView msg=Hello clan, author=" + profile.GetString("name") + ", role=leader, isPlayer=True", Program.Screen());

			// This Write sends whatever the input holds after the last send, and neither the
			// screen nor the server's stored messages may grow from it.
			Program.Execute("call ClanGUIView Write");
			// The condition is never true, so WaitFor simply runs the game for its full time to
			// let any stray send arrive; its false result is ignored.
			WaitFor(() => false, 1);
			Assert.Equal(3, clanScreen.messages.Count);
			// The server's clan record holds only the two written lines and not the join notice
			// shown first, so it counts 2 while the screen counts 3.
			Assert.Equal(2, Post("/clan", new JsonObject { ["id"] = profile.id })["clan"]["msgs"].AsArray().Count);
		}

		[Fact]
		public void AnOpenHandledAfterTheLinkDroppedAgainReturns() {
			// No login happens here; the test waits only until a profile exists.
			Program.CreateScene();
			Assert.True(WaitFor(() => profile != null));
			// The link is opening; the group is joined once it is open.
			Realtime.instance.SubscribeForGroupChanges("group");
			// SpinWait polls the socket from the test thread without running engine frames, so the
			// game has not yet handled the open.
			Assert.True(SpinWait.SpinUntil(() => Realtime.instance.sio.IsConnected, 10000));
			// Closing the server drops the link before the game gets to handle its open.
			server.Close();
			Assert.True(SpinWait.SpinUntil(() => !Realtime.instance.sio.IsConnected, 10000));
			// The open is handled now, with the link down again: the join waits for the next open.
			Assert.True(Task.Run(EngineHost.RunFrame).Wait(5000));
			// The game's own flag must stay false, even though the socket was open for a while.
			Assert.False(Realtime.instance.isConnected);
		}

		[Fact]
		public async Task AnotherMembersLinkBragAndLeaveReachTheChat() {
			JoinIronWolves();
			// The first member is Wolfgar, the leader, whose id is used both for the second link
			// and for the posts below.
			var leader = profile.clan.members.First().id;
			using var link = new SocketIOClient.SocketIO(new Uri($"http://127.0.0.1:{serverPort}"), new SocketIOClient.SocketIOOptions {
				Path = "/socket.io", Transport = SocketIOClient.Common.TransportProtocol.WebSocket, Query = new NameValueCollection { ["pid"] = leader } });
			await link.ConnectAsync();
			Assert.True(WaitFor(() => Program.Screen().Contains("onlineString=online : 2/2")));

			// The leader's first equipped part is fetched from the profile details, so there is a
			// real part id to brag with.
			var part = Post("/profiles/details", new JsonObject { ["id"] = leader, ["playerId"] = leader })["player"]["character"]["parts"][0];
			Post("/clan/brag", new JsonObject { ["id"] = leader, ["partId"] = (string)part["__id"] });
			Assert.True(WaitFor(() => clanScreen.messages.LastOrDefault() is ChatPartMessage));
			// The part and info fields both show the part's info, and isPlayer is False because
			// the author is Wolfgar.
			Assert.Contains("ChatPartMessageGUIView part=" + part["info"] + ", info=" + part["info"] + ", author=Wolfgar, role=leader, isPlayer=False", Program.Screen());

			await link.DisconnectAsync();
			// Closing the second link must drop the online count back to 1/2 before the leader
			// leaves.
			Assert.True(WaitFor(() => Program.Screen().Contains("onlineString=online : 1/2")));
			Post("/clan/leave", new JsonObject { ["id"] = leader, ["clanId"] = profile.clan.id });
			// The expected text matches the game's wording exactly, "leaved" included.
			Assert.True(WaitFor(() => Program.Screen().Contains("text=Wolfgar leaved clan")));
		}

		[Fact]
		public void AMembersDetailsShowInTheProfilePreview() {
			JoinIronWolves();
			Program.Execute("call ClanGUIView ShowMembers");
			Program.Execute("call ClanMemberGUIView ShowDetails");
			Assert.True(WaitFor(() => Showing("ProfilePreview")));
			// The preview lists Wolfgar's four parts in this order.
			Assert.Contains("PlayerGUIView character=Wolfgar [Helmet_Leather, Armor_Leather, Boots_Leather, Sword_Wooden]", Program.Screen());
			Program.Execute("call GUIHidePopup Hide");
			Assert.False(Showing("ProfilePreview"));
		}

		[Fact]
		public void AStoredPartIsTakenIntoTheInventory() {
			JoinIronWolves();
			Program.Execute("call ClanGUIView ShowInfo");
			Program.Execute("call ClanCharacterPartGUIView Compare");
			Assert.True(Showing("PartCompare"));
			// Compare pairs the stored Helmet_Iron with the helmet the player has equipped,
			// Helmet_Leather.
			Assert.Contains("CharacterPartCompareGUIView newPart=Helmet_Iron, existedPart=Helmet_Leather", Program.Screen());
			Program.Execute("call CharacterPartCompareGUIView Exchange");
			Assert.True(WaitFor(() => profile.inventory.parts.Any()));
			// The exchanged helmet is the only part in the inventory.
			Assert.Equal("Helmet_Iron", profile.inventory.parts.Single().info.name);
			Assert.False(Showing("PartCompare"));
			// After the exchange, only Sword_Iron is left in clan storage.
			Assert.Equal(new[] { "Sword_Iron" }, clanScreen.parts.OfType<ClanCharacterPart>().Select(p => p.part.info.name));
		}
	}
}
