/*
 * Checks that holding the pointer opens the runtime tools window and that its shown state and
 * scale outlast a pause and an engine reset.
 */
using System.Linq;
using UnityEngine;
using Vellatix;
using Xunit;

namespace Duels.Tests {
	public class RuntimeToolsTests : Scene {
		[Fact]
		public void HoldingThePointerOpensTheWindowWhoseStateIsSavedOnPause() {
			new GameObject("RuntimeTools").AddComponent<RuntimeTools>();
			Input.mousePosition = new Vector3(100f, 1200f, 0f);
			Input.pointerDown = true;
			// After 4 s of holding nothing shows; by 5.1 s the window is open.
			EngineHost.RunSeconds(4f);
			Assert.Empty(GUI.shown);
			EngineHost.RunSeconds(1.1f);
			Assert.Equal("Test: [-] [+] [_] [X]", GUI.shown.Single());
			Input.pointerDown = false;
			GUI.Press("+");
			EngineHost.RunFrame();
			EngineHost.Pause(true);

			EngineHost.Reset();
			var tools = new GameObject("RuntimeTools").AddComponent<RuntimeTools>();
			Assert.True(tools.showed);
			// One press of "+" leaves the scale at 2.
			Assert.Equal(2f, tools.scale);
		}
	}
}
