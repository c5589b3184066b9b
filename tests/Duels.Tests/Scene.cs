using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Vellatix;
using Vellatix.Duels;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Duels.Tests {
	/// <summary>
	/// A fresh engine and DB for each test, with the game's own assets, and the game server setting pointed at a
	/// free port of this machine, where nothing answers unless the test starts the stand-in server there.
	/// </summary>
	public abstract class Scene {
		protected readonly int serverPort;

		protected Scene() {
			// The test's thread runs the frame loop, as the game's main thread does, but it is one of the thread pool's
			// threads, at first as many as the cores: the pool keeps more ready for the stand-in server, the realtime
			// links and the web requests of this process, which would otherwise wait for it to add them, slowly on a busy machine.
			ThreadPool.SetMinThreads(16, 16);
			EngineHost.Reset();
			DB.Clear();
			Application.platform = RuntimePlatform.Android;
			Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "DuelsTests-" + Path.GetRandomFileName());
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			serverPort = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			typeof(GameServerHostInfo).GetField("_port", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(DB.GetItem<GameServerHostInfo>(), serverPort);
			typeof(RealtimeServerHostInfo).GetField("_port", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Resources.Load<RealtimeServerHostInfo>("DB/Server/RealtimeServerHost"), serverPort);
		}
	}

	/// <summary>The game against the stand-in game server on that port.</summary>
	public abstract class ServerScene : Scene, IDisposable {
		protected readonly HttpListener server;

		protected ServerScene() {
			server = GameServerStandIn.Program.Listen(serverPort);
		}

		public void Dispose() {
			server.Close();
		}

		/// <summary>Runs frames at about their real pace, so that replies from the server can come in.</summary>
		protected static bool WaitFor(Func<bool> condition, float seconds = 10) {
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

		protected static Profile profile => App.instance.profile;

		protected static bool Showing(string popup) {
			return GUIPopups.instance.GetCurrentPopups().Any(p => p.formInfo.name == popup);
		}

		protected static T Popup<T>(string popup) where T : Component {
			return GUIPopups.instance.GetCurrentPopups().First(p => p.formInfo.name == popup).GetComponent<T>();
		}

		protected void LogIn() {
			Program.CreateScene();
			Assert.True(WaitFor(() => App.instance.profile != null && GUIFrames.instance.GetCurrentFrameInfo() != null));
		}
	}
}
