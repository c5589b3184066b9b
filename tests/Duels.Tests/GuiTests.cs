/*
 * Tests GUI frames and popups, appearance effects, item rendering and data binding on a scene
 * built in the constructor. Frames and popups are shown from their DB info and then checked
 * through GetState or IsShowed while EngineHost runs frames or seconds. Reflection helpers read
 * the crate view's private callback and set private fields on components and delegates. Components
 * are added to inactive GameObjects and switched on only once their fields are set. The nested
 * IconRenderer and Score classes give the renderer and binding tests concrete types to work with.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Vellatix;
using Vellatix.Binding;
using Xunit;

namespace Duels.Tests {
	public class GuiTests : Scene {
		private readonly GUIFrames _frames;
		private readonly GUIPopups _popups;

		public GuiTests() {
			Program.CreateScene();
			// One frame is run so that the GUIFrames and GUIPopups instances exist before they are
			// stored.
			EngineHost.RunFrame();
			_frames = GUIFrames.instance;
			_popups = GUIPopups.instance;
		}

		/// <summary>
		/// Reads the private _onRewardTaken field by name; if that field is missing, GetField
		/// returns null and the call throws.
		/// </summary>
		private static object RewardTakenCallback(GUIForm form) {
			return typeof(Vellatix.Duels.CrateRewardGUIView).GetField("_onRewardTaken", BindingFlags.Instance | BindingFlags.NonPublic)
				.GetValue(form.GetComponent<Vellatix.Duels.CrateRewardGUIView>());
		}

		[Fact]
		public void FrameGetsArgsAndClosingTheNextOneBringsItBack() {
			var crateFrame = DB.GetItem<GUIFrameInfo>("MainMenuCrate");
			var rankFrame = DB.GetItem<GUIFrameInfo>("PageRank");
			Action onRewardTaken = () => { };
			// The Action is the show argument and must end up in the crate view's private field.
			_frames.Show(crateFrame, ShowOptions.None, onRewardTaken);
			Assert.True(EngineHost.RunUntil(() => _frames.IsShowed(crateFrame), 2));
			Assert.Same(onRewardTaken, RewardTakenCallback(_frames.GetFormInstance(crateFrame)));

			_frames.Show(rankFrame);
			// Showing a second frame must hide the one before it.
			Assert.True(EngineHost.RunUntil(() => _frames.IsShowed(rankFrame) && _frames.IsHided(crateFrame), 2));
			Assert.Contains("PageRank", Program.Screen());
			Assert.DoesNotContain("MainMenuCrate", Program.Screen());

			_frames.Hide(rankFrame);
			// Hiding the top frame must bring the previous frame back as the current one.
			Assert.True(EngineHost.RunUntil(() => _frames.IsShowed(crateFrame) && _frames.IsHided(rankFrame), 2));
			Assert.Same(crateFrame, _frames.GetCurrentFrameInfo());
			// The crate frame is pooled: back on screen, it still holds the callback it was shown with.
			Assert.Same(onRewardTaken, RewardTakenCallback(_frames.GetFormInstance(crateFrame)));
		}

		[Fact]
		public void PopupsShowTogetherAndHideAllKeepsTheLoadingScreen() {
			var note = DB.GetItem<GUIPopupInfo>("Note");
			var loading = DB.GetItem<GUIPopupInfo>("LoadingScreen");
			_popups.Show(note, ShowOptions.None, new Vellatix.Duels.NoteGUIView.Note { text = "Saved" });
			_popups.Show(loading, ShowOptions.Immediate);
			EngineHost.RunSeconds(1);
			Assert.Equal(GUILayerFormState.Ready, _popups.GetState(note));
			Assert.Equal(GUILayerFormState.Ready, _popups.GetState(loading));

			// HideAll must leave LoadingScreen among the current popups while the note goes back
			// to None.
			_popups.HideAll();
			EngineHost.RunSeconds(1);
			Assert.Contains(loading, _popups.GetCurrentPopups().Select(p => p.formInfo));
			Assert.Equal(GUILayerFormState.None, _popups.GetState(note));
		}

		[Fact]
		public void FormContextsOpenAndCloseWithTheForm() {
			var rankFrame = DB.GetItem<GUIFrameInfo>("PageRank");
			var locker = DB.GetItem<GUIPopupInfo>("Locker");
			// Locker is made a context of PageRank, so it must show with that frame and hide when
			// the frame closes.
			rankFrame.contexts = new GUIFormInfo[] { locker };
			_frames.Show(DB.GetItem<GUIFrameInfo>("MainMenuCrate"));
			_frames.Show(rankFrame);
			EngineHost.RunSeconds(1);
			Assert.Equal(GUILayerFormState.Ready, _popups.GetState(locker));
			_frames.GetCurrentFrame().Close();
			EngineHost.RunSeconds(1);
			Assert.Equal(GUILayerFormState.None, _popups.GetState(locker));
		}

		[Fact]
		public void AppearanceEffectPlaysForwardThenBack() {
			var warning = DB.GetItem<GUIPopupInfo>("Warning");
			Vellatix.Duels.GUIGame.instance.ShowWarning("No keys");
			var form = UnityEngine.Object.FindObjectOfType<Vellatix.Duels.WarningGUIView>().transform;
			EngineHost.RunFrames(3);
			// After 3 frames the scale must be partway through, neither at its start nor at its
			// end.
			Assert.InRange(form.localScale.x, 0.01f, 0.99f);
			Assert.True(EngineHost.RunUntil(() => _popups.GetState(warning) == GUILayerFormState.Ready, 1));
			// Once Ready, the scale must be 1 to three decimal places.
			Assert.Equal(1f, form.localScale.x, 3);

			_popups.Hide(warning);
			EngineHost.RunFrames(3);
			Assert.InRange(form.localScale.x, 0.01f, 0.99f);
			Assert.True(EngineHost.RunUntil(() => _popups.GetState(warning) == GUILayerFormState.None, 1));
		}

		[Fact]
		public void ShowingAgainDuringAHideLeavesTheFormShown() {
			var warning = DB.GetItem<GUIPopupInfo>("Warning");
			_popups.Show(warning);
			Assert.True(EngineHost.RunUntil(() => _popups.GetState(warning) == GUILayerFormState.Ready, 1));
			var form = UnityEngine.Object.FindObjectOfType<Vellatix.Duels.WarningGUIView>().GetComponent<GUIForm>();
			_popups.Hide(warning);
			// The hide is 2 frames in when Show is called again, and the form must end up Ready
			// and showed instead of hidden.
			EngineHost.RunFrames(2);
			_popups.Show(warning, ShowOptions.Immediate);
			EngineHost.RunSeconds(1);
			Assert.Equal(GUILayerFormState.Ready, _popups.GetState(warning));
			Assert.True(form.showed);
		}

		[Fact]
		public void LoopingEffectPlayedAgainKeepsLoopingAndAGlobalPingPongSpansItsTime() {
			var target = new GameObject("Pulse");
			var effect = target.AddComponent<GUIEffectScaling>();
			var player = target.AddComponent<GUIEffectPlayer>();
			player.playMode = GUIEffectPlayer.PlayMode.Loop;
			player.PlayEffect();
			EngineHost.RunFrames(3);
			// Playing a looping effect again must keep it looping, so its progress falls below 0.5
			// again later.
			player.PlayEffect();
			EngineHost.RunSeconds(0.3f);
			Assert.True(EngineHost.RunUntil(() => effect.progress < 0.5f, 0.3f));

			// With the effect's default 0.25 s, the progress rises and falls over 0.5 s: about 0.5 on average.
			player.playMode = GUIEffectPlayer.PlayMode.PingPongGlobal;
			player.PlayEffect();
			var samples = new System.Collections.Generic.List<float>();
			// The condition always returns false, so RunUntil samples the progress on every frame
			// for the full 0.5 s.
			EngineHost.RunUntil(() => { samples.Add(effect.progress); return false; }, 0.5f);
			Assert.InRange(samples.Average(), 0.4f, 0.6f);
		}

		[Fact]
		public void GameCountsOverlayShowsAndWarningsRunTheirCallbacks() {
			var connecting = DB.GetItem<GUIPopupInfo>("Connecting");
			Vellatix.Duels.GUIGame.instance.ShowConnectingPopup();
			Vellatix.Duels.GUIGame.instance.ShowConnectingPopup();
			// Two shows need two hides: after the first hide the popup must still be Ready.
			Vellatix.Duels.GUIGame.instance.HideConnectingPopup();
			EngineHost.RunSeconds(1);
			Assert.Equal(GUILayerFormState.Ready, _popups.GetState(connecting));
			Vellatix.Duels.GUIGame.instance.HideConnectingPopup();
			EngineHost.RunSeconds(1);
			Assert.Equal(GUILayerFormState.None, _popups.GetState(connecting));

			var oks = 0;
			Vellatix.Duels.GUIGame.instance.ShowWarning("No keys", () => oks++);
			EngineHost.RunSeconds(1);
			Assert.Contains("warnintText=No keys", Program.Screen());
			// With no cancel callback, cancel does what OK does.
			UnityEngine.Object.FindObjectOfType<Vellatix.Duels.WarningGUIView>().CancelAction();
			EngineHost.RunSeconds(1);
			// The OK callback ran exactly once, through cancel.
			Assert.Equal(1, oks);
			Assert.DoesNotContain("No keys", Program.Screen());
		}

		/// <summary>
		/// Gives public access to the protected MakeTexture; placing an item and clearing do
		/// nothing here.
		/// </summary>
		public class IconRenderer : Vellatix.Duels.ItemRenderer<IconRenderer> {
			public void Draw(UnityEngine.UI.RawImage image, object item, Action onRendered) { MakeTexture(image, item, onRendered); }
			protected override void PlaceItem(object item) { }
			protected override void Clear() { }
			protected override IconRenderer GetThis() { return this; }
		}

		[Fact]
		public void ItemRendererSkipsANullItemAndCallsBackOncePerRender() {
			var root = new GameObject("Renderer");
			// The object stays inactive until the camera and light fields are set, so the renderer
			// never starts without them.
			root.SetActive(false);
			var renderer = root.AddComponent<IconRenderer>();
			Set(renderer, "_camera", root.AddComponent<Camera>());
			Set(renderer, "light", root.AddComponent<Light>());
			root.SetActive(true);
			var image = new GameObject("Icon").AddComponent<UnityEngine.UI.RawImage>();
			var rendered = 0;
			renderer.Draw(image, null, null);
			// The null item must produce no callback, so rendered counts only this second draw,
			// once.
			renderer.Draw(image, "Sword_Wooden", () => rendered++);
			EngineHost.RunSeconds(1);
			Assert.Equal(1, rendered);
			Assert.NotNull(image.texture);
		}

		public class Score : ItemModel {
			/// <summary>
			/// score reads the first element of the float array held as the item.
			/// </summary>
			public float score => GetItem<float[]>()[0];
			public event Action<int> fired;
			public int pings;
			public void Fire(int x) { fired?.Invoke(x); }
			public void Ping() { pings++; }
		}

		/// <summary>
		/// Sets a private instance field by name; a missing name makes GetField return null and the
		/// call throw.
		/// </summary>
		private static void Set(object o, string field, object value) {
			o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
		}

		[Fact]
		public void ReceiversReadAndMessagesCallMembersByName() {
			var root = new GameObject("Binding");
			root.SetActive(false);
			var model = root.AddComponent<Score>();
			var group = root.AddComponent<CanvasGroup>();
			var link = root.AddComponent<DataReceiverLinkFloat>();
			// The link carries the model's score into the canvas group's alpha.
			Set(link, "_sourceProperty", PropertyDelegate.Create(model, "score"));
			Set(link, "_targetProperty", PropertyDelegate.Create(group, "alpha"));
			var translator = root.AddComponent<EventTranslator>();
			var ev = new EventDelegate();
			Set(ev, "_target", model);
			Set(ev, "_eventName", "fired");
			var ping = new MessageDelegate();
			Set(ping, "_target", model);
			Set(ping, "_methodName", "Ping");
			// When the model raises fired, the translator calls the model's Ping.
			Set(translator, "_event", ev);
			Set(translator, "_messages", new[] { ping });
			root.SetActive(true);

			// The alpha of 0.9 is overwritten as soon as an item is set.
			group.alpha = 0.9f;
			model.item = new[] { 0.25f };
			Assert.Equal(0.25f, group.alpha);
			// After ClearItem and a new item the link still follows, giving 0.5.
			model.ClearItem();
			model.item = new[] { 0.5f };
			Assert.Equal(0.5f, group.alpha);

			model.Fire(1);
			// A disabled translator ignores the second Fire, so pings stays at 1.
			translator.enabled = false;
			model.Fire(2);
			Assert.Equal(1, model.pings);

			// A value-type return is boxed by the converter, so ahead-of-time builds must be told of it.
			var id = new MessageDelegate();
			Set(id, "_target", model);
			Set(id, "_methodName", "GetInstanceID");
			Assert.Contains(typeof(MessageDelegateBase.DelegateConverter<int>), id.GetGenericRuntimeTypes());
		}
	}
}
