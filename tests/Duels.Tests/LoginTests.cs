using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Threading;
using UnityEngine;
using Vellatix;
using Vellatix.Duels;
using Vellatix.Json;
using Xunit;

namespace Duels.Tests {
	/// <summary>The game against the stand-in game server, on a free port of this machine.</summary>
	public class LoginTests : Scene, IDisposable {
		private readonly HttpListener _server;
		private readonly CurrencyInfo _keys;

		public LoginTests() {
			_server = GameServerStandIn.Program.Listen(serverPort);
			_keys = DB.GetItem<CurrencyInfo>("Key");
		}

		public void Dispose() {
			_server.Close();
		}

		/// <summary>Runs frames at about their real pace, so that replies from the server can come in.</summary>
		private static bool WaitFor(Func<bool> condition, float seconds = 10) {
			var clock = Stopwatch.StartNew();
			while (!condition()) {
				if (clock.Elapsed.TotalSeconds > seconds) {
					return false;
				}
				EngineHost.RunFrame();
				Thread.Sleep(5);
			}
			return true;
		}

		private void LogIn() {
			Program.CreateScene();
			Assert.True(WaitFor(() => App.instance.profile != null && GUIFrames.instance.GetCurrentFrameInfo() != null));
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
			Assert.Contains("character=" + profile.character.name, screen);
			Assert.Contains("keys=3", screen);
		}

		[Fact]
		public void ErrorReplyShowsTheMappedText() {
			LogIn();
			// The stand-in has no crate to open for a new player: it answers with an error.
			App.instance.OpenCrate();
			Assert.True(WaitFor(() => Program.Screen().Contains("General error")));
		}

		[Fact]
		public void TransportErrorShowsTheOverlay() {
			_server.Close();
			Program.CreateScene();
			Assert.True(WaitFor(() => Program.Screen().Contains("ErrorOverlay")));
			Assert.Null(App.instance.profile);
		}

		[Fact]
		public void SyncUpdatesCurrenciesUnlessBusy() {
			LogIn();
			new GameServerResponse(new Hash { { "busy", true }, { "_u", new Hash { { "Key@Value", 1L } } } });
			Assert.Equal(3, _keys.value);
			new GameServerResponse(new Hash { { "_u", new Hash { { "Key@Value", 1L } } } });
			Assert.Equal(1, _keys.value);
		}

		[Fact]
		public void KeyTimerAddsAKeyWhenItRunsOut() {
			LogIn();
			var now = DateTime.UtcNow;
			SyncController.instance.UpdateValues(new Hash {
				{ "Key@Value", 2L }, { "Key@Max", 5L }, { "Key@Period", 600L },
				{ "Key@Current", now.ToString("o") }, { "Key@Expired", now.AddSeconds(2.5).ToString("o") } });
			EngineHost.RunSeconds(1);
			Assert.Equal(2, _keys.value);
			EngineHost.RunSeconds(2);
			Assert.Equal(3, _keys.value);
		}
	}
}
