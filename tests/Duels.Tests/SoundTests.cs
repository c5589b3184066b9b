/*
 * Checks sound behaviour: the global mute and its persistence across a restart, the pooled
 * SfxQueue, the single audio listener, and also texture scrolling. The constructor resets Sfx's
 * cached mute so each test, and each simulated restart, starts from the saved value.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Vellatix;
using Xunit;

namespace Duels.Tests {
	/// <summary>Sound effects: the mute switch, the queue of pooled sources and the one listener; and the scrolling texture.</summary>
	public class SoundTests : Scene {
		/// <summary>A new process starts without the mute read from PlayerPrefs; the engine stand-in cannot clear a game static.</summary>
		private static void NewProcess() {
			// Set through reflection because the field is private and static.
			typeof(Sfx).GetField("_muted", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		}

		public SoundTests() {
			NewProcess();
		}

		[Fact]
		public void MuteIsKeptAcrossARestart() {
			var source = new GameObject("Music").AddComponent<SfxMute>().GetComponent<AudioSource>();
			Assert.False(source.mute);
			Sfx.mute = true;
			// Changing Sfx.mute reaches an already attached SfxMute source at once.
			Assert.True(source.mute);

			EngineHost.Quit();
			EngineHost.Reset();
			NewProcess();
			Assert.True(Sfx.mute);
			Assert.True(new GameObject("Music").AddComponent<SfxMute>().GetComponent<AudioSource>().mute);
		}

		[Fact]
		public void QueueKeepsTwentySourcesAndDropsAClipRepeatedWithinATenthOfASecond() {
			var clips = Enumerable.Range(0, 25).Select(i => new AudioClip { name = "Clip" + i, length = 1f }).ToArray();
			SfxQueue.PlayClipAtPoint(clips[0], Vector3.zero);
			// The repeat in the same instant is dropped, leaving one pooled source.
			SfxQueue.PlayClipAtPoint(clips[0], Vector3.zero);
			var sources = SfxQueue.instance.transform;
			Assert.Equal(1, sources.childCount);
			EngineHost.RunSeconds(0.2f);
			SfxQueue.PlayClipAtPoint(clips[0], Vector3.zero);
			Assert.Equal(2, sources.childCount);

			foreach (var clip in clips.Skip(1)) {
				SfxQueue.PlayClipAtPoint(clip, Vector3.one);
			}
			// Clip0 fills children 0 and 1, Clip1 to Clip18 fill 2 to 19, then Clip19 to Clip24
			// reuse 0 to 5, so Clip24 sits at index 5.
			Assert.Equal(20, sources.childCount);
			// The oldest sources were taken again for the last clips.
			Assert.Equal("Clip24", sources.GetChild(5).GetComponent<AudioSource>().clip.name);

			Sfx.mute = true;
			// Mute reaches pooled sources as well.
			Assert.True(sources.GetChild(0).GetComponent<AudioSource>().mute);
		}

		[Fact]
		public void TextureKeepsScrollingWithoutTheDelay() {
			var mesh = new GameObject("Water");
			var material = new Material();
			mesh.AddComponent<MeshRenderer>().materials = new[] { material };
			mesh.AddComponent<ScrollTexture>();
			EngineHost.RunSeconds(1);
			// One second moves the offset past 0.5, so scrolling starts without waiting.
			Assert.True(material.GetTextureOffset("_MainTex").x > 0.5f);
		}

		[Fact]
		public void ListenerFollowsTheMainCameraAndTakesOverItsListener() {
			var listener = new GameObject("Listener").AddComponent<SingleAudioListner>();
			EngineHost.RunFrame();
			// With no main camera the listener stays at the origin.
			Assert.Equal(Vector3.zero, listener.transform.position);

			var camera = new GameObject("Camera") { tag = "MainCamera" };
			camera.AddComponent<Camera>();
			camera.AddComponent<AudioListener>();
			camera.transform.position = new Vector3(1f, 2f, 3f);
			EngineHost.RunFrame();
			Assert.Equal(new Vector3(1f, 2f, 3f), listener.transform.position);
			// Unity's == null is true for the destroyed component, which shows the camera's
			// listener was removed.
			Assert.True(camera.GetComponent<AudioListener>() == null);
		}
	}
}
