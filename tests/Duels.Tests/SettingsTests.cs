/*
 * Renames the character through the settings popup, then checks the name right away and again
 * after a fresh start against the same server.
 */
using System.Reflection;
using UnityEngine;
using Vellatix;
using Vellatix.Duels;
using Xunit;

namespace Duels.Tests {
	public class SettingsTests : ServerScene {
		[Fact]
		public void ARenameTypedInTheSettingsReachesTheProfile() {
			LogIn();
			// Shows the popup, types into its name field, then calls the method that sends the new
			// name.
			Program.Execute("call GUIPopups Show Settings");
			Program.Execute("type SettingsGUIView _nameInput Night Owl");
			Program.Execute("call SettingsGUIView SetNewName");
			Assert.True(WaitFor(() => App.instance.profile.character.name == "Night Owl"));
			Assert.Contains("characterName=Night Owl", Program.Screen());

			// The server keeps it: the next start on this device logs into the renamed character.
			EngineHost.Quit();
			EngineHost.Reset();
			DB.Clear();
			// Both host ports are pointed at the test server again after DB.Clear, so the second
			// login reaches the server that holds the new name.
			typeof(GameServerHostInfo).GetField("_port", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(DB.GetItem<GameServerHostInfo>(), serverPort);
			typeof(RealtimeServerHostInfo).GetField("_port", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Resources.Load<RealtimeServerHostInfo>("DB/Server/RealtimeServerHost"), serverPort);
			LogIn();
			Assert.Equal("Night Owl", App.instance.profile.character.name);
		}
	}
}
