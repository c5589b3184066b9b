/*
 * Logs the game in against a local game server and checks what reaches the profile, the key
 * currency, the shop and the screen. Every test but the transport one calls LogIn first.
 * Program.Execute and Program.Screen drive and read the GUI as text, WaitFor polls until a
 * condition holds, and EngineHost.RunSeconds advances game time for the timer test.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Vellatix;
using Vellatix.Duels;
using Vellatix.Json;
using Xunit;

namespace Duels.Tests {
	/// <summary>The game against the stand-in game server, on a free port of this machine.</summary>
	public class LoginTests : ServerScene {
		private readonly CurrencyInfo _keys;

		public LoginTests() {
			// Read by several tests after sync and timer steps have changed its value.
			_keys = DB.GetItem<CurrencyInfo>("Key");
		}

		[Fact]
		public void LoginReachesTheMenuWithTheProfileDecoded() {
			LogIn();
			var profile = App.instance.profile;
			Assert.Equal(4, profile.character.parts.Count);
			Assert.Equal(3, _keys.value);
			Assert.Equal(2, ShopController.instance.crateReceipts.Count);
			Assert.True(WaitFor(() => GUIPopups.instance.GetState(GameDefaults.instance.defaultLoadingScreen) == GUILayerFormState.None));
			var screen = Program.Screen();
			Assert.Contains(GUIFrames.instance.GetCurrentFrameInfo().name, screen);
			Assert.Contains("crateInfo=Crate_Wooden, cratePrice=1", screen);
		}

		[Fact]
		public void ErrorReplyShowsTheMappedText() {
			LogIn();
			App.instance.BuyCrate("Crate_Iron", null);
			Assert.True(WaitFor(() => Program.Screen().Contains("Insufficient keys")));
		}

		[Fact]
		public void TransportErrorShowsTheOverlay() {
			// Closed before CreateScene, so the first request fails and no profile is ever set.
			server.Close();
			Program.CreateScene();
			Assert.True(WaitFor(() => Program.Screen().Contains("ErrorOverlay")));
			Assert.Null(App.instance.profile);
		}

		[Fact]
		public void OnPortEightyARouteFollowsTheHostWithOneSlash() {
			var info = DB.GetItem<GameServerHostInfo>();
			// The host already carries the test server's port, so with port 80 the logged request
			// URL must show that port once and a single slash before the route.
			typeof(GameServerHostInfo).GetField("_host", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(info, "http://127.0.0.1:" + serverPort);
			typeof(GameServerHostInfo).GetField("_port", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(info, 80);
			var log = EngineHost.log;
			var lines = new List<string>();
			EngineHost.log = lines.Add;
			try {
				LogIn();
			} finally {
				// Restored in finally so a failed login cannot leave the list as the log sink for
				// later tests.
				EngineHost.log = log;
			}
			Assert.Contains(lines, l => l.StartsWith($"request: http://127.0.0.1:{serverPort}/general/login\r\n"));
		}

		[Fact]
		public void SyncUpdatesCurrenciesUnlessBusy() {
			LogIn();
			// The busy reply leaves the 3 keys from login untouched; only the plain reply applies
			// Key@Value 1.
			new GameServerResponse(new Hash { { "busy", true }, { "_u", new Hash { { "Key@Value", 1L } } } });
			Assert.Equal(3, _keys.value);
			new GameServerResponse(new Hash { { "_u", new Hash { { "Key@Value", 1L } } } });
			Assert.Equal(1, _keys.value);
		}

		[Fact]
		public void KeyTimerAddsAKeyWhenItRunsOut() {
			LogIn();
			// The server's clock, an hour ahead of the device's: the key is due in 2 seconds all the same.
			var now = DateTime.UtcNow.AddHours(1);
			SyncController.instance.UpdateValues(new Hash {
				{ "Key@Value", 2L }, { "Key@Max", 5L }, { "Key@Period", 600L },
				{ "Key@Current", now.ToString("o") }, { "Key@Expired", now.AddSeconds(2).ToString("o") } });
			// Current and Expired are 2 s apart whatever the device clock says: after 1 s the
			// count is still 2, and after 3 s it is 3.
			EngineHost.RunSeconds(1);
			Assert.Equal(2, _keys.value);
			EngineHost.RunSeconds(2);
			Assert.Equal(3, _keys.value);
		}
	}
}
